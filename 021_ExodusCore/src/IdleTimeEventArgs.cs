using System;

namespace Exodus.Core
{
    /// <summary>
    /// Raised by an idle time detector when the unit has been idle long enough for a change of state.
    /// </summary>
    public class IdleTimeEventArgs : EventArgs
    {
        public IdleTimeEventArgs(TimeSpan idleTime)
        {
            IdleTime = idleTime;
        }

        public TimeSpan IdleTime { get; private set; }
    }
}
