/*
 * The other half of the decompiled module (Module1): the C++ runtime's start-up and shut-down
 * state for this module and its exit lists. A C# build has no native initializer tables, so
 * only the managed exit lists are kept.
 */
using System;
using System.Runtime.InteropServices;

internal partial class Module1
{
    /// <summary>Per-process and native initialization done.</summary>
    internal static bool ca;
    internal static bool cb;
    internal static bool cc;

    /// <summary>Number of application domains that initialized the module.</summary>
    internal static int cd;

    /// <summary>The C runtime was started by this module.</summary>
    internal static bool cg;

    /// <summary>The process-wide exit list: capacity, begin and end (encoded pointers).</summary>
    internal static uint ck;
    internal static unsafe delegate*<void>* cl;
    internal static unsafe delegate*<void>* cm;

    internal static uint __native_dllmain_reason = uint.MaxValue;
    internal static uint __native_vcclrit_reason = uint.MaxValue;
    internal static int __native_startup_state;

    /// <summary>Whether the module has per-process initializers.</summary>
    internal static bool el()
    {
        return false;
    }

    /// <summary>Whether the module has native initializers.</summary>
    internal static bool em()
    {
        return false;
    }

    internal static void ep()
    {
        _initatexit_m();
    }

    internal static unsafe void fd(CrtImplementationDetails.LanguageSupport* t)
    {
        ey(t);
        fc(t);
    }

    internal static unsafe void fg()
    {
        ff(null);
    }

    internal static ValueType fu()
    {
        return fr();
    }

    internal static unsafe void ft(object value)
    {
        cn = GCHandle.ToIntPtr(GCHandle.Alloc(value)).ToPointer();
    }

    internal static unsafe void fv()
    {
        if (cn != null)
        {
            GCHandle.FromIntPtr(new IntPtr(cn)).Free();
            cn = null;
        }
    }

    internal static unsafe void _app_exit_callback()
    {
        RunExitList(ref __onexitbegin_app_domain, ref __onexitend_app_domain);
    }

    internal static unsafe void _exit_callback()
    {
        RunExitList(ref cl, ref cm);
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

    internal static unsafe ConfigurationManager.ResDumper.Resource* dx(ConfigurationManager.ResDumper.Resource* _First, ConfigurationManager.ResDumper.Resource* _Last, ConfigurationManager.ResDumper.Resource* _Dest, std.resource_allocator* _Al, int unused, std._Nonscalar_ptr_iterator_tag tag)
    {
        for (; _First != _Last; _First++, _Dest++)
        {
            *_Dest = *_First;
        }
        return _Dest;
    }
}
