/*
 * A job that runs in the background and reports back through events, each of which hands back
 * the state object given to Start (see AsyncJobBase). A job with ReportsProgress raises Progress
 * with a percentage.
 */
using System;

namespace Exodus.UMETouch.Settings2.Model
{
    public interface IAsyncJob<TRet>
    {
        event Action<object> Done;

        event Action<object, Exception> Error;

        event Action<object, int> Progress;

        bool ReportsProgress { get; }

        void Start(object state);
    }
}
