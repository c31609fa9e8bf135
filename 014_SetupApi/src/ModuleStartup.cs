/*
 * The other half of the decompiled module (ModuleGlobals): the C++ runtime's start-up and shut-down
 * state for this module and its exit lists. A C# build has no native initializer tables, so
 * only the managed exit lists are kept.
 */
using System;
using System.Runtime.InteropServices;

internal partial class ModuleGlobals
{
    /// <summary>Per-process and native initialization done.</summary>
    internal static bool InitializedPerProcess;
    internal static bool cb;
    internal static bool InitializedNative;

    /// <summary>Number of application domains that initialized the module.</summary>
    internal static int AllDomainsCount;

    /// <summary>The C runtime was started by this module.</summary>
    internal static bool InitializedNativeFromCCTOR;

    /// <summary>The process-wide exit list: capacity, begin and end (encoded pointers).</summary>
    internal static uint __exit_list_size;
    internal static unsafe delegate*<void>* __onexitbegin_m;
    internal static unsafe delegate*<void>* __onexitend_m;

    internal static uint __native_dllmain_reason = uint.MaxValue;
    internal static uint __native_vcclrit_reason = uint.MaxValue;
    internal static int __native_startup_state;

    /// <summary>Whether the module has per-process initializers.</summary>
    internal static bool HasPerProcess()
    {
        return false;
    }

    /// <summary>Whether the module has native initializers.</summary>
    internal static bool HasNative()
    {
        return false;
    }

    internal static void InitializeDefaultDomain()
    {
        _initatexit_m();
    }

    internal static unsafe void _Initialize(CrtImplementationDetails.LanguageSupport* t)
    {
        InitializeDefaultAppDomain(t);
        InitializeUninitializer(t);
    }

    internal static unsafe void UninitializeDefaultDomain()
    {
        _UninitializeDefaultDomain(null);
    }

    internal static ValueType GetAtExitLock()
    {
        return AtExitLockHandle();
    }

    internal static unsafe void SetAtExitLock(object value)
    {
        atExitLock = GCHandle.ToIntPtr(GCHandle.Alloc(value)).ToPointer();
    }

    internal static unsafe void DestructAtExitLock()
    {
        if (atExitLock != null)
        {
            GCHandle.FromIntPtr(new IntPtr(atExitLock)).Free();
            atExitLock = null;
        }
    }

    internal static unsafe void _app_exit_callback()
    {
        RunExitList(ref __onexitbegin_app_domain, ref __onexitend_app_domain);
    }

    internal static unsafe void _exit_callback()
    {
        RunExitList(ref __onexitbegin_m, ref __onexitend_m);
    }

    /// <summary>Calls the registered exit functions, last first, and frees the list.</summary>
    private static unsafe void RunExitList(ref delegate*<void>* begin, ref delegate*<void>* end)
    {
        if (begin == null)
        {
            return;
        }
        var first = (delegate*<void>*)DecodePointer(begin);
        var last = (delegate*<void>*)DecodePointer(end);
        while (--last >= first)
        {
            if (*last != null)
            {
                ((delegate*<void>)DecodePointer(*last))();
            }
        }
        Marshal.FreeHGlobal(new IntPtr(first));
        begin = end = null;
    }

    internal static unsafe ConfigurationManager.ResDumper.Resource* _Uninit_move(ConfigurationManager.ResDumper.Resource* _First, ConfigurationManager.ResDumper.Resource* _Last, ConfigurationManager.ResDumper.Resource* _Dest, std.resource_allocator* _Al, int unused, std._Nonscalar_ptr_iterator_tag tag)
    {
        for (; _First != _Last; _First++, _Dest++)
        {
            *_Dest = *_First;
        }
        return _Dest;
    }
}
