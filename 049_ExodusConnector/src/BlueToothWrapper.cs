/*
 * Names of Bluetooth devices, as the Bluetooth radio of the kiosk reports them.
 */
namespace Exodus.Connector
{
    public static class BlueToothWrapper
    {
        /// <summary>The name of the device with the address; empty while the radio has not learnt it.</summary>
        public static string GetDeviceNameByAddr(long address)
        {
            return GenesisEngine.BluetoothRadio.GetDeviceName(address) ?? string.Empty;
        }
    }
}
