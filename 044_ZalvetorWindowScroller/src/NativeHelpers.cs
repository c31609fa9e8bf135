/*
 * Thin wrappers over Win32 window and monitor calls that turn a failed call into an exception.
 * Each method calls through NativeMethods, checks the boolean result and throws Win32Exception on
 * false, so callers get either a filled value or an error. FindWindow is the exception to this
 * pattern and returns its result unchecked.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace Zalvetor.WindowScroller {
    static class NativeHelpers {
        internal static NativeMethods.RECT
            GetWindowRect(IntPtr hWnd) {
            NativeMethods.RECT rect;
            if (!NativeMethods.GetWindowRect(hWnd, out rect))
                throw new Win32Exception();
            return rect;
        }

        internal static NativeMethods.WindowInfo GetWindowInfo(IntPtr hWnd) {
            // Make WindowInfo object and initialize the size memeber with its actual size
            var windowInfo = new NativeMethods.WindowInfo {
                cbSize = Marshal.SizeOf(typeof(NativeMethods.WindowInfo))
            };
            // The size must be set before the call because GetWindowInfo reads cbSize to learn
            // which structure layout it is filling.
            if (!NativeMethods.GetWindowInfo(hWnd, ref windowInfo))
                throw new Win32Exception();
            return windowInfo;
        }
        internal static NativeMethods.RECT GetClientRect(IntPtr hWnd) {
            NativeMethods.RECT rect;
            if (!NativeMethods.GetClientRect(hWnd, out rect))
                throw new Win32Exception();
            return rect;
        }

        internal static void SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int x, int y, int cx, int cy, NativeMethods.SetWindowPosFlags flags) {
            if (!NativeMethods.SetWindowPos(hWnd, hWndInsertAfter, x, y, cx, cy, flags))
                throw new Win32Exception();
        }

        internal static NativeMethods.MonitorInfo GetMonitorInfo(IntPtr hMonitor) {
            var monitorInfo = new NativeMethods.MonitorInfo() {
                cbSize = Marshal.SizeOf(typeof(NativeMethods.MonitorInfo))
            };
            // As with GetWindowInfo, cbSize is set first because GetMonitorInfo reads it to tell
            // which structure size it was given.
            if (!NativeMethods.GetMonitorInfo(hMonitor, ref monitorInfo))
                throw new Win32Exception();

            return monitorInfo;
        }

        internal static void MoveWindow(IntPtr windowHandle, int x, int y) {
            // SWP_NOSIZE makes the zero width and height ignored, and SWP_NOZORDER makes the
            // IntPtr.Zero insert-after handle ignored, so only the position changes.
            if (!NativeMethods.SetWindowPos(windowHandle, IntPtr.Zero,
                x, y, 0, 0, NativeMethods.SetWindowPosFlags.SWP_NOSIZE | NativeMethods.SetWindowPosFlags.SWP_NOZORDER))
                throw new Win32Exception();
        }

        public static IntPtr FindWindow(string className) {
            // There is no failure check here, so a window that is not found comes back as
            // IntPtr.Zero rather than as an exception.
            return NativeMethods.FindWindow(className, IntPtr.Zero);
        }
    }
}
