using System;
using log4net;

namespace Zalvetor.Exodus.Infrastructure.Log
{
    /// <summary>
    /// Logging with a message factory: the message is built only when its level is enabled.
    /// </summary>
    public static class LogExtensions
    {
        public static void Debug(this ILog log, Func<string> message)
        {
            if (log.IsDebugEnabled)
            {
                log.Debug(message());
            }
        }

        public static void Info(this ILog log, Func<string> message)
        {
            if (log.IsInfoEnabled)
            {
                log.Info(message());
            }
        }

        public static void Warn(this ILog log, Func<string> message)
        {
            if (log.IsWarnEnabled)
            {
                log.Warn(message());
            }
        }

        public static void Error(this ILog log, Func<string> message)
        {
            if (log.IsErrorEnabled)
            {
                log.Error(message());
            }
        }

        public static void Error(this ILog log, Func<string> message, Exception exception)
        {
            if (log.IsErrorEnabled)
            {
                log.Error(message(), exception);
            }
        }
    }
}
