/*
 * Turns the shared web update watcher's last check into an UpdateCheckResult held as this
 * setting's Value, and derives which update buttons are enabled. Visible is always true, so
 * construction always runs Initialize. Initialize reads the static watcher, so _WEB_UPDATE_WATCHER
 * must be assigned before the first instance is created. Refresh has the watcher query the server
 * and then rebuilds Value in the same way.
 */
using System;
using System.Diagnostics;
using System.Text;
using Exodus.Core;
using Exodus.Core.Update.API;
using Exodus.Core.Update.Contracts;

namespace Exodus.UMETouch.Settings2.Model
{
    /// <summary>
    /// Software update logic
    /// </summary>
    public class SoftwareUpdateSettings : SettingsValue<UpdateCheckResult>
    {

        /// <summary>
        /// We shouldnt't need to create more that one instance, and also it should be initialized before (UMETouchUserInterface.CheckUpdateStatus
        /// </summary>
        public static IWebUpdateWatcher _WEB_UPDATE_WATCHER;

        public override bool Visible
        {
            get
            {
                return true;
            }
        }

        #region Privates

        private bool WebUpdatesEnabled
        {
            get
            {
                // The license is checked first, so when it is not granted the && stops before the
                // watcher's IsEnabled is read.
                return LicenseGranted && _WEB_UPDATE_WATCHER.IsEnabled;
            }
        }

        private static bool LicenseGranted
        {
            get
            {
                return LicenseHandler.Instance.GetLicenseStatusInfo().Status == Exodus.Types.LicenseStatus.Granted;
            }
        }

        #endregion

        #region UI logic

        public bool BtnUpdateFromWebEnabled
        {
            get
            {
                // Needs both web updates enabled and a pending update. For example, a granted
                // license and an enabled watcher with Status UpgradeInformationRequestFailed still leave this button
                // disabled.
                return WebUpdatesEnabled && Value.Status == UpdateStatus.UpdateAvailable;
            }
        }

        public bool BtnUpdateFromUsbEnabled
        {
            get
            {
                // Updating from USB depends only on the license, not on the web watcher.
                return LicenseGranted;
            }
        }

        public bool BtnRefreshEnabled
        {
            get
            {
                return WebUpdatesEnabled;
            }
        }

        #endregion

        /// <summary>
        /// Load update status for the first time
        /// </summary>
        public override void Initialize()
        {
            // Does not call the base Initialize; Value is set straight from the watcher's current
            // status.
            Trace.Assert(_WEB_UPDATE_WATCHER != null, "_webUpdateWatcher not initialized");
            Value = ConstructCheckResult();
        }

        /// <summary>
        /// refresh the update information from update server
        /// <remarks>this is a synchronous call, it blocks until server response is received or the request times out</remarks>
        /// </summary>
        public void Refresh()
        {
            Trace.Assert(WebUpdatesEnabled, "Updates are disabled in configuration, but trying to refresh status");
            _WEB_UPDATE_WATCHER.QueryServerForUpdateData();
            // Value is rebuilt only after the query returns, so it reflects the watcher's new
            // LastCheckStatus rather than the one shown before.
            Value = ConstructCheckResult();
        }

        private UpdateCheckResult ConstructCheckResult()
        {
            var result = new UpdateCheckResult();

            result.Status = _WEB_UPDATE_WATCHER.LastCheckStatus;
            // UpgradeInformationRequestFailed and LicenseHasExpired get their own messages. UpdateAvailable gets the built
            // version description plus the manifest. Any other status, whatever the enum defines,
            // is reported as already the latest version.
            switch (result.Status)
            {
                case UpdateStatus.UpgradeInformationRequestFailed:
                    result.FriendlyMessage = Strings.Update_NoInternetConnection;
                    break;
                case UpdateStatus.UpdateAvailable:
                    result.FriendlyMessage = ConstructNewerVersionDescripion(_WEB_UPDATE_WATCHER.PendingUpdateData);
                    // The manifest is stored only in this branch; for every other status it stays
                    // null, and the getter's asserts fire if it is read.
                    result.Manifest = _WEB_UPDATE_WATCHER.PendingUpdateData;
                    break;
                case UpdateStatus.LicenseHasExpired:
                    result.FriendlyMessage = Strings.Update_LicenseHasExpired;
                    break;
                default :
                    result.FriendlyMessage = Strings.Update_AlreadyLatestVersion;
                    break;
            }
            return result;

        }

        private string ConstructNewerVersionDescripion(UpdateManifest manifest)
        {
            StringBuilder sb = new StringBuilder();
            Trace.Assert(manifest != null, "UpdateAvailable returned, but manifest is null");
            if (manifest != null)
            {
                sb.Append(manifest.updateVersionString);
            }
            else
            {
                sb.Append(Strings.SettingsDialog_VersionUnknown);
            }

            DateTime refreshTime = _WEB_UPDATE_WATCHER.LastRefreshTime;
            // MinValue means no refresh time has been recorded, so the last-checked part is left
            // out and the text is just the version.
            if (refreshTime != DateTime.MinValue)
            {
                sb.Append(' ');
                // Example: a refresh 26 hours ago gives a span of 1 day 2 hours, which is appended
                // as the one-day phrase.
                TimeSpan deltaT = (DateTime.Now - refreshTime);
                sb.AppendFormat(Strings.SettingsDialog_LastCheckedNAgo, ToFriendlyString(deltaT));
            }


            // The version text, with its optional age, is inserted into the latest-version
            // template.
            return string.Format(Strings.SettingsDialog_LatestSoftwareVersion, sb.ToString());
        }

        public static string ToFriendlyString(TimeSpan ts)
        {
            // Picks the largest nonzero unit and drops the rest. For example, 2 days 5 hours shows
            // as 2 days, 3 hours 40 minutes as 3 hours, and 40 seconds as 0 minutes.
            if (ts.Days > 0) return string.Format(Strings.SettingsDialog_FriendlyTimeSpan_nDays, ts.Days);
            if (ts.Hours > 0) return string.Format(Strings.SettingsDialog_FriendlyTimeSpan_nHours, ts.Hours);
            return string.Format(Strings.SettingsDialog_FriendlyTimeSpan_nMinutes, ts.Minutes);
        }
    }
}
