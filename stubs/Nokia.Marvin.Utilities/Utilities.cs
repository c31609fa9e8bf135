// Stand-in for the phone maker's Nokia.Marvin.Utilities assembly (tracing, life-cycle interfaces, call marshalling):
// only the members that the Nokia.* parts call.
using System;
using System.Diagnostics;

namespace Nokia.Marvin.Utilities
{
    /// <summary>An object that must be initialized before use.</summary>
    public interface IInitializable
    {
        void Initialize();
    }

    /// <summary>An object whose resources are released by its user.</summary>
    public interface IReleasable
    {
        void Release();
    }

    /// <summary>Thrown when a shared resource is handled by two callers at once.</summary>
    public class SimultaneousResourceHandlingException : Exception
    {
        public SimultaneousResourceHandlingException(string message) : base(message)
        {
        }
    }

    /// <summary>A named trace source with formatted information, warning and error events.</summary>
    public class MarvinTraceSource : TraceSource
    {
        public MarvinTraceSource(string name) : base(name, SourceLevels.All)
        {
            if (TraceManager.Instance.Listener != null)
            {
                this.Listeners.Add(TraceManager.Instance.Listener);
            }
        }

        public void TraceWarning(string format, params object[] args)
        {
            this.TraceEvent(TraceEventType.Warning, 0, format, args);
        }

        public void TraceError(string format, params object[] args)
        {
            this.TraceEvent(TraceEventType.Error, 0, format, args);
        }
    }

    /// <summary>Process-wide trace switch and the listener that the trace sources share.</summary>
    public class TraceManager
    {
        public static readonly TraceManager Instance = new TraceManager();

        public static bool TracingEnabled { get; set; }

        public TraceListener Listener { get; set; }
    }

    /// <summary>
    /// Base class that runs calls on the thread that created the object. This stand-in keeps no
    /// thread of its own, so every call runs on the caller's thread.
    /// </summary>
    public class SynchronizeInvoke
    {
        public bool InvokeRequired
        {
            get { return false; }
        }

        public object Invoke(Delegate method)
        {
            return method.DynamicInvoke();
        }

        public object Invoke(Delegate method, object[] args)
        {
            return method.DynamicInvoke(args);
        }
    }
}
