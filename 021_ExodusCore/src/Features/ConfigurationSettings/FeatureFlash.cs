/*
 * Enables flashing only for license file version 5 or higher when Flash is licensed.
 * EnableByConfig is fixed at false and the rule does not use it.
 */
using Exodus.Types;
using Exodus.Core.Features.ConfigurationSettings;

namespace Exodus.Core.Features.ConfigurationSettings
{
    internal class FeatureFlash : AppFeature
    {
        protected override bool EnableByConfig
        {
            get { return false; }
        }

        protected override bool EnableByLicense
        {
            get { return License.IsFeatureAvailable(Feature.Flash); }
        }

        protected override bool CalculateFeatureEnabled()
        {
            return _licenseVersion >= 5 && EnableByLicense;
        }
    }
}
