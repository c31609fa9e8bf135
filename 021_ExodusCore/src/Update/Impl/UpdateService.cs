/*
 * Builds the update-checking machinery from settings and license state. If updates are allowed, it
 * assembles one WebUpdateWatcher over the app and psp manifests, and also the utilities-package
 * manifest when any utility feature is on. Each manifest gets a server URI, a local file and
 * validators built from the installed versions, device id, signing key and license expiry. The
 * watcher and the web client are created on first access and then reused. The first read of
 * WebUpdateWatcher also starts a background query, so update data is ready early.
 */
using Zalvetor.Exodus.Utilities;
using Zalvetor.Exodus.Utilities.WebRequestsBuilders;
using Exodus.Core.Update.API;
using Exodus.Core.Update.Contracts;
using Exodus.Core.Properties;
using Exodus.Core.Update.Validators;
using Exodus.Types;
using log4net;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Threading;
using Exodus.Core.Update.Impl.VersionProviders;
using Exodus.Core.Configuration;
using Exodus.Core.Helpers;

namespace Exodus.Core.Update.Impl
{
    public class UpdateService
    {
        private readonly ILog _log = LogManager.GetLogger("UpdateService");

        private readonly IWebClientBuilder _webClientBuilder;
        private readonly VersionDescriptor _installedVersion;

        private IWebUpdateWatcher _webUpdateWatcher;
        private WebClient _configuredWebclient;

        public UpdateService(VersionDescriptor installedVersion, IWebClientBuilder webClientBuilder)
        {
            _installedVersion = installedVersion;
            _webClientBuilder = webClientBuilder;
        }

        public IWebUpdateWatcher WebUpdateWatcher
        {
            get
            {
                if (_webUpdateWatcher == null)
                {
                    // Construction and the startup query happen together only once, so later reads
                    // return the cached watcher and start no further query.
                    _webUpdateWatcher = ConstructWebUpdateWatcher();
                    CheckForUpdatesOnStartUp(_webUpdateWatcher);
                }

                return _webUpdateWatcher;
            }

        }

        // querying the server in the startup of the application, to be preapared with update information as fast as possible
        private void CheckForUpdatesOnStartUp(IWebUpdateWatcher webUpdateWatcher)
        {
            // The query runs on its own background thread so the getter returns at once.
            // IsBackground lets the process exit while a download is still running, and the catch
            // keeps an exception from escaping the thread, where it would terminate the process.
            Thread thread = new Thread(() =>            
                {
                    try
                    {
                        webUpdateWatcher.QueryServerForUpdateData(); 
                    }
                    catch (Exception exception)
                    {
                        _log.Error("Error on WebUpdateWatcher.QueryServerForUpdateData thread", exception);
                    }
                }) { IsBackground = true };

            thread.Start();
        }

        public WebClient ConfiguredWebclient
        {
            get
            {
                if (_configuredWebclient == null)
                {
                    // Built once by the injected builder and then shared;
                    // ConstructWebUpdateWatcher hands this same instance to the FileDownloader.
                    _configuredWebclient = _webClientBuilder.Construct();
                }

                return _configuredWebclient;
            }
        }

