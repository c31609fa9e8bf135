using log4net;

namespace Zalvetor.Exodus.Infrastructure.Log
{
    public interface ILogsManager
    {
        ILog GetLogger(string name);
    }
}
