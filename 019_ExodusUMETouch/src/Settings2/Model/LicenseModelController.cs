/*
 * Turns the license that LicenseHandler reports into display text and per-source status for a
 * settings view. ActivateLicense tries the chosen source only while the current license is not
 * valid. It always ends by calling SetLicenseDataToModel, which rebuilds the status and feature
 * strings from resources in the current UI culture. The four status properties query
 * LicenseHandler on every read and hold no state of their own. Listeners subscribe through
 * ModelChangedEvent, which is raised only when LicenseFeaturesText is assigned through its setter.
 */
using System;
using System.Text;
using System.Globalization;
using System.Threading;
using Exodus.Types;
using Exodus.Core;
using System.Windows.Forms;
using System.ComponentModel;

namespace Exodus.UMETouch.Settings2.Model
{
    public class LicenseModelController
    {
        /// <summary>
        /// Holds the feature array from the last GetFeaturesString call; it is overwritten on every
        /// call.
        /// </summary>
        private Feature[] mAvailableFeatures;

        public delegate void ModelChangedDelegate(string pPropertyName);
        private ModelChangedDelegate mModelChangedHandler;
        public event ModelChangedDelegate ModelChangedEvent
        {
            // Lock-free subscribe: it combines the handler into a snapshot and retries if another
            // thread replaced the field between the read and the CompareExchange.
            add
            {
                ModelChangedDelegate oldHandler;
                ModelChangedDelegate newHandler;
                do
                {
                    oldHandler = mModelChangedHandler;
                    newHandler = (ModelChangedDelegate)Delegate.Combine(oldHandler, value);
                }
                while (Interlocked.CompareExchange(ref mModelChangedHandler, newHandler, oldHandler) != oldHandler);
            }
            // Same retry loop as add, using Delegate.Remove, so concurrent unsubscribes are not
            // lost.
            remove
            {
                ModelChangedDelegate oldHandler;
                ModelChangedDelegate newHandler;
                do
                {
                    oldHandler = mModelChangedHandler;
                    newHandler = (ModelChangedDelegate)Delegate.Remove(oldHandler, value);
                }
                while (Interlocked.CompareExchange(ref mModelChangedHandler, newHandler, oldHandler) != oldHandler);
            } 
        }

        /// <summary>
        /// Calls every subscribed handler with the changed property name; it does nothing when
        /// there are no subscribers.
        /// </summary>
        private void FireChangedEvent(string pPropertyName)
        {
            ModelChangedDelegate handler = mModelChangedHandler;
            if (handler != null)
            {
                handler(pPropertyName);
            }
        }

        /// <summary>
        /// Called after every activation attempt made while the license was not valid, whether or
        /// not the attempt succeeded.
        /// </summary>
        public System.Action RestartAction;

        #region Status License text
        private string mLicenseStatusText;
        public string LicenseStatusText
        {
            get
            {
                return mLicenseStatusText;
            }
        }
        #endregion

        #region Features Text
        private string mLicenseFeaturesText;
        public string LicenseFeaturesText
        {
            get
            {
                return mLicenseFeaturesText;
            }
            set
            {
                mLicenseFeaturesText = value;
                this.FireChangedEvent("LicenseFeaturesText");
            }
        }
        #endregion

        #region LicenseIDText
        private string mLicenseIDText;

        public string LicenseIDText
        {
            get
            {
                return mLicenseIDText;
            }
        }
        #endregion

        #region License Activation Method
        public void ActivateLicense(Exodus.Types.License.LicenseSourceEnum pSource)
        {
            // Activation is skipped when the license is already valid, but the model text is still
            // refreshed below.
            if (LicenseHandler.Instance.GetLicenseStatusInfo().Status != LicenseStatus.Valid)
            {
                if (pSource == Exodus.Types.License.LicenseSourceEnum.Dongle)
                {
                    LicenseHandler.ActivateDongleLicense();
                }
                else if (pSource == Exodus.Types.License.LicenseSourceEnum.Hub)
                {
                    LicenseHandler.ActivateHubLicense();
                }
                else if (pSource == Exodus.Types.License.LicenseSourceEnum.Software)
                {
                    LicenseHandler.ActivateSoftwareLicense();
                }
                // The status is read again because the activation call may have changed it; only a
                // now-valid license sets the restart flag.
                if (LicenseHandler.Instance.GetLicenseStatusInfo().Status == LicenseStatus.Valid)
                {
                    App.IsRestartPending = true;
                }
                if (RestartAction != null)
                {
                    RestartAction();
                }
            }
            // Runs on both paths so the text always matches the status after any activation.
            SetLicenseDataToModel();
        }

        #endregion

