/*
 * Enables Mcd when a content distribution server is configured and at least one of app upload or
 * diagnostics is enabled.
 */
using System;
using Exodus.Core.Features.ConfigurationSettings;
using Exodus.Core.Properties;

namespace Exodus.Core.Features.ConfigurationSettings
{
    internal class FeatureMcd : AppFeature
    {
        private bool _featureAppUploadEnabled;
        private bool _featureDiagnosticsEnabled;

        /// <summary>
        /// Both states are read once, here. Because those features cache their own results, the
        /// values taken here stay fixed for this object's life.
        /// </summary>
        public FeatureMcd(IAppFeature appUploadFeature, IAppFeature diagnosticFeature)
        {
            _featureAppUploadEnabled = appUploadFeature.IsEnabled();
            _featureDiagnosticsEnabled = diagnosticFeature.IsEnabled();
        }

        #region Privates

        protected override bool EnableByConfig
        {
            // A null or empty server setting counts as not configured.
            get { return !String.IsNullOrEmpty(Settings.Default.ContentDistributionServer); }
        }

        protected override bool EnableByLicense
        {
            get { return false; }
        }

        #endregion // Privates

        protected override bool CalculateFeatureEnabled()
        {
            return EnableByConfig && (_featureAppUploadEnabled || _featureDiagnosticsEnabled);
        }
    }
}
