/*
 * Delegate signatures for handlers that take one log4net LoggingEvent.
 */
using log4net.Core;

namespace Utilities.DorveTo.Log4netUtilities
{
    public delegate void LogDelegate(LoggingEvent @event);
    public delegate void LoggingEventDelegate(LoggingEvent logEvent);
}
