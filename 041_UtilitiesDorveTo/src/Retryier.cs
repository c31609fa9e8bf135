/*
 * Runs an action until it succeeds or the attempt count is used up, logging each failure and
 * sleeping between attempts. If no attempt succeeds, it rethrows the last exception.
 */
using System;
using System.Reflection;
using log4net;
using System.Threading;

namespace Utilities.DorveTo
{
    public static class Retryier
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        public static void Do(string description, Action action, int retry = 3, int timeout = 30000)
        {
            Exception exception = null;
            // The retryCount==0 clause guarantees one attempt even when retry is zero or negative.
            // With the defaults, up to three attempts run, with 30000 ms sleeps after the first
            // two failures only.
            for (int retryCount=0; retryCount==0 || retryCount < retry && exception!=null; retryCount++)
            {
                try
                {
                    Log.DebugFormat("Retrying #{0} action '{1}'", retryCount+1, description);
                    exception = null;
                    action();
                }
                catch (Exception ex)
                {
                    Log.Error(ex);
                    exception = ex;
                    // wait to retry
                    if (retryCount < retry-1)
                    {
                        Log.DebugFormat("Waiting {0} ms before retrying", timeout);
                        Thread.Sleep(timeout);
                    }
                }
                
            }
            if (exception != null)
            {
                throw exception;
            }
        }
    }
}
