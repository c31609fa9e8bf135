/*
 * Package validators accept a manifest when its app version is compatible with the installed app
 * and its package version is strictly newer than the installed package. The abstract base does the
 * comparison. The two subclasses only pick the manifest's package field and choose whether
 * compatibility means the same app version or one that is not newer.
 */
using System;
using Exodus.Core.Update.API;
using Exodus.Core.Update.Contracts;

namespace Exodus.Core.Update.Validators
{
    public abstract class PackageUpdateValidator : IUpdateValidator
    {
        private readonly Version _installedAppVersion;
        private readonly PackageVersion _installedPackageVersion;
        private readonly bool _onlySameAppVersion;

        public PackageUpdateValidator(Version installedAppVersion, PackageVersion installedPackageVersion, bool onlySameAppVersion)
        {
            _installedAppVersion = installedAppVersion;
            _installedPackageVersion = installedPackageVersion;
            _onlySameAppVersion = onlySameAppVersion;
        }

        public bool IsValid(UpdateManifest update)
        {
            return IsValid(_installedAppVersion, update.UpdateVersion, _installedPackageVersion, UpdatePackageVersion(update));
        }

        /// <summary>
        /// Lets a caller check explicit app and package versions against the installed ones without
        /// a manifest.
        /// </summary>
        public bool IsValid(Version updateApp, PackageVersion updatePackage)
        {
            return IsValid(_installedAppVersion, updateApp, _installedPackageVersion, updatePackage);
        }

        private bool IsValid(Version installedApp, Version updateApp, PackageVersion insalledPackage, PackageVersion updatePackage)
        {
            // A manifest without this package's version is rejected; CompareTo below zero requires
            // the update package to be strictly newer.
            return IsCompatibleByAppVersion(installedApp, updateApp) && updatePackage != null && insalledPackage.CompareTo(updatePackage) < 0;
        }

        private bool IsCompatibleByAppVersion(Version installed, Version updateCandidate)
        {
            if (_onlySameAppVersion)
            {
                return installed.Major == updateCandidate.Major && installed.Minor == updateCandidate.Minor && installed.Build == updateCandidate.Build;
            }
        
            // Otherwise the update's app version must not exceed the installed one; installed 2.4
            // accepts a package built for 2.3 but not one built for 2.5.
            return installed >= updateCandidate;
        }

        protected abstract PackageVersion UpdatePackageVersion(UpdateManifest update);
    }

    class DiagPackageUpdateValidator : PackageUpdateValidator
    {
        public DiagPackageUpdateValidator(Version installedAppVersion, PackageVersion installedPackageVersion)
            : base(installedAppVersion, installedPackageVersion, false)
        {
        }

        protected override PackageVersion UpdatePackageVersion(UpdateManifest update)
        {
            return update.DiagPackageVersion;
        }
    }

    class PspUpdateValidator : PackageUpdateValidator
    {
        public PspUpdateValidator(Version installedAppVersion, PackageVersion installedPackageVersion)
            : base(installedAppVersion, installedPackageVersion, true)
        {
        }

        protected override PackageVersion UpdatePackageVersion(UpdateManifest update)
        {
            return update.PspVersion;
        }
    }
}
