/*
 * Decides whether statistics reporting is on. The constructor reads the statistics server name
 * once and records two things: whether it is a well-formed absolute URI, and whether it exactly
 * matches a listed URL. For a listed URL with license file version 5 or higher, the
 * CloudStatistics license decides. Otherwise the AllowFeature_Urs setting decides. In both cases a
 * malformed URL disables the feature.
 */
using System;
using System.Linq;
using Exodus.Types;
using Exodus.Core.Features.ConfigurationSettings;
using Exodus.Core.Properties;

namespace Exodus.Core.Features.ConfigurationSettings
{
    internal class FeatureStatistics : AppFeature
    {
        private readonly bool _isWellFormedStatisticsServerUrl;
        private readonly bool _isInEnforceNewLicenseList;

        private readonly string[] _enforceNewLicenseList = new[]
            {
                "https://reports.statistics.example/analytics",
                "https://reports.statistics.example/gsm"
            };

        public FeatureStatistics()
        {
            var statisticsUrl = Settings.Default.StatisticsServerName;
            _isWellFormedStatisticsServerUrl = Uri.IsWellFormedUriString(statisticsUrl, UriKind.Absolute);
            // Exact, case-sensitive string match, so a trailing slash or a different letter case
            // counts as not listed.
            _isInEnforceNewLicenseList = _enforceNewLicenseList.Contains(statisticsUrl);

            LogDebug("Feature Statistics _isInEnforceNewLicenseList: " + _isInEnforceNewLicenseList);
        }

        protected override bool EnableByConfig
        {
            get { return Settings.Default.AllowFeature_Urs; }
        }

        protected override bool EnableByLicense
        {
            get { return License.IsFeatureAvailable(Feature.CloudStatistics); }
        }

        protected override bool CalculateFeatureEnabled()
        {
            // For example, a listed URL with version 4 falls through to the setting check below.
            if (_isInEnforceNewLicenseList && _licenseVersion >= 5)
            {
                return EnableByLicense && _isWellFormedStatisticsServerUrl;
            }

            return EnableByConfig && _isWellFormedStatisticsServerUrl;
        }
    }
}
