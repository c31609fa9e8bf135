/*
 * Window messages by name, shared between processes: RegisterWindowMessage gives every process
 * the same number for the same name. Where user32 is missing (Mono on Linux) the number comes from
 * a table of this process, in the range Windows uses for registered messages.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Zalvetor.Exodus.UI.Controls
{
    public static class WindowsMessagesRegistrar
    {
        private static readonly Dictionary<string, uint> _localMessages = new Dictionary<string, uint>();

        [DllImport("user32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern uint RegisterWindowMessage(string lpString);

        [DllImport("user32.dll", EntryPoint = "PostMessage", SetLastError = true)]
        private static extern bool PostMessageNative(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);

        public static uint GetMessage(string name)
        {
            try
            {
                return RegisterWindowMessage(name);
            }
            catch (Exception e) when (e is DllNotFoundException || e is EntryPointNotFoundException)
            {
                lock (_localMessages)
                {
                    uint message;
                    if (!_localMessages.TryGetValue(name, out message))
                    {
                        message = (uint)(0xC000 + _localMessages.Count);
                        _localMessages.Add(name, message);
                    }
                    return message;
                }
            }
        }

        public static bool PostMessage(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam)
        {
            try
            {
                return PostMessageNative(hWnd, msg, wParam, lParam);
            }
            catch (Exception e) when (e is DllNotFoundException || e is EntryPointNotFoundException)
            {
                return false;
            }
        }
    }
}
