// Stand-in for the kiosk's Bluetooth radio as the engine reaches it: there is no radio, so no
// device name is ever learnt.
namespace GenesisEngine
{
    public static class BluetoothRadio
    {
        /// <summary>The name of the device with the address; null while it is not known.</summary>
        public static string GetDeviceName(long address)
        {
            return null;
        }
    }
}
