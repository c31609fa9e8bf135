/*
 * Enables app upload when the setting allows it or, for license file version 5 or higher, when the
 * license grants Technician.
 */
using Exodus.Types;
using Exodus.Core.Features.ConfigurationSettings;
using Exodus.Core.Properties;

namespace Exodus.Core.Features.ConfigurationSettings
{
    internal class FeatureAppUpload : AppFeature
    {
        #region Privates

        protected override bool EnableByConfig
        {
            get { return Settings.Default.EnableAppUpload; }
        }

        protected override bool EnableByLicense
        {
            get { return License.IsFeatureAvailable(Feature.Technician); }
        }

        #endregion // Privates

        protected override bool CalculateFeatureEnabled()
        {
            // For example, the setting false with version 4 gives false even when Technician is
            // licensed.
            return EnableByConfig || (_licenseVersion >= 5 && EnableByLicense);
        }
    }
}
