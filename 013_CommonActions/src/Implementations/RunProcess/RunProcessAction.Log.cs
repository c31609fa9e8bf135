using System.Diagnostics;

namespace Common.Actions.Implementations.RunProcess
{
    public sealed partial class RunProcessAction
    {
        private void LogInfo(object sender, DataReceivedEventArgs e)
        {
            Log(e, _log.Info);
        }

        private void LogError(object sender, DataReceivedEventArgs e)
        {
            Log(e, _log.Error);
        }
    }
}
