using log4net;

namespace Zalvetor.Exodus.Infrastructure.Log
{
    /// <summary>
    /// Hands out the log4net loggers of the default repository, by name.
    /// </summary>
    public class LogsManager : ILogsManager
    {
        public ILog GetLogger(string name)
        {
            return LogManager.GetLogger(typeof(LogsManager).Assembly, name);
        }
    }
}
