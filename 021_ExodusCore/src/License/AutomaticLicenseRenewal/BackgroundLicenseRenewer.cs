/*
 * Renews the license from a license server in the background whenever the application enters its
 * home state. The constructor subscribes Run to OnHomeStateEntry, and each Run starts a task that
 * locks the instance so that checks and renewals do not overlap. A renewal is attempted only when
 * the current expiration date is within the configured number of days and the registry records no
 * successful renewal for today. After a successful renewal, later home-state entries publish
 * LicenseRenewalSucceeded instead of contacting the server again.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Threading.Tasks;
using Zalvetor.Exodus.Infrastructure.Events;
using Zalvetor.Exodus.Utilities;
using Exodus.Connector;
using Exodus.Core.Properties;
using log4net;
using Microsoft.Practices.Unity;
using Exodus.Core.States.HomeState;

namespace Exodus.Core.License.AutomaticLicenseRenewal
{
    public class BackgroundLicenseRenewer
    {
        private readonly ILog _log;
        private readonly IEventAggregator _eventAggregator;

        public BackgroundLicenseRenewer()
        {
            _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
            _eventAggregator = Unity.Instance.Resolve<IEventAggregator>();
            LicenseHasBeenRenewed = false;
            _eventAggregator.GetEvent<OnHomeStateEntry>().Subscribe(eventargs => Run());
            _log.Debug("Subscribe(OnHomeStateEntry)");
        }

        private void Run()
        {
            _log.Debug("Run()");
            Task.Factory.StartNew(() =>
            {
                // The lock serializes concurrent runs, so two quick home-state entries cannot both
                // reach the server at once.
                lock (this)
                {
                    try
                    {
                        _log.DebugFormat("Running detached and locked, current date: {0}.",
                            DateTime.Now.ToShortDateString());
                        // Once a renewal has succeeded, each later run only publishes the success
                        // event. The flag is held in memory only and starts false for each new
                        // instance.
                        if (LicenseHasBeenRenewed)
                        {
                            OnLicenseHasBeenRenewed();
                        }
                        else if (ShouldRenewLicense)
                        {
                            LicenseHasBeenRenewed = RenewLicense();
                        }
                        _log.DebugFormat("LicenseHasBeenRenewed: {0}", LicenseHasBeenRenewed);
                    }
                    catch (Exception e)
                    {
                        // The exception is logged and not rethrown, so a failure stays inside the
                        // background task.
                        _log.Error("Run() - failed", e);
                    }
                }
            });
        }

        private bool LicenseHasBeenRenewed { get; set; }


        private void OnLicenseHasBeenRenewed()
        {
            _log.DebugFormat("OnLicenseHasBeenRenewed()");
            _eventAggregator.GetEvent<LicenseRenewalSucceeded>().Publish(new LicenseRenewalSucceededArgs());
        }

        private bool ShouldRenewLicense
        {
            get
            {
                if (!WithinRenewalPeriod)
                    return false;

                if (AlreadyInitiatedRenewalToday)
                    return false;

                return true;
            }
        }

        private bool RenewLicense()
        {
            _log.Debug("RenewLicense()");
            // The server URL comes from settings and the current expiration date is sent along. A
            // failed lookup passes DateTime.MinValue.
            var result = LicenseHandler.GetFromServer(
                            Settings.Default.AutomaticLicenseRenewal_LicenseServerURL,
                            GetCurrentExpirationDate());
            _log.DebugFormat("GetFromServer: {0}", result);
            if (result)
            {
                // The date is stored only on success. A failed attempt leaves it unchanged, so the
                // next home-state entry retries on the same day.
                RegistrySettings.LastLicenseRenewalAttemptDate = DateTime.Now.Date; // persistent
            }
            return result;
        }

        private bool WithinRenewalPeriod
        {
            get
            {
                var expirationDate = GetCurrentExpirationDate();
                // MinValue is what GetCurrentExpirationDate returns for a missing date or an
                // exception, and it never counts as within the period.
                if (expirationDate == DateTime.MinValue)
                {
                    _log.DebugFormat("WithinRenewalPeriod: failed getting expiration date.");
                    return false;
                }
                var daysToExpire = expirationDate.Subtract(DateTime.Now);
                // TimeSpan.Days truncates. An expiry 10 days 20 hours away gives 10, so with a
                // setting of 14 a renewal is due. An already expired license gives a negative
                // count and also counts as within the period.
                bool withinPeriod = daysToExpire.Days <= Settings.Default.AutomaticLicenseRenewal_NumberOfDaysToPoll;
                _log.DebugFormat("WithinRenewalPeriod: {0}", withinPeriod);
                return withinPeriod;
            }
        }

        private bool AlreadyInitiatedRenewalToday
        {
            get
            {
                // Here i'm using the registry setting instead of 
                // LicenseWrapper.Instance.GetLastEndDateLicensePollingValue(), because even
                // if we got a new license from the server, the new license may come with old
                // last end date value, so that there may be one attempt to check the license
                // server each day.
                var persistent = RegistrySettings.LastLicenseRenewalAttemptDate;
                // Only the calendar day is compared. A stored date from yesterday, or the default
                // date, means no renewal has been recorded today.
                var withinPeriod = DateTime.Now.Date == persistent.Date;
                _log.DebugFormat("AlreadyInitiatedRenewalToday: {0}, persistent: {1}", withinPeriod, persistent.ToShortDateString());
                return withinPeriod;
            }
        }

        private DateTime GetCurrentExpirationDate()
        {
            _log.Debug("GetExpirationDate()");
            try
            {
                var expirationDate = LicenseWrapper.Instance.GetExpirationDate();
                if (!expirationDate.HasValue)
                {
                    _log.Debug("Couldn't get current expiration date.");
                    // Replacing the missing value keeps the .Value access below from throwing.
                    expirationDate = DateTime.MinValue;
                }
                _log.DebugFormat("expirationDate: {0}", expirationDate.Value.ToShortDateString());
                return expirationDate.Value;
            }
            catch (Exception e)
            {
                _log.Error("GetExpirationDate failed: {0}", e);
                return DateTime.MinValue;
            }
        }
    }
}
