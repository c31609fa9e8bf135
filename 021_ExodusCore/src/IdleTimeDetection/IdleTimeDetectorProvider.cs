using Exodus.Core.Update.API;

namespace Exodus.Core.IdleTimeDetection
{
    /// <summary>
    /// Holds the application's one idle time detector, made for its state machine and update watcher.
    /// </summary>
    public class IdleTimeDetectorProvider : IIdleTimeDetectorProvider
    {
        public IdleTimeDetectorProvider(IStateMachine stateMachine, IWebUpdateWatcher webUpdateWatcher)
        {
            IdleTimeDetector = new IdleTimeDetector(stateMachine, webUpdateWatcher);
        }

        public IIdleTimeDetector IdleTimeDetector { get; private set; }
    }
}
