/*
 * Extends the rolling file appender so that buffered output is flushed to disk only when an event
 * at Error level or above is written.
 */
using System.Linq;
using log4net.Appender;
using log4net.Core;

namespace Exodus.Core
{
    public class ErrorFlushAppender : RollingFileAppender
    {
        public ErrorFlushAppender()
        {
            ImmediateFlush = false;
        }

        protected override void Append(LoggingEvent loggingEvent)
        {
            ImmediateFlush = loggingEvent.Level >= Level.Error;
            base.Append(loggingEvent);
            // Reset afterwards so that the next lower-level events stay buffered.
            ImmediateFlush = false;
        }

        protected override void Append(LoggingEvent[] loggingEvents)
        {
            // A batch is flushed whole if any one event in it is Error or worse.
            ImmediateFlush = loggingEvents.Any(logEvent => logEvent.Level >= Level.Error);
            base.Append(loggingEvents);
            ImmediateFlush = false;
        }
    }
}
