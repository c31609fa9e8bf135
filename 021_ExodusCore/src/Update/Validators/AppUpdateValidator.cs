/*
 * Accepts a manifest only if its UpdateVersion is strictly greater than the installed app version;
 * an equal version is rejected.
 */
using System;
using Exodus.Core.Update.API;
using Exodus.Core.Update.Contracts;


namespace Exodus.Core.Update.Validators
{
    public class AppUpdateValidator : IUpdateValidator
    {
        private readonly Version _installedAppVersion;

        public AppUpdateValidator(Version installedAppVersion)
        {
            _installedAppVersion = installedAppVersion;
        }

        public bool IsValid(UpdateManifest update)
        {
            return update.UpdateVersion > _installedAppVersion;
        }
    }
}
