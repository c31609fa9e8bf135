/*
 * Declarations of the device functions (AMDevice*) of the native mobile-device library: device
 * notifications, connection, pairing, sessions, services and the values read over lockdown.
 */
using System;
using System.Runtime.InteropServices;

namespace MobileDevice.Apple
{
    internal static class AMDevice
    {
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal struct NotificationInfo
        {
            internal IntPtr Device;
            internal int Message;
        }

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void NotificationCallback(ref NotificationInfo info, IntPtr user);

        // Message values of NotificationInfo.
        internal const int ADNCI_MSG_CONNECTED = 1;
        internal const int ADNCI_MSG_DISCONNECTED = 2;

        const string Lib = FileConnection.MobileDeviceLib;

        [DllImport(Lib, EntryPoint = "AMDeviceNotificationSubscribe", CallingConvention = CallingConvention.Cdecl)]
        internal static extern _MD_ERR NotificationSubscribe(NotificationCallback callback, uint unused1, uint unused2, IntPtr user, out IntPtr notification);

        [DllImport(Lib, EntryPoint = "AMDeviceNotificationUnsubscribe", CallingConvention = CallingConvention.Cdecl)]
        internal static extern _MD_ERR NotificationUnsubscribe(IntPtr notification);

        [DllImport(Lib, EntryPoint = "AMDeviceCopyDeviceIdentifier", CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr CopyDeviceIdentifier(IntPtr device);

        [DllImport(Lib, EntryPoint = "AMDeviceConnect", CallingConvention = CallingConvention.Cdecl)]
        internal static extern _MD_ERR Connect(IntPtr device);

        [DllImport(Lib, EntryPoint = "AMDeviceDisconnect", CallingConvention = CallingConvention.Cdecl)]
        internal static extern _MD_ERR Disconnect(IntPtr device);

        [DllImport(Lib, EntryPoint = "AMDeviceIsPaired", CallingConvention = CallingConvention.Cdecl)]
        internal static extern int IsPaired(IntPtr device);

        [DllImport(Lib, EntryPoint = "AMDevicePair", CallingConvention = CallingConvention.Cdecl)]
        internal static extern _MD_ERR Pair(IntPtr device);

        [DllImport(Lib, EntryPoint = "AMDeviceValidatePairing", CallingConvention = CallingConvention.Cdecl)]
        internal static extern _MD_ERR ValidatePairing(IntPtr device);

        [DllImport(Lib, EntryPoint = "AMDeviceStartSession", CallingConvention = CallingConvention.Cdecl)]
        internal static extern _MD_ERR StartSession(IntPtr device);

        [DllImport(Lib, EntryPoint = "AMDeviceStopSession", CallingConvention = CallingConvention.Cdecl)]
        internal static extern _MD_ERR StopSession(IntPtr device);

        [DllImport(Lib, EntryPoint = "AMDeviceSecureStartService", CallingConvention = CallingConvention.Cdecl)]
        internal static extern _MD_ERR SecureStartService(IntPtr device, IntPtr serviceName, IntPtr options, out IntPtr serviceConnection);

        [DllImport(Lib, EntryPoint = "AMDServiceConnectionGetSocket", CallingConvention = CallingConvention.Cdecl)]
        internal static extern int ServiceConnectionGetSocket(IntPtr serviceConnection);

        [DllImport(Lib, EntryPoint = "AMDServiceConnectionSend", CallingConvention = CallingConvention.Cdecl)]
        internal static extern int ServiceConnectionSend(IntPtr serviceConnection, byte[] buffer, int length);

        [DllImport(Lib, EntryPoint = "AMDServiceConnectionReceive", CallingConvention = CallingConvention.Cdecl)]
        internal static extern int ServiceConnectionReceive(IntPtr serviceConnection, byte[] buffer, int length);

        [DllImport(Lib, EntryPoint = "AMDServiceConnectionInvalidate", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void ServiceConnectionInvalidate(IntPtr serviceConnection);

        [DllImport(Lib, EntryPoint = "AMDeviceCopyValue", CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr CopyValue(IntPtr device, IntPtr domain, IntPtr key);

        [DllImport("CoreFoundation.dll", EntryPoint = "CFRunLoopRun", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void RunLoopRun();
    }
}
