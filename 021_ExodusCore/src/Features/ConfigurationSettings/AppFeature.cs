/*
 * Base class for feature toggles. Each subclass supplies a configuration check, a license check
 * and the rule that combines them. IsEnabled evaluates that rule once and caches the result. The
 * license file version and the sensitive-logging setting are read once, at construction.
 */
using System.Reflection;
using System.Text;
using Exodus.Types;
using log4net;
using Exodus.Core.Features.ConfigurationSettings;
using Exodus.Core.Properties;
using LogManager = log4net.LogManager;

namespace Exodus.Core.Features.ConfigurationSettings
{
    internal abstract class AppFeature : IAppFeature
    {
        #region Privates

        protected static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        protected bool enableSensitiveDataLogging;
        protected readonly int _licenseVersion;
        /// <summary>
        /// Null until the first IsEnabled call. After that it holds the result, so later changes to
        /// settings or the license are not seen by this instance.
        /// </summary>
        private bool? _enabled;

        #endregion // Privates

        protected abstract bool EnableByConfig { get; }
        protected abstract bool EnableByLicense { get; }

        protected abstract bool CalculateFeatureEnabled();

        public AppFeature()
        {
            enableSensitiveDataLogging = Settings.Default.EnableSensitiveDataLogging;
            _licenseVersion = License.LicenseFileVersion;
        }

        public bool IsEnabled()
        {
            if (!_enabled.HasValue)
            {
                _enabled = CalculateFeatureEnabled();
                LogStatus();
            }
            return _enabled.Value;
        }

        /// <summary>
        /// Goes through LicenseHandler.Instance on each access, so license checks use whatever that
        /// handler holds when the rule runs.
        /// </summary>
        protected ILicenseBase License { get { return LicenseHandler.Instance; } }
        
        protected void LogStatus()
        {
            StringBuilder logBuilder = new StringBuilder();
            logBuilder.AppendFormat("Feature Name: {0}", GetType());
            logBuilder.AppendFormat(", EnabledByConfig: {0}", EnableByConfig);
            logBuilder.AppendFormat(", EnabledByLicense: {0}", EnableByLicense);
            logBuilder.AppendFormat(", License version: {0}", _licenseVersion);
            logBuilder.AppendFormat(", Feature Enabled: {0}", _enabled);
        }

        /// <summary>
        /// Writes only if sensitive-data logging was enabled when this object was built.
        /// </summary>
        protected void LogDebug(string debugMsg)
        {
            if (enableSensitiveDataLogging)
            {
                _log.Debug(debugMsg);
            }
        }

    }
}
