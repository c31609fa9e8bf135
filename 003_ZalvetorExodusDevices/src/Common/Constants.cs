namespace Zalvetor.Exodus.Devices.Common
{
    internal class Constants
    {
        /// <summary>
        /// Indicates entries that were faked
        /// </summary>
        public const string ZALVETOR_FAKE_DEVICE_PATH = "Zalvetor";
    }
}
