/*
 * Base class for jobs that report back through events. Start records a caller-supplied state
 * object, and every Done, Error and Progress event later hands that same object to its
 * subscribers. Subclasses override Start, calling the base first so State is set, and raise the
 * events through the protected On methods. Cancel does nothing unless a subclass overrides it.
 */
using System;

namespace Exodus.UMETouch.Settings2.Model
{
    public class AsyncJobBase<TRet> : IAsyncJob<TRet>
    {

        #region Properties

        private object State { get; set; }
        public bool ReportsProgress { get; set; }
        public TRet Result { get; set; }

        #endregion

        #region Events

        public event Action<object> Done;
         
        protected virtual void OnDone()
        {
            var evnt = Done;
            // Copying the delegate to a local first means a handler removed between the null check
            // and the call cannot turn the call into a null invocation; the other two raisers use
            // the same pattern.
            if (evnt != null) evnt(State);
        }

        public event Action<object, Exception> Error;

        protected virtual void OnError(Exception ex)
        {
            var evnt = Error;
            if (evnt != null) evnt(State, ex);
        }

        public event Action<object, int> Progress;

        protected virtual void OnProgress(int value)
        {
            var evnt = Progress;
            if (evnt != null) evnt(State, value);
        }

        #endregion

        #region Public Methods

        public virtual void Start(object state)
        {
            State = state;
        }

        public virtual void Cancel()
        {
        }

        #endregion
    }
}
