using SetupApi;

namespace Zalvetor.Exodus.Devices
{
    /// <summary>
    /// A device that PnpManager found on a port of one side: its SetupAPI device (the logical
    /// device, whose instance id and registry keys the connection code reads) and the path of the
    /// device interface it was opened through.
    /// </summary>
    public class ConnectedDeviceData
    {
        public SetupDeviceInformation logicalDevInfo;
        public string deviceInterfacePath;
    }
}
