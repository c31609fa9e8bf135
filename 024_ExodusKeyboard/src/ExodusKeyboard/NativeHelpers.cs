/*
 * Thin wrappers over the NativeMethods window and monitor calls. Each turns a false return into a
 * Win32Exception built from the thread's last Win32 error, so callers get either a value or an
 * exception, never a status flag.
 */
using System;
using System.Runtime.InteropServices;
using System.Security.Permissions;

namespace ExodusKeyboard {
    internal static class NativeHelpers {
        internal static NativeMethods.RECT GetWindowRect(IntPtr hWnd) {
            NativeMethods.RECT result;
            if (!NativeMethods.GetWindowRect(hWnd, out result)) {
                throw new System.ComponentModel.Win32Exception();
            }

            return result;
        }

        internal static NativeMethods.WindowInfo GetWindowInfo(IntPtr hWnd) {
            NativeMethods.WindowInfo result = new NativeMethods.WindowInfo();

            // The API requires cbSize to hold the marshalled structure size before the call.
            result.cbSize = Marshal.SizeOf(typeof(NativeMethods.WindowInfo));
            if (!NativeMethods.GetWindowInfo(hWnd, ref result)) {
                throw new System.ComponentModel.Win32Exception();
            }

            return result;
        }

        internal static NativeMethods.RECT GetClientRect(IntPtr hWnd) {
            NativeMethods.RECT result;
            if (!NativeMethods.GetClientRect(hWnd, out result)) {
                throw new System.ComponentModel.Win32Exception();
            }

            return result;
        }

        internal static void SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int x, int y, int cx, int cy, NativeMethods.SetWindowPosFlags flags) {
            if (!NativeMethods.SetWindowPos(hWnd, hWndInsertAfter, x, y, cx, cy, flags)) {
                throw new System.ComponentModel.Win32Exception();
            }
        }

        internal static NativeMethods.MonitorInfo GetMonitorInfo(IntPtr hMonitor) {
            NativeMethods.MonitorInfo result = new NativeMethods.MonitorInfo();

            // Same cbSize precondition as GetWindowInfo above.
            result.cbSize = Marshal.SizeOf(typeof(NativeMethods.MonitorInfo));
            if (!NativeMethods.GetMonitorInfo(hMonitor, ref result)) {
                throw new System.ComponentModel.Win32Exception();
            }

            return result;
        }

        internal static void MoveWindow(IntPtr windowHandle, int x, int y) {
            // SWP_NOSIZE makes the zero width and height ignored, and SWP_NOZORDER makes the
            // IntPtr.Zero insert-after handle ignored, so only the position changes.
            if (!NativeMethods.SetWindowPos(windowHandle, IntPtr.Zero, x, y, 0, 0, NativeMethods.SetWindowPosFlags.SWP_NOSIZE | NativeMethods.SetWindowPosFlags.SWP_NOZORDER)) {
                throw new System.ComponentModel.Win32Exception();
            }
        }

        /// <summary>
        /// Matches by class name only, because a zero window-name pointer accepts any title. Unlike
        /// the other helpers it never throws; a missing window simply yields whatever
        /// NativeMethods.FindWindow returns.
        /// </summary>
        public static IntPtr FindWindow(string className) {
            return NativeMethods.FindWindow(className, IntPtr.Zero);
        }
    }
}
