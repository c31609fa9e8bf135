using log4net;

namespace Exodus.Core.Helpers.SensitiveDataLogger
{
    /// <summary>
    /// Logs data about the unit's identity and licence only while sensitive logging is allowed
    /// (the feature that AppFeatures switches through _LOGGING_ALLOWED).
    /// </summary>
    internal class SensitiveDataLogger : ISensitiveDataLogger
    {
        public static bool _LOGGING_ALLOWED;

        private static readonly ILog _log = LogManager.GetLogger("SensitiveData");

        private SensitiveDataLogger()
        {
        }

        public static ISensitiveDataLogger Create()
        {
            return new SensitiveDataLogger();
        }

        public void LogDebug(string debugMsg, params object[] agrs)
        {
            if (_LOGGING_ALLOWED)
            {
                _log.Debug(Format(debugMsg, agrs));
            }
        }

        public void LogError(string msg, params object[] agrs)
        {
            if (_LOGGING_ALLOWED)
            {
                _log.Error(Format(msg, agrs));
            }
        }

        /// <summary>
        /// Messages come preformatted (an exception's text may hold braces) or as a format with arguments.
        /// </summary>
        private static string Format(string msg, object[] agrs)
        {
            return agrs == null || agrs.Length == 0 ? msg : string.Format(msg, agrs);
        }
    }
}