        #region Set Method
        /// <summary>
        /// Writes the backing fields directly, so no ModelChangedEvent is raised from here. A
        /// status outside these four cases leaves both texts as they were.
        /// </summary>
        public void SetLicenseDataToModel()
        {
            LicenseStatusInfo lInfo = LicenseHandler.Instance.GetLicenseStatusInfo();
            if (lInfo.Status == LicenseStatus.Valid)
            {
                // For a valid license the status text has the form "<granted>, <expiration label>:
                // <short date>", with the date formatted in the current culture.
                this.mLicenseStatusText = GetStringFromResource("LicenceGranted") + ", " + GetStringFromResource("ExpirationDate") + ": " + LicenseHandler.Instance.GetExpirationDate().Value.ToShortDateString();
                this.mLicenseFeaturesText = GetStringFromResource("LicenseIncludes") + " : ";
                this.mLicenseFeaturesText += GetFeaturesString();
            }
            else if (lInfo.Status == LicenseStatus.Expired)
            {
                this.mLicenseStatusText = GetStringFromResource("LicenseExpired") + ".";
                // Features are listed only for a valid license; every other status clears them.
                this.mLicenseFeaturesText = "";
            }
            else if (lInfo.Status == LicenseStatus.InvalidLicense)
            {
                this.mLicenseStatusText = GetStringFromResource("InvalidLicense") + ".";
                this.mLicenseFeaturesText = "";
            }
            else if (lInfo.Status == LicenseStatus.Missing)
            {
                this.mLicenseStatusText = GetStringFromResource("LicenseMissing") + ".";
                this.mLicenseFeaturesText = "";
            }
        }
        #endregion

        /// <summary>
        /// Current license status info 
        /// </summary>
        public LicenseStatusInfo CurrentLicenseStatusInfo
        {
            get
            {
                LicenseStatusInfo statusInfo = LicenseHandler.Instance.GetLicenseStatusInfo();
                return statusInfo;
            }
        }

        /// <summary>
        /// Dongle license status info 
        /// </summary>
        public LicenseStatusInfo DongleLicenseStatusInfo
        {
            get
            {
                // Returns null when no dongle is connected, so callers must handle null.
                if (DeviceIdProvider.IsUfedDongleConnected())
                {
                    LicenseStatusInfo statusInfo = LicenseHandler.GetDongleLicenseStatusInfo(DeviceIdProvider.GetDongleIdProvider());
                    return statusInfo;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Software license status info 
        /// </summary>
        public LicenseStatusInfo SoftwareLicenseStatusInfo
        {
            get
            {
                LicenseStatusInfo statusInfo = LicenseHandler.GetSoftwareLicenseStatusInfo(DeviceIdProvider.GetPcIdProvider());
                return statusInfo;
            }
        }

        /// <summary>
        /// Adapter license status info 
        /// </summary>
        public LicenseStatusInfo AdapterLicenseStatusInfo
        {
            get
            {
                LicenseStatusInfo statusInfo = LicenseHandler.GetAdapterLicenseStatusInfo(DeviceIdProvider.GetHubIdProvider());
                return statusInfo;
            }
        }

        #region GetFeaturesString
        /// <summary>
        /// Joins the current license's features with commas and ends the list with a period. For
        /// example, features A and B first build "A,B,". The last comma sits at index 3, so it is
        /// removed and "." is appended, giving "A,B.". An empty feature array yields "" with no
        /// period, because LastIndexOf returns -1.
        /// </summary>
        public string GetFeaturesString()
        {
            StringBuilder featuresBuilder = new StringBuilder();

            mAvailableFeatures = LicenseHandler.Instance.GetLicenseStatusInfo().Features;
            int i;
            for (i = 0; i < mAvailableFeatures.Length; i++)
            {
                featuresBuilder.Append(mAvailableFeatures[i].ToString() + ",");
            }           

            int lastCommaIndex = featuresBuilder.ToString().LastIndexOf(',');
            // The check is "> 0" rather than ">= 0", so a last comma at index 0 is kept and no
            // period is added.
            if (lastCommaIndex > 0)
            {
                featuresBuilder = featuresBuilder.Remove(lastCommaIndex, 1);
                featuresBuilder.Append(".");
            }

            return featuresBuilder.ToString();
        }
        #endregion

        #region GetStringFromResource
        /// <summary>
        /// Localized strings come from the resources of the MultiLicenseForm type rather than from
        /// this class.
        /// </summary>
        ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Exodus.UMETouch.Controls.License.MultiLicenseForm));
        /// <summary>
        /// Looks up the key in CultureInfo.CurrentUICulture, so the text follows the UI language at
        /// the time of each call.
        /// </summary>
        private string GetStringFromResource(string pResourceKey)
        {
            return resources.GetString(pResourceKey, CultureInfo.CurrentUICulture);
        }


        #endregion
    }
}
