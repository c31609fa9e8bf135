/*
 * Wraps each native clipboard and global-memory call so that a failure throws Win32Exception
 * instead of returning a value the caller must check. The clipboard calls return nothing, while
 * the allocation and lock wrappers return a handle or pointer that is known to be nonzero.
 * GlobalUnlock is the one exception: it still returns the native bool, because false can also mean
 * success.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace Zalvetor.ManagedCrashHandler
{
    internal static class SafeNativeMethods
    {
        internal static void OpenClipboard(IntPtr hWndNewOwner)
        {
            if (!NativeMethods.OpenClipboard(hWndNewOwner))
            {
                // The parameterless Win32Exception reads the error code saved by the import's
                // SetLastError, so nothing else may call native code between the failure and this
                // throw.
                throw new Win32Exception();
            }
        }
        
        internal static void CloseClipboard()
        {
            if (!NativeMethods.CloseClipboard())
            {
                throw new Win32Exception();
            }
        }
        
        internal static void EmptyClipboard()
        {
            if (!NativeMethods.EmptyClipboard())
            {
                throw new Win32Exception();
            }
        }

        /// <summary>
        /// After this call succeeds, the system owns hMem, and the caller must not free it.
        /// </summary>
        internal static IntPtr SetClipboardData(UInt32 uFormat, IntPtr hMem)
        {
            IntPtr hClipboardData = NativeMethods.SetClipboardData(uFormat, hMem);
            
            if (hClipboardData == IntPtr.Zero)
            {
                throw new Win32Exception();
            }
            
            return hClipboardData;
        }

        /// <summary>
        /// Casts the enum to its underlying uint, so CF_UNICODETEXT is passed as 13.
        /// </summary>
        internal static IntPtr SetClipboardData(NativeMethods.ClipboardFormat format, IntPtr hMem)
        {
            return SetClipboardData((uint)format, hMem);
        }

        internal static IntPtr GlobalAlloc(NativeMethods.GlobalMemoryFlags flags, UIntPtr dwBytes)
        {
            IntPtr hMem = NativeMethods.GlobalAlloc(flags, dwBytes);

            if (hMem == IntPtr.Zero)
            {
                throw new Win32Exception();
            }

            return hMem;
        }

        internal static void GlobalFree(IntPtr hMem)
        {
            var hResult = NativeMethods.GlobalFree(hMem);

            // Any nonzero result means GlobalFree failed, because success returns zero.
            if (hResult != IntPtr.Zero)
            {
                throw new Win32Exception();
            }
        }

        internal static IntPtr GlobalLock(IntPtr hMem)
        {
            IntPtr hDataMem = NativeMethods.GlobalLock(hMem);

            if (hDataMem == IntPtr.Zero)
            {
                throw new Win32Exception();
            }

            return hDataMem;
        }
        /// <summary>
        /// A false result from GlobalUnlock can mean that the lock count reached zero, which is
        /// success, or that the call failed. Only a nonzero error code is treated as failure, so a
        /// caller can receive false without an exception.
        /// </summary>
        internal static bool GlobalUnlock(IntPtr hMem)
        {
            bool result = NativeMethods.GlobalUnlock(hMem);
            // The error code is read at once, before any later call can overwrite it.
            int lastError = Marshal.GetLastWin32Error();

            if (!result)
            {
                if (lastError != 0)
                {
                    throw new Win32Exception(lastError);
                }

            }

            return result;
        }
    }
}
