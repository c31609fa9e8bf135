/*
 * Reports the running application's version by parsing Application.ProductVersion; Version.Parse
 * throws if that string is not a dotted numeric version.
 */
using System;
using System.Windows.Forms;
using Exodus.Core.Update.API;
using log4net;

namespace Exodus.Core.Update.Impl.VersionProviders
{
    public class InstalledVersionProviderApp : IVersionProviderApp
    {
        public Version GetAppVersion()
        {
            return Version.Parse(Application.ProductVersion);
        }
    }
}
