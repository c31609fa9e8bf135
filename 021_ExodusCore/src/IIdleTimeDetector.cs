using System;

namespace Exodus.Core
{
    public interface IIdleTimeDetector : IDisposable
    {
        /// <summary>
        /// Raised when change of state can be initiated
        /// </summary>
        event EventHandler<IdleTimeEventArgs> IdleTimeDetected;

        /// <summary>
        /// Starts monitoring for Windows system  idle time
        /// </summary>
        void Start();

        /// <summary>
        /// Stops monitoring for Windows system  idle time
        /// </summary>
        void Stop();

        /// <summary>
        /// Returns truse when Windows system is idle
        /// </summary>
        /// <returns></returns>
        bool IsIdle();
    }
}
