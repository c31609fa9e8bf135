using System.Threading;

namespace Nokia.Chi.Connectivity.JsonMessaging
{
    /// <summary>
    /// Named mutex of one connection: one JSON transaction at a time on it.
    /// </summary>
    internal class JsonMessagingMutex
    {
        private readonly Mutex mutex;

        public JsonMessagingMutex(string connectionId)
        {
            this.mutex = new Mutex(false, "Nokia.Chi.JsonMessaging." + connectionId.Replace('\\', '_'));
        }

        public bool WaitOne(int millisecondsTimeout)
        {
            try
            {
                return this.mutex.WaitOne(millisecondsTimeout);
            }
            catch (AbandonedMutexException)
            {
                return true;
            }
        }

        public void ReleaseMutex()
        {
            this.mutex.ReleaseMutex();
        }

        public void DisposeMutex()
        {
            this.mutex.Close();
        }
    }
}
