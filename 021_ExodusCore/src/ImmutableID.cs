/*
 * Copies all five identity values from a provider once, at construction, so later changes in that
 * provider are not reflected. DeviceIdProvider keeps this copy as the initial ID, reading each
 * property of the source provider only that one time.
 */
using Exodus.Types;
namespace Exodus.Core
{
    class ImmutableID : IDeviceIdProvider
    {
        public ImmutableID(IDeviceIdProvider deviceIdProvider)
        {
            AsString = deviceIdProvider.AsString;
            AsBytes = deviceIdProvider.AsBytes;
            AsUnitHash = deviceIdProvider.AsUnitHash;
            IsInWhiteList = deviceIdProvider.IsInWhiteList;
            DeviceIDSource = deviceIdProvider.DeviceIDSource;
        }

        #region IDeviceIdProvider

        public string AsString { get; private set; }

        public byte[] AsBytes { get; private set; }

        public string AsUnitHash { get; private set; }

        public bool IsInWhiteList { get; private set; }

        public DeviceIDSourceEnum DeviceIDSource { get; private set; }

        #endregion
    }
}
