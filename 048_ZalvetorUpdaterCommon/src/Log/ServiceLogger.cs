/*
 * The updater service's one log. The host's config file holds its log4net section; without one
 * log4net stays unconfigured and callers may add their own appenders.
 */
using System.Configuration;
using log4net;
using log4net.Config;

namespace Zalvetor.Updater.Common.Log
{
    public static class ServiceLogger
    {
        public static ILog Log { get; } = CreateLog();

        private static ILog CreateLog()
        {
            if (ConfigurationManager.GetSection("log4net") != null)
                XmlConfigurator.Configure();
            return LogManager.GetLogger("Zalvetor.UpdaterService");
        }
    }
}
