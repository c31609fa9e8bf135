/*
 * Enables backup only when AdminRead is licensed and the setting that hides the backup and restore
 * buttons is off.
 */
using Exodus.Core.Features.ConfigurationSettings;
using Exodus.Core.Properties;
using Exodus.Types;

namespace Exodus.Core.Features.ConfigurationSettings
{
    internal class FeatureBackup : AppFeature
    {
        #region Privates

        protected override bool EnableByConfig
        {
            // Inverted: a true setting hides the buttons and so disables the feature.
            get { return !Settings.Default.AllowFeature_HideBackupRestoreButtons; }
        }

        protected override bool EnableByLicense
        {
            get { return License.IsFeatureAvailable(Feature.AdminRead); }
        }

        #endregion // Privates

        protected override bool CalculateFeatureEnabled()
        {
            return EnableByLicense && EnableByConfig;
        }
    }
}
