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
        BluetoothZalvetor,
        FullFileSystem,
        HybridCable,
        Internet,
        MemUnknown,
        Mm,
        Mmi,
        NotApplicable,
        SIM_Bypass,
        Simulation,
        BlueTooth = Bluetooth,
        Usb = USB,
        // The names the connection code gives the links that the phone models define: the serial
        // cable (SerialChannelGenesis.dll), USB and the SIM (smart-card) reader.
        COM = Serial,
        RS232 = Serial,
        SeriaLink = Serial,
        NetLink = USB,
        SmartCardLink = SimReader,
    }
}