        private IWebUpdateWatcher ConstructWebUpdateWatcher()
        {
            // check for disabled software update feature
            if (!Properties.Settings.Default.AllowFeature_SoftwareUpdate)
            {
                // With the feature flag off, a stub watcher reporting UpdatesDisabled is returned
                // and no license, network or file setup happens.
                return new DisabledWebUpdateWatcher(UpdateStatus.UpdatesDisabled);
            }
            
            LicenseStatusInfo licenseStatusInfo = LicenseHandler.Instance.GetLicenseStatusInfo();
            // Any status other than Licensed, not only expiry, yields the LicenseHasExpired stub.
            if (licenseStatusInfo.Status != LicenseStatus.Licensed)
            {
                return new DisabledWebUpdateWatcher(UpdateStatus.LicenseHasExpired);
            }

            // The expiration date is read with .Value further down, which throws if it is null;
            // the assert reports that case first.
            Trace.Assert(licenseStatusInfo.ExpirationDate != null, "License expiration date not set");

            // validation constraints
            Uri appUpdateManifestUri = new Uri(Properties.Settings.Default.UpdateManifestUri);           
            // Replace swaps every occurrence of "/update", so these URIs are the app URI with
            // "/psp_update" or "/utilities_package_update" in its place; if the text does not
            // occur, all three URIs are identical.
            Uri pspUpdateManifestUri = new Uri(Properties.Settings.Default.UpdateManifestUri.Replace("/update", "/psp_update"));
            Uri diagnosticsPackageUpdateManifestUri = new Uri(Properties.Settings.Default.UpdateManifestUri.Replace("/update", "/utilities_package_update"));

            var appUpdateManifestLocalFile = ConstructLocalManifestUri("app_update.xml");
            var pspUpdateManifestLocalFile = ConstructLocalManifestUri("psp_update.xml");
            var diagnosticsPackageUpdateManifestLocalFile = ConstructLocalManifestUri("utilities_package_update.xml");
            // construct web update watcher
            var downLoader = new FileDownloader(ConfiguredWebclient);

            // create list of update files to watch
            IEnumerable<IUpdateValidator> appUpdateValidators, pspUpdateValidators, diagPackageUpdateValidators;
            ConstructValidatorLists(licenseStatusInfo.ExpirationDate.Value, out appUpdateValidators, out pspUpdateValidators, out diagPackageUpdateValidators);
            var appUpdateCheck = new UpdateFileMetaData(appUpdateManifestUri, appUpdateManifestLocalFile, appUpdateValidators,UpdatePredecence.App);
            var pspUpdateCheck = new UpdateFileMetaData(pspUpdateManifestUri, pspUpdateManifestLocalFile, pspUpdateValidators, UpdatePredecence.Psp);
            var diagPackageUpdateCheck = new UpdateFileMetaData(diagnosticsPackageUpdateManifestUri, diagnosticsPackageUpdateManifestLocalFile, diagPackageUpdateValidators, UpdatePredecence.DiagPackage);

            // List order is the check order. The watcher stops at the first manifest that passes
            // all its validators, so an app update wins over a psp update, and both win over the
            // utilities package.
            var updateFilesToWatch = new List<UpdateFileMetaData> { appUpdateCheck, pspUpdateCheck };

            // The utilities manifest check is built regardless, but it is only watched when the
            // diagnostics, buyback or app upload feature is enabled.
            bool utilityPackagesAreInUse = Properties.Settings.Features.Diagnostics.IsEnabled() || Properties.Settings.Features.Buyback.IsEnabled() || Properties.Settings.Features.AppUpload.IsEnabled();
            if (utilityPackagesAreInUse)
            {
                updateFilesToWatch.Add(diagPackageUpdateCheck);
            }
            return new WebUpdateWatcher(updateFilesToWatch, downLoader);
        }

        private static Uri ConstructLocalManifestUri(string fileName)
        {
            return new Uri(Path.Combine(SharedAppData.ProgramPaths.PathCommonPersistentFolder, fileName));
        }

        // create the constraint list
        private void ConstructValidatorLists(DateTime expDate, out IEnumerable<IUpdateValidator> appUpdateValidators, out IEnumerable<IUpdateValidator> pspUpdateValidators, out IEnumerable<IUpdateValidator> diagPackageUpdateValidators)
        {           
            // The serial, signature and date validators are single instances shared by all three
            // lists; only the version validator differs per manifest.
            var serialNumberValidator = new SerialNumberValidator(DeviceIdProvider.Instance.AsString);
            var appUpdateValidator = new AppUpdateValidator(InstalledVersion.AppVersion);
            var pspUpdateValidator = new PspUpdateValidator(InstalledVersion.AppVersion, InstalledVersion.GetPackageVersion<PspVersion>());
            var diagPackageUpdateValidator = new DiagPackageUpdateValidator(InstalledVersion.AppVersion, InstalledVersion.GetPackageVersion<DiagPackageVersion>());
            var signatureValidator = new SignatureValidator(Properties.Settings.Default.UpdateManifestPublicKey);
            var dateValidator = new DateValidator(expDate);
            
            // Order matters because the watcher checks with All, which stops at the first failure:
            // the signature check runs only after the serial and version checks pass, and the date
            // check runs last.
            appUpdateValidators = new List<IUpdateValidator> { serialNumberValidator, appUpdateValidator, signatureValidator, dateValidator };
            pspUpdateValidators = new List<IUpdateValidator> { serialNumberValidator, pspUpdateValidator, signatureValidator, dateValidator };
            diagPackageUpdateValidators = new List<IUpdateValidator> { serialNumberValidator, diagPackageUpdateValidator, signatureValidator, dateValidator };
         }

        public VersionDescriptor InstalledVersion
        {
            get
            {
                Trace.Assert(_installedVersion != null, "InstalledVersion not set");
                return _installedVersion;
            }
        }
    }
}
