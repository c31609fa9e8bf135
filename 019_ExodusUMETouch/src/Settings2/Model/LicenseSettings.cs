/*
 * Exposes the unit's licence status as a read-only settings value and fetches a new licence from a
 * USB drive or from the web on a thread-pool thread. Initialize builds a fresh
 * LicenseStatusInfoText from LicenseHandler. A fetch first resets RestartPending and ErrorMsg,
 * then wires Done and Error handlers and starts the job. On success the status is reloaded and
 * RestartPending is set; on failure ErrorMsg gets a message chosen by fetcher type and exception.
 * Both outcomes end with OnChanged.
 */
using System;
using Exodus.Configuration;
using Exodus.Connector;
using Exodus.Core;
using Exodus.Core.PortIndication;
using Exodus.Types;
using Exodus.UMETouch.Helpers;
using Exodus.UMETouch.Properties;
using PnpManager=Zalvetor.Exodus.Devices.PnpManager;

using ExodusSettings2 = Exodus.UMETouch.Settings2.Model;

namespace Exodus.UMETouch.Settings2.Model
{
    public class LicenseSettings : ExodusSettings2.SettingsValue<LicenseStatusInfoText>
    {
        public bool RestartPending { get; private set; }
        public string ErrorMsg { get; private set; }
        public string StatusText { get; private set; }
        public bool BtnUpdateFromWebEnabled
        {
            get { return true; }
        }

        /// <summary>
        /// Writing is refused; the value changes only through Initialize, which sets the backing
        /// field directly.
        /// </summary>
        public override LicenseStatusInfoText Value
        {
            get { return base.Value; }
            set
            {
                throw new InvalidOperationException("Set license status operation is not allowed!");
            }
        }

        public DateTime? ExpirationDate { get; private set; }
        public bool ShowExpirationDate { get; private set; } 

        public override void Initialize()
        {
            this._value = new LicenseStatusInfoText();
            var lic = (_value as LicenseStatusInfoText);
            lic.LicenseStatusInfo = LicenseHandler.Instance.GetLicenseStatusInfo();
            // False for Missing and Invalid, true for Expired, Valid or any other status.
            ShowExpirationDate = (lic.LicenseStatusInfo.Status != LicenseStatus.Missing && lic.LicenseStatusInfo.Status != LicenseStatus.Invalid);
        }

        public void GetFromUsb()
        {
            LicenseStatus initialStatus = this.Value.LicenseStatusInfo.Status;

            RunLicenseFetcher(new UsbLicenseFetcher());
        }

        public void GetFromWeb()
        {
            LicenseStatus initialStatus = this.Value.LicenseStatusInfo.Status;

            RunLicenseFetcher(new WebLicenseFetcher());
        }

        private void RunLicenseFetcher(IAsyncJob<object> licenseFetcher)
        {
            // Clears the previous attempt's outcome before the new job can report one.
            RestartPending = false;
            ErrorMsg = String.Empty;

            licenseFetcher.Progress += (state, progress) => OnProgress(progress);

            Func<LicenseStatus, bool> updatedStatusCriteria = status => status == LicenseStatus.Valid || status == LicenseStatus.Expired;

            licenseFetcher.Done += state =>
            {
                // Set before Initialize and OnChanged so listeners see the restart flag together
                // with the reloaded status.
                RestartPending = true;
                Initialize();
                OnChanged();
            };

            licenseFetcher.Error += (state, ex) =>
            {
                RestartPending = false;
                // The web check must come first: WebLicenseFetcher derives from UsbLicenseFetcher,
                // so testing the USB type first would also catch web fetches.
                if (licenseFetcher is WebLicenseFetcher)
                {
                    if (ex is LicenseInvalidException)
                    {
                        ErrorMsg = Strings.LicenceCtrl_WebInvalid_Message;
                    }
                    else
                    {
                        ErrorMsg = Strings.License_message_ErrorFetchingFromWeb;
                    }
                }
                else if (licenseFetcher is UsbLicenseFetcher)
                {
                    if (ex is LicenseMissingException)
                    {
                        // Joins three message lines with newlines, then sets the optical-drive
                        // port indication to LicenseFileNotFound.
                        ErrorMsg = string.Format(
                            "{0}{1}{2}{3}{4}",
                            Strings.LicenceCtrl_ErrorNoLicenceOnDisk0,
                            Environment.NewLine,
                            Strings.LicenceCtrl_ErrorNoLicenceOnDisk1,
                            Environment.NewLine,
                            StringsHelper.LicenceCtrl_ErrorNoLicenceOnDisk2);

                        PortIndicatorFactory.GetDefaultPortIndicator().SetPortIndicationStatus(
                            PortIndicationStatus.LicenseFileNotFound,
                            PnpManager.Instance.IsPortsAreSwapped,
                            IndicatedPort.OpticalDrive); 
                    }
                    else if (ex is LicenseInvalidException)
                    {
                        ErrorMsg = Strings.LicenceCtrl_ErrorLicenseInvalid;
                    }
                    else if (ex is TooManyLicenseFilesException)
                    {
                        ErrorMsg = Strings.LicenceCtrl_ErrorMultipleLicenses;
                        // Appends each conflicting path followed by "; ", so paths A and B give
                        // the message followed by "A; B; ".
                        foreach (var filePath in (ex as TooManyLicenseFilesException).FilePaths)
                        {
                            ErrorMsg += filePath + "; ";
                        }
                    }
                }
                else
                {
                    // Reached only for a fetcher of neither known type; an unlisted exception from
                    // the USB fetcher leaves ErrorMsg empty.
                    ErrorMsg = Strings.License_Message_UnknownError;
                }
                OnChanged();
            };

            licenseFetcher.Start(null);
        }

        private void OnProgress(int progress)
        {
            if (Progress != null)
            {
                Progress(progress);
            }
        }

        private event Action<int> Progress;

        /// <summary>
        /// Runs the USB fetch on a thread-pool thread; success sets Result true and calls OnDone,
        /// and any exception sets it false and goes to OnError.
        /// </summary>
        internal class UsbLicenseFetcher : AsyncJobBase<object>
        {
            public override void Start(object state)
            {
                base.Start(state);
                System.Threading.ThreadPool.QueueUserWorkItem(TheWork);
            }

            protected virtual void TheWork(object ignore)
            {
                try
                {
                    LicenseHandler.GetLicenseFromUSBDrive();
                    Result = true;
                    OnDone();
                }
                catch (Exception ex)
                {
                    Result = false;
                    OnError(ex);
                }
            }
        }

        /// <summary>
        /// Inherits Start from the USB fetcher and swaps only the work for a server fetch.
        /// </summary>
        internal class WebLicenseFetcher : UsbLicenseFetcher
        {
            protected override void TheWork(object ignore)
            {
                try
                {
                    LicenseHandler.GetLicenseFromServer();
                    Result = true;
                    OnDone();
                }
                catch (Exception ex)
                {
                    Result = false;
                    OnError(ex);
                }
            }
        }
    }
}
