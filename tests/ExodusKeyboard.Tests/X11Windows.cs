using System;
using System.Runtime.InteropServices;

namespace ExodusKeyboard.Tests
{
    /// <summary>
    /// Tells whether a top-level window of the X display (Xvfb in the tests) with a given title is shown.
    /// </summary>
    internal static class X11Windows
    {
        private const int IsViewable = 2;

        [StructLayout(LayoutKind.Sequential)]
        private struct XWindowAttributes
        {
            public int x, y, width, height, border_width, depth;
            public IntPtr visual, root;
            public int c_class, bit_gravity, win_gravity, backing_store;
            public IntPtr backing_planes, backing_pixel;
            public int save_under;
            public IntPtr colormap;
            public int map_installed, map_state;
            public IntPtr all_event_masks, your_event_mask, do_not_propagate_mask;
            public int override_redirect;
            public IntPtr screen;
        }

        [DllImport("libX11.so.6")] private static extern IntPtr XOpenDisplay(IntPtr name);
        [DllImport("libX11.so.6")] private static extern int XCloseDisplay(IntPtr display);
        [DllImport("libX11.so.6")] private static extern IntPtr XDefaultRootWindow(IntPtr display);
        [DllImport("libX11.so.6")] private static extern int XQueryTree(IntPtr display, IntPtr window, out IntPtr root, out IntPtr parent, out IntPtr children, out int count);
        [DllImport("libX11.so.6")] private static extern int XFetchName(IntPtr display, IntPtr window, out IntPtr name);
        [DllImport("libX11.so.6")] private static extern int XGetWindowAttributes(IntPtr display, IntPtr window, out XWindowAttributes attributes);
        [DllImport("libX11.so.6")] private static extern int XFree(IntPtr data);

        public static bool IsMapped(string title)
        {
            IntPtr display = XOpenDisplay(IntPtr.Zero);
            if (display == IntPtr.Zero)
                throw new InvalidOperationException("No X display (run under xvfb-run).");
            try
            {
                IntPtr root, parent, children;
                int count;
                XQueryTree(display, XDefaultRootWindow(display), out root, out parent, out children, out count);
                try
                {
                    for (int i = 0; i < count; i++)
                    {
                        IntPtr window = Marshal.ReadIntPtr(children, i * IntPtr.Size);
                        IntPtr name;
                        if (XFetchName(display, window, out name) == 0 || name == IntPtr.Zero)
                            continue;
                        string windowTitle = Marshal.PtrToStringAnsi(name);
                        XFree(name);
                        XWindowAttributes attributes;
                        if (windowTitle == title && XGetWindowAttributes(display, window, out attributes) != 0 && attributes.map_state == IsViewable)
                            return true;
                    }
                    return false;
                }
                finally
                {
                    if (children != IntPtr.Zero)
                        XFree(children);
                }
            }
            finally
            {
                XCloseDisplay(display);
            }
        }
    }
}
