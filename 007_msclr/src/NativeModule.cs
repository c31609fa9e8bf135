using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using App.Interop;

/// <summary>
/// The module-level native functions that the C++/CLI code called: handle closing and the
/// std::wstring (NativeLayoutStruct, 32-bit layout: 8-char buffer or pointer, size at 16,
/// capacity at 20) assign and delete that its copy and destroy helpers use.
/// </summary>
internal static unsafe class NativeModule
{
    [DllImport("kernel32.dll", SetLastError = true)]
    [return: MarshalAs(UnmanagedType.Bool)]
    private static extern bool CloseHandle(IntPtr handle);

    internal static void CloseHandle(void* handle)
    {
        if (!CloseHandle((IntPtr)handle))
        {
            throw new Win32Exception();
        }
    }

    internal static void delete(int pointer)
    {
        Marshal.FreeHGlobal(new IntPtr(pointer));
    }

    internal static void AssignString(NativeLayoutStruct* target, NativeLayoutStruct* source, uint offset, uint count)
    {
        byte* src = (byte*)source;
        uint size = *(uint*)(src + 16);
        if (offset > size)
        {
            throw new ArgumentOutOfRangeException("offset");
        }
        uint length = Math.Min(count, size - offset);
        char* from = (8u <= *(uint*)(src + 20) ? (char*)*(int*)src : (char*)src) + offset;

        byte* dst = (byte*)target;
        char* to = (char*)dst;
        uint capacity = 7;
        if (length > 7)
        {
            capacity = length;
            to = (char*)Marshal.AllocHGlobal((int)(length + 1) * 2).ToPointer();
            *(int*)dst = (int)to;
        }
        for (uint i = 0; i < length; i++)
        {
            to[i] = from[i];
        }
        to[length] = '\0';
        *(uint*)(dst + 16) = length;
        *(uint*)(dst + 20) = capacity;
    }
}
