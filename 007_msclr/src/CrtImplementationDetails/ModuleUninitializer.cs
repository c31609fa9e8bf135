/*
 * Keeps a process-wide stack of cleanup callbacks and runs them when the application domain
 * unloads or the process exits. A static constructor creates the lock and the single instance,
 * whose constructor subscribes one handler to both events. AddHandler pushes callbacks under the
 * shared lock, and SingletonDomainUnload enumerates the stack under that same lock, so callbacks
 * run newest first.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Security;
using System.Threading;

namespace CrtImplementationDetails;

internal class ModuleUninitializer : Stack
{
    [SecuritySafeCritical]
    internal void AddHandler(EventHandler handler)
    {
        bool lockTaken = false;

        RuntimeHelpers.PrepareConstrainedRegions();
        try
        {
            RuntimeHelpers.PrepareConstrainedRegions();
            Monitor.Enter(@lock, ref lockTaken);

            // Prepares the handler for a constrained execution region, so its code is compiled
            // before it is invoked at unload time.
            RuntimeHelpers.PrepareDelegate(handler);

            base.Push(handler);
        }
        finally
        {
            if (lockTaken)
            {
                Monitor.Exit(@lock);
            }
        }
    }

    [SecurityCritical]
    static ModuleUninitializer()
    {
        // The lock is assigned before the instance is created, so it exists before any AddHandler
        // call can reach the singleton.
        @lock = new object();
        _ModuleUninitializer = new ModuleUninitializer();
    }

    private static object @lock;
    internal static ModuleUninitializer _ModuleUninitializer;

    [SecuritySafeCritical]
    private ModuleUninitializer()
    {
        var handler = new EventHandler(this.SingletonDomainUnload);
        AppDomain.CurrentDomain.DomainUnload += handler;
        AppDomain.CurrentDomain.ProcessExit += handler;
    }

    [SecurityCritical]
    [PrePrepareMethod]
    private void SingletonDomainUnload(Object source, EventArgs arguments)
    {
        bool lockTaken = false;

        RuntimeHelpers.PrepareConstrainedRegions();
        try
        {
            RuntimeHelpers.PrepareConstrainedRegions();
            Monitor.Enter(@lock, ref lockTaken);

            // Stack enumeration starts at the top, so a handler added later runs before earlier
            // ones; handlers stay on the stack after running.
            foreach (EventHandler handler in this)
            {
                handler(source, arguments);
            }
        }
        finally
        {
            if (lockTaken)
            {
                Monitor.Exit(@lock);
            }
        }
    }
}
