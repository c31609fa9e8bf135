/*
 * Enables buyback only for license file version 5 or higher with TestDiagnose licensed.
 * Configuration plays no part in the rule.
 */
using Exodus.Types;
using Exodus.Core.Features.ConfigurationSettings;

namespace Exodus.Core.Features.ConfigurationSettings
{
    internal class FeatureBuyback : AppFeature
    {
        protected override bool EnableByConfig
        {
            get { return false; }
        }

        protected override bool EnableByLicense
        {
            get { return License.IsFeatureAvailable(Feature.TestDiagnose); }
        }

        protected override bool CalculateFeatureEnabled()
        {
            // A version below 5 gives false in every case.
            return _licenseVersion >= 5 && EnableByLicense;
        }
    }
}
