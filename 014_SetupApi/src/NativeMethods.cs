/*
 * The module functions that the SetupApi and ConfigurationManager classes call: the decompiled
 * module's P/Invoke declarations and helpers (ModuleGlobals), with memory for native records taken
 * from the process heap, and the resource-list lookup.
 */
using System.Runtime.InteropServices;
using ConfigurationManager;

internal class NativeMethods : ModuleGlobals
{
    internal static new unsafe void free(void* p)
    {
        Marshal.FreeHGlobal((System.IntPtr)p);
    }

    internal static unsafe _SP_DEVINFO_DATA* NewDevInfoData()
    {
        var data = (_SP_DEVINFO_DATA*)Marshal.AllocHGlobal(sizeof(_SP_DEVINFO_DATA));
        *data = new _SP_DEVINFO_DATA { cbSize = (uint)sizeof(_SP_DEVINFO_DATA) };
        return data;
    }

    /// <summary>Whether a resource of the given type covers the value.</summary>
    internal static unsafe bool ContainsResource(ResDumper* resources, ulong value, ResDumper.Resource.Type type)
    {
        if (resources == null)
        {
            return false;
        }
        for (ResDumper.Resource* r = resources->_resources._Myfirst; r < resources->_resources._Mylast; r++)
        {
            if (r->type == type && r->start <= value && value <= r->end)
            {
                return true;
            }
        }
        return false;
    }
}
