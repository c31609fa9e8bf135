/*
 * Base for license fetchers, whose Fetch returns raw license bytes. The static logging helpers
 * write to a shared log only when _LOGGING_ALLOWED is set. That flag starts false, so they stay
 * silent by default.
 */
using log4net;

namespace Exodus.Core.License.Fetchers
{
    internal abstract class LicenseFetcherBase : ILicenseFetcher
    {
        protected static ILog mLog = LogManager.GetLogger("LicenseFetcherBase");
        public static bool _LOGGING_ALLOWED = false;
        protected string _serial;

        internal LicenseFetcherBase()
        {
        }

        public abstract byte[] Fetch();

        internal static void LogDebug(string debugMsg)
        {
            if (_LOGGING_ALLOWED) mLog.Debug(debugMsg);
        }

        internal static void LogError(string msg)
        {
            if (_LOGGING_ALLOWED) mLog.Error(msg);
        }
    }
}
