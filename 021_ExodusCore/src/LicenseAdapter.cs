/*
 * Provides a license backed by the adapter. The license data is read from the adapter EEPROM on
 * each request, deactivation always throws NotSupportedException, and there is nothing to dispose.
 */
using System;
using Exodus.Core.License.Fetchers;
using Exodus.Types;

namespace Exodus.Core
{
    internal class LicenseAdapter : LicenseBase
    {
        protected override byte[] GetLicenseData()
        {
            return new AdapterLicenseFetcher().Fetch();
        }

        protected override byte[] InnerDeactivate(LicenseDeactivationData deactivationData, IDeviceIdProvider deviceIdProvider)
        {
            // This is thrown before LicenseBase.Deactivate writes its confirmation file, so no
            // file is created.
            throw new NotSupportedException("Deactivation is not supported for an adapter license");
        }

        public override void Dispose()
        {
        }
    }
}
