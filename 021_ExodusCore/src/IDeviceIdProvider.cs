using Exodus.Types;

namespace Exodus.Core
{
    /// <summary>
    /// The ID that a licence is bound to (PC challenge, touch unit serial, hub serial or dongle serial).
    /// </summary>
    public interface IDeviceIdProvider
    {
        string AsString { get; }

        byte[] AsBytes { get; }

        string AsUnitHash { get; }

        bool IsInWhiteList { get; }

        DeviceIDSourceEnum DeviceIDSource { get; }
    }
}
