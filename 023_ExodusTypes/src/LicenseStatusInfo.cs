/*
 * Bundles a license's status, optional expiration date and demo flag. Expiration date and demo
 * flag are fixed at construction. Status, source and enabled features can be set afterwards
 * through public setters.
 */
using System;

namespace Exodus.Types
{
    public class LicenseStatusInfo
    {
        public LicenseStatusInfo(LicenseStatus status, DateTime? expirationDate, bool isDemo)
        {
            Status = status;
            ExpirationDate = expirationDate;
            IsDemo = isDemo;
        }

        public LicenseStatus Status { get; set; }
        public DateTime? ExpirationDate { get; private set; }
        public bool IsDemo { get; private set; }
        public License.LicenseSourceEnum LicenseSource { get; set; }
        public Feature[] Features { get; set; }
    }
}
