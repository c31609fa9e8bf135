/*
 * Subscribes to the native library's device notifications and keeps the list of connected devices.
 * Where the device support library is not installed, listening reports no device.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using MobileDevice.Apple;

namespace MobileDevice
{
    public class DeviceListener
    {
        public enum DeviceNotificationType
        {
            Connected,
            Disconnected,
        }

        public delegate void DeviceNotificationHandler(Device device, DeviceNotificationType type);

        public event DeviceNotificationHandler DeviceNotification;

        readonly Dictionary<IntPtr, Device> devices = new Dictionary<IntPtr, Device>();
        AMDevice.NotificationCallback callback;
        IntPtr notification;
        Thread loop;

        public void Start()
        {
            if (notification != IntPtr.Zero)
            {
                return;
            }
            callback = OnNotification;
            try
            {
                var error = AMDevice.NotificationSubscribe(callback, 0, 0, IntPtr.Zero, out notification);
                if (error != _MD_ERR.MD_ERROR_SUCCESS)
                {
                    throw new MobileDeviceException("Can't subscribe to device notifications", error);
                }
                // The native library delivers notifications from the run loop of the thread that runs it.
                loop = new Thread(AMDevice.RunLoopRun) { IsBackground = true };
                loop.Start();
            }
            catch (DllNotFoundException)
            {
                notification = IntPtr.Zero;
            }
        }

        public void Stop()
        {
            if (notification != IntPtr.Zero)
            {
                AMDevice.NotificationUnsubscribe(notification);
                notification = IntPtr.Zero;
            }
        }

        public Device[] ConnectedDevices
        {
            get
            {
                lock (devices)
                {
                    return new List<Device>(devices.Values).ToArray();
                }
            }
        }

        void OnNotification(ref AMDevice.NotificationInfo info, IntPtr user)
        {
            Device device;
            DeviceNotificationType type;
            lock (devices)
            {
                if (info.Message == AMDevice.ADNCI_MSG_CONNECTED)
                {
                    device = new Device(info.Device);
                    devices[info.Device] = device;
                    type = DeviceNotificationType.Connected;
                }
                else if (info.Message == AMDevice.ADNCI_MSG_DISCONNECTED && devices.TryGetValue(info.Device, out device))
                {
                    devices.Remove(info.Device);
                    type = DeviceNotificationType.Disconnected;
                }
                else
                {
                    return;
                }
            }
            var handler = DeviceNotification;
            if (handler != null)
            {
                handler(device, type);
            }
        }
    }
}
