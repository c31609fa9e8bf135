using Exodus.Core;

namespace Exodus.Connector
{
    /// <summary>
    /// Holds the device ID provider that is in force, set by DeviceIdProvider.Instance.
    /// </summary>
    public static class DeviceIdProviderStore
    {
        public static IDeviceIdProvider Implementation { get; set; }
    }
}
