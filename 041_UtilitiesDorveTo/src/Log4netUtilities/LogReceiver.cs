/*
 * Base of the log receivers: turns one event written by log4net's XmlLayoutSchemaLog4j into a
 * LoggingEvent and hands it to the LogReceived handlers.
 */
using System;
using System.Xml.Linq;
using log4net;
using log4net.Core;

namespace Utilities.DorveTo.Log4netUtilities
{
    public abstract class LogReceiver
    {
        protected static readonly ILog log = LogManager.GetLogger(typeof(LogReceiver));
        private static readonly XNamespace Log4j = "http://jakarta.apache.org/log4j/";

        public event LoggingEventDelegate LogReceived;

        public abstract void Start();
        public abstract void Stop();

        protected void XmlLayoutSchemaLog4jEventReceived(string xml)
        {
            // The layout writes the log4j: prefix without declaring it, so a root declares it here.
            var root = XElement.Parse("<events xmlns:log4j=\"" + Log4j.NamespaceName + "\">" + xml + "</events>");
            foreach (var e in root.Elements(Log4j + "event"))
            {
                var data = new LoggingEventData
                {
                    LoggerName = (string)e.Attribute("logger"),
                    Level = LevelFromName((string)e.Attribute("level")),
                    ThreadName = (string)e.Attribute("thread"),
                    TimeStampUtc = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddMilliseconds((long?)e.Attribute("timestamp") ?? 0),
                    Message = (string)e.Element(Log4j + "message"),
                    ExceptionString = (string)e.Element(Log4j + "throwable"),
                };
                var handler = LogReceived;
                if (handler != null)
                    handler(new LoggingEvent(data));
            }
        }

        private static Level LevelFromName(string name)
        {
            switch ((name ?? string.Empty).ToUpperInvariant())
            {
                case "DEBUG": return Level.Debug;
                case "INFO": return Level.Info;
                case "WARN": return Level.Warn;
                case "ERROR": return Level.Error;
                case "FATAL": return Level.Fatal;
                default: return Level.Debug;
            }
        }
    }
}
