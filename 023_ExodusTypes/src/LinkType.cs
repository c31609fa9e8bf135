namespace Exodus.Types
{
    public enum LinkType
    {
        None,
        Serial,
        USB,
        IrDA,
        Bluetooth,
        SimReader,
        FTDI,
        Unknown
    }
}
