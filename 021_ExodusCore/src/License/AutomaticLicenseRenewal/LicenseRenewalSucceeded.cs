/*
 * The event published through the event aggregator once a background license renewal has
 * succeeded.
 */
using Zalvetor.Exodus.Infrastructure.Events;

namespace Exodus.Core.License.AutomaticLicenseRenewal
{
    public class LicenseRenewalSucceeded : CompositeEvent<LicenseRenewalSucceededArgs>
    {
    }
}
