/*
 * Maintenance depends only on the AllowFeature_Maintenance setting. The license check is fixed at
 * false and the rule does not use it.
 */
using Exodus.Core.Features.ConfigurationSettings;
using Exodus.Core.Properties;

namespace Exodus.Core.Features.ConfigurationSettings
{
    internal class FeatureMaintenance : AppFeature
    {
        protected override bool EnableByConfig
        {
            get { return Settings.Default.AllowFeature_Maintenance; }
        }

        protected override bool EnableByLicense
        {
            get { return false; }
        }

        protected override bool CalculateFeatureEnabled()
        {
            return EnableByConfig;
        }
    }
}
