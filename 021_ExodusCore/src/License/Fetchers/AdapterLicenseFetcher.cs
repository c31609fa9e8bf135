/*
 * Supplies license bytes by reading them from the adapter EEPROM through GenesisAltera.
 */
using GenesisAlteraLib;

namespace Exodus.Core.License.Fetchers
{
    internal class AdapterLicenseFetcher : LicenseFetcherBase
    {
        public override byte[] Fetch()
        {
            return GenesisAltera.ReadLicenseFromEeprom();
        }
    }
}
