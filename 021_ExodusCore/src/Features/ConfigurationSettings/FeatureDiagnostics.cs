/*
 * For license file versions below 5, the diagnostics setting decides. From version 5 on, the
 * DiagnosticsMonitoring license grant decides.
 */
using Exodus.Types;
using Exodus.Core.Features.ConfigurationSettings;
using Exodus.Core.Properties;

namespace Exodus.Core.Features.ConfigurationSettings
{
    internal class FeatureDiagnostics : AppFeature
    {
        #region Privates

        protected override bool EnableByConfig
        {
            get { return Settings.Default.AllowFeature_Diagnostics; }
        }

        protected override bool EnableByLicense
        {
            get { return License.IsFeatureAvailable(Feature.DiagnosticsMonitoring); }
        }

        #endregion // Privates

        protected override bool CalculateFeatureEnabled()
        {
            // For example, version 4 with the setting true gives true whatever the license says,
            // while version 5 ignores the setting entirely.
            if (_licenseVersion < 5)
            {
                return EnableByConfig;
            }
            return EnableByLicense;
        }
    }
}
