using System;
namespace Zalvetor.Exodus.Devices.Connectivity
{
    /// <summary>
    /// Contains the parameters of a connectivity message from the OS.
    /// </summary>
    internal class DeviceConnectivityMessage
    {
        public DeviceConnectivityMessage(IntPtr hwnd, IntPtr lparam, IntPtr wparam, int msg)
        {
            HWnd = hwnd;
            LParam = lparam;
            WParam = wparam;
            Msg = msg;
        }

        /// <summary>
        /// The window that received the message.
        /// </summary>
        public IntPtr HWnd { get; private set; }

        /// <summary>
        /// The LPARAM value of the message.
        /// </summary>
        public IntPtr LParam { get; private set; }

        /// <summary>
        /// The message identifier.
        /// </summary>
        public int Msg { get; private set; }

        /// <summary>
        /// The WPARAM value of the message.
        /// </summary>
        public IntPtr WParam { get; private set; }
    }
}
