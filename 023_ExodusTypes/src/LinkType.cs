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
        Unknown,
        BlueTooth = Bluetooth,
        Usb = USB,
        BluetoothZalvetor,
        COM,
        FullFileSystem,
        HybridCable,
        Internet,
        MemUnknown,
        Mm,
        Mmi,
        NetLink,
        NotApplicable,
        RS232,
        SIM_Bypass,
        SeriaLink,
        Simulation,
        SmartCardLink,
    }
}
