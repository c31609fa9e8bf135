/*
 * Declares the Win32 clipboard and global-memory entry points that SafeNativeMethods wraps, along
 * with their clipboard format and allocation flag values. Each import sets SetLastError, so a
 * failing call's error code is kept for Marshal.GetLastWin32Error and for the parameterless
 * Win32Exception constructor.
 */
using System;
using System.Runtime.InteropServices;

namespace Zalvetor.ManagedCrashHandler
{
    internal static class NativeMethods
    {
        [DllImport("user32.dll", SetLastError = true)]
        internal static extern bool OpenClipboard(IntPtr hWndNewOwner);
        
        [DllImport("user32.dll", SetLastError = true)]
        internal static extern bool CloseClipboard();
        
        [DllImport("user32.dll", SetLastError = true)]
        internal static extern bool EmptyClipboard();

        /// <summary>
        /// These values are passed as the uint format argument of SetClipboardData; CF_UNICODETEXT
        /// data must be a null-terminated UTF-16 string in global memory.
        /// </summary>
        internal enum ClipboardFormat : uint
        {
            CF_TEXT = 1,
            CF_BITMAP = 2,
            CF_SYLK = 4,
            CF_DIF = 5,
            CF_TIFF = 6,
            CF_OEMTEXT = 7,
            CF_DIB = 8,
            CF_PALETTE = 9,
            CF_PENDATA = 10,
            CF_RIFF = 11,
            CF_WAVE = 12,
            CF_UNICODETEXT = 13,
        }

        [DllImport("user32.dll", SetLastError = true)]
        internal static extern IntPtr SetClipboardData(UInt32 uFormat, IntPtr hMem);

        /// <summary>
        /// Flags lets values combine with |, as GHND does with GMEM_MOVEABLE and GMEM_ZEROINIT;
        /// some names share a value, such as GMEM_DDESHARE and GMEM_SHARE at 0x2000.
        /// </summary>
        [Flags()]
        internal enum GlobalMemoryFlags : uint
        {
            GMEM_FIXED = 0x0000,
            GMEM_MOVEABLE = 0x0002,
            GMEM_ZEROINIT = 0x0040,
            GMEM_MODIFY = 0x0080,
            GMEM_VALID_FLAGS = 0x7F72,
            GMEM_INVALID_HANDLE = 0x8000,
            GHND = GMEM_MOVEABLE | GMEM_ZEROINIT,
            GPTR = GMEM_FIXED | GMEM_ZEROINIT,
            GMEM_DDESHARE = 0x2000,
            GMEM_DISCARDABLE = 0x0100,
            GMEM_LOWER = 0x1000,
            GMEM_NOCOMPACT = 0x0010,
            GMEM_NODISCARD = 0x0020,
            GMEM_NOT_BANKED = 0x1000,
            GMEM_NOTIFY = 0x4000,
            GMEM_SHARE = 0x2000,
        }

        /// <summary>
        /// UIntPtr makes the size argument match native SIZE_T in both 32-bit and 64-bit processes.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        internal static extern IntPtr GlobalAlloc(GlobalMemoryFlags flags, UIntPtr dwBytes);

        /// <summary>
        /// GlobalFree returns IntPtr.Zero on success and the passed handle on failure, which is the
        /// reverse of the allocation calls.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        internal static extern IntPtr GlobalFree(IntPtr hMem);

        [DllImport("kernel32.dll", SetLastError = true)]
        internal static extern IntPtr GlobalLock(IntPtr hMem);

        [DllImport("kernel32.dll", SetLastError = true)]
        internal static extern bool GlobalUnlock(IntPtr hMem);
    }
}
