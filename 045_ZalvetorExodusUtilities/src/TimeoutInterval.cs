using System.Diagnostics;

namespace Zalvetor.Exodus.Utilities
{
    /// <summary>
    /// A timeout of the given number of milliseconds, counted from construction or from the last
    /// StartNow; Elapsed tells whether it has run out.
    /// </summary>
    public class TimeoutInterval
    {
        private readonly int _timeoutMilliseconds;
        private readonly Stopwatch _stopwatch = new Stopwatch();

        public TimeoutInterval(int timeoutMilliseconds)
        {
            _timeoutMilliseconds = timeoutMilliseconds;
            StartNow();
        }

        /// <summary>Starts counting the timeout again from now.</summary>
        public void StartNow()
        {
            _stopwatch.Restart();
        }

        public bool Elapsed
        {
            get { return _stopwatch.ElapsedMilliseconds >= _timeoutMilliseconds; }
        }
    }
}
