/*
 * Enables wipe when the application type is not OneShot, the license file version is 5 or higher,
 * and TestDiagnose or Wipe is licensed.
 */
using Exodus.Core.Features.ConfigurationSettings;
using Exodus.Core.Properties;
using Exodus.Types;

namespace Exodus.Core.Features.ConfigurationSettings
{
    internal class FeatureWipe : AppFeature
    {
        protected override bool EnableByConfig
        {
            get { return false; }
        }

        protected override bool EnableByLicense
        {
            get { return License.IsFeatureAvailable(Feature.TestDiagnose) || License.IsFeatureAvailable(Feature.Wipe); }
        }

        protected override bool CalculateFeatureEnabled()
        {
            // The application type is checked first, so for OneShot the license is never queried.
            return Settings.Default.ApplicationType != ApplicationType.OneShot &&
                   _licenseVersion >= 5 && EnableByLicense;
        }
    }
}
