namespace Exodus.Types
{
    /// <summary>
    /// The Bluetooth stack that the Bluetooth links use.
    /// </summary>
    public enum BluetoothStackImplementation
    {
        NotImplemented,
        Microsoft,
        Widcomm,
        BlueSoleil,
    }
}
