/*
 * Turns a LicenseStatusInfo into the licence status text, built afresh on every read of
 * StatusText. The wording depends on the application type: UFED gets a formatted line with a demo
 * marker and the expiry date for Valid and Expired licences, while every other type gets a fixed
 * string per status. A status outside the four handled ones raises a trace failure and falls back
 * to a literal placeholder.
 */
using Exodus.Types;
using Exodus.UMETouch.Properties;
using Exodus.UMETouch.Helpers;

namespace Exodus.UMETouch.Settings2.Model
{
    public class LicenseStatusInfoText
    {
        public string StatusText
        {
            get { return GetLicenseStatusText(); }
        }

        /// <summary>
        /// Must be set before StatusText is read; if it is null, either formatter throws
        /// NullReferenceException.
        /// </summary>
        public LicenseStatusInfo LicenseStatusInfo { get; set; }

        private string GetLicenseStatusText()
        {
            // Any type other than UFED, not only UME, takes the plain wording.
            if (Properties.Settings.Default.ApplicationType != ApplicationType.UFED)
            {
                return GetUmeLicenseStatusText();
            }
            else
            {
                return GetUfedLicenstStatusText();
            }
        }

        private string GetUmeLicenseStatusText()
        {
            switch (LicenseStatusInfo.Status)
            {
                case LicenseStatus.Missing:
                    return Strings.LicenceCtrl_StatusMissing;
                case LicenseStatus.Invalid:
                    return Strings.LicenseControl_StatusInvalid;
                case LicenseStatus.Expired:
                    return Strings.LicenceCtrl_StatusExpired;
                case LicenseStatus.Valid:
                    return Strings.LicenceCtrl_StatusValid;
            }
            System.Diagnostics.Trace.Fail("status not set");
            return "status not set";
        }
        private string GetUfedLicenstStatusText()
        {
            switch (LicenseStatusInfo.Status)
            {
                case LicenseStatus.Missing:
                    return Strings.LicenceCtrl_StatusMissing;
                case LicenseStatus.Invalid:
                    return Strings.LicenseControl_StatusInvalid;
                case LicenseStatus.Expired:
                    if (LicenseStatusInfo.IsDemo)
                    {
                        // The marker "demo" fills the format's first slot and the expiry date the
                        // second; for a non-demo licence the first slot gets an empty string.
                        return string.Format(Strings.LicenseControl_StatusExpiredFormat, "demo", LicenseStatusInfo.ExpirationDate);
                    }
                    else
                    {
                        return string.Format(Strings.LicenseControl_StatusExpiredFormat, string.Empty, LicenseStatusInfo.ExpirationDate);
                    }
                case LicenseStatus.Valid:
                    if (LicenseStatusInfo.IsDemo)
                    {
                        return string.Format(Strings.LicenseControl_StatusValidFormat, "demo", LicenseStatusInfo.ExpirationDate);
                    }
                    else
                    {
                        return string.Format(Strings.LicenseControl_StatusValidFormat, string.Empty, LicenseStatusInfo.ExpirationDate);
                    }
            }
            System.Diagnostics.Trace.Fail("status not set");
            return "status not set";
        }
    }
}
