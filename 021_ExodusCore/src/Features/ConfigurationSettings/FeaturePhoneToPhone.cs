/*
 * Enables phone-to-phone transfer when the restore-and-transfer setting is on and the license
 * grants either both AdminRead and AdminWrite, or Transfer alone.
 */
using Exodus.Types;
using Exodus.Core.Features.ConfigurationSettings;
using Exodus.Core.Properties;

namespace Exodus.Core.Features.ConfigurationSettings
{
    internal class FeaturePhoneToPhone : AppFeature
    {
        protected override bool EnableByConfig
        {
            get { return Settings.Default.AllowFeature_RestoreAndTransfer; }
        }

        protected override bool EnableByLicense
        {
            get
            {
                // For example, AdminRead without AdminWrite or Transfer gives false.
                return (License.IsFeatureAvailable(Feature.AdminRead) && License.IsFeatureAvailable(Feature.AdminWrite)) ||
                       License.IsFeatureAvailable(Feature.Transfer);
            }
        }

        protected override bool CalculateFeatureEnabled()
        {
            return EnableByLicense && EnableByConfig;
        }
    }
}
