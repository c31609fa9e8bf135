/*
 * Enables restore when AdminWrite is licensed, restore-and-transfer is allowed, and the backup and
 * restore buttons are not hidden.
 */
using Exodus.Core.Features.ConfigurationSettings;
using Exodus.Core.Properties;
using Exodus.Types;

namespace Exodus.Core.Features.ConfigurationSettings
{
    internal class FeatureRestore : AppFeature
    {
        protected override bool EnableByConfig
        {
            get
            {
                // Shares the hide setting with FeatureBackup, so hiding the buttons disables both
                // features.
                return Settings.Default.AllowFeature_RestoreAndTransfer &&
                       !Settings.Default.AllowFeature_HideBackupRestoreButtons;
            }
        }

        protected override bool EnableByLicense
        {
            get { return License.IsFeatureAvailable(Feature.AdminWrite); }
        }

        protected override bool CalculateFeatureEnabled()
        {
            return EnableByLicense && EnableByConfig;
        }
    }
}
