/*
 * An empty payload for LicenseRenewalSucceeded; the event type itself carries the meaning.
 */
using System;
using Exodus.Types;

namespace Exodus.Core.License.AutomaticLicenseRenewal
{
    public class LicenseRenewalSucceededArgs : EventArgs
    {
    }
}
