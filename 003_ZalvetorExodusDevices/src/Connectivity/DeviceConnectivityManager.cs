/*
 * Subscribes to a listener's device-change messages and decodes the broadcast structures their
 * LParam points to. It republishes arrivals and removals of volumes and of device interfaces (USB
 * hub, USB device, volume) as typed events on the event aggregator, each from a background task.
 * Initialize hooks the listener to a window handle. RegisterDeviceNotifications then asks Windows,
 * per interface class GUID, to send interface messages to that window, and keeps one notification
 * handle per GUID in a dictionary guarded by _sync. Unregistering or disposing takes handles out
 * of the dictionary under the lock and releases them outside it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using Zalvetor.Exodus.Devices.Connectivity.Events;
using Zalvetor.Exodus.Devices.WinAPI;
using Zalvetor.Exodus.Infrastructure.Events;
using Zalvetor.Exodus.Infrastructure.Log;
using log4net;

namespace Zalvetor.Exodus.Devices.Connectivity
{
    internal class DeviceConnectivityManager : IDeviceConnectivityManager
    {
        private const Int32 DBT_DEVICEARRIVAL = 0x8000;
        private const Int32 DBT_DEVICEREMOVECOMPLETE = 0x8004;
        private const Int32 DBT_DEVTYP_DEVICEINTERFACE = 0x05;
        private const Int32 DBT_DEVTYP_VOLUME = 0x02;
        private const Int32 DBTF_NET = 0x2;
        private readonly IEventAggregator _eventAggregator;
        private readonly IDeviceConnectivityListener _deviceConnectivityListener;
        private readonly ILog _log;
        /// <summary>
        /// Maps each registered interface class GUID to the handle returned by
        /// RegisterDeviceNotification; it holds at most one entry per GUID and only non-zero
        /// handles.
        /// </summary>
        private readonly Dictionary<Guid, IntPtr> _notificationHandlers;
        private readonly Object _sync;
        private Int32 _isInitialized;
        private Int32 _isDisposed;
        #region Ctor

        public DeviceConnectivityManager(IEventAggregator eventAggregator, IDeviceConnectivityListener deviceConnectivityListener, ILogsManager logsManager)
        {
            if (eventAggregator == null)
            {
                throw new ArgumentNullException("eventAggregator");
            }

            if (deviceConnectivityListener == null)
            {
                throw new ArgumentNullException("deviceConnectivityListener");
            }

            if (logsManager == null)
            {
                throw new ArgumentNullException("logsManager");
            }

            _eventAggregator = eventAggregator;
            _deviceConnectivityListener = deviceConnectivityListener;
            _log = logsManager.GetLogger(GetType().Name);
            _notificationHandlers = new Dictionary<Guid, IntPtr>();
            _sync = new Object();
        }

        #endregion

        /// <summary>
        /// Copies the unmanaged structure at pointer into a managed struct; the pointer must really
        /// hold a TStruct, which is why callers read the common header first.
        /// </summary>
        private TStruct PointerToStructure<TStruct>(IntPtr pointer) where TStruct : struct
        {
            return (TStruct)Marshal.PtrToStructure(pointer, typeof(TStruct));
        }
        /// <summary>
        /// Hands publication to a thread-pool task so subscribers never block the window's message
        /// loop. The debug line is logged when the task is queued, not when it has run, and
        /// PreferFairness is only a hint that queued events run in order.
        /// </summary>
        private void PublishEventAsync<TEvent, TPayload>(TPayload payload) where TEvent : CompositeEvent<TPayload>, new()
        {
            Task.Factory.StartNew(() =>
            {
                var e = _eventAggregator.GetEvent<TEvent>();
                e.Publish(payload);
            }, TaskCreationOptions.PreferFairness);
            _log.Debug(() => String.Format("Published {0} event via event aggregator", typeof(TEvent).Name));
        }

        /// <summary>
        /// Walks the unit mask from its lowest bit, pairing bit n with letter 'A' + n for 26
        /// letters; for example, mask 0x5 (bits 0 and 2) yields ['A', 'C'], and a zero mask yields
        /// an empty array.
        /// </summary>
        private Char[] ExtractVolumesDriveLetters(Native.DEV_BROADCAST_VOLUME dbv)
        {
            UInt32 mask = dbv.dbcv_unitmask;
            List<Char> letters = new List<Char>();

            //   A = 0b0000 0000 0000 0000 0000 0000 0000 0001
            //   B = 0b0000 0000 0000 0000 0000 0000 0000 0010
            //   C = 0b0000 0000 0000 0000 0000 0000 0000 0100
            //   Z = 0b0010 0000 0000 0000 0000 0000 0000 0000

            Char k;
            // 0x41 is 'A', so the range yields the character codes of A through Z.
            foreach (Int32 val in Enumerable.Range(0x41, 26))
            {
                k = (Char)val;
                if ((mask & 0x00000001) == 0x00000001)
                {
                    letters.Add(k);
                }

                // Shifting after each test brings the next drive's bit into position 0.
                mask >>= 1;
            }

            //  [A | C | Z]

            return letters.ToArray();
        }

        private void OnVolumeArrival(Native.DEV_BROADCAST_VOLUME dbv)
        {
            var driveLetters = ExtractVolumesDriveLetters(dbv);

            // Any flags value with the DBTF_NET bit set is reported as Remote; any other value,
            // including zero, becomes Local.
            PublishEventAsync<VolumeArrival, VolumeArgs>(new VolumeArgs((dbv.dbcv_flags & DBTF_NET) == DBTF_NET ? VolumeFlags.Remote : VolumeFlags.Local, driveLetters));
        }

        private void OnVolumeRemoval(Native.DEV_BROADCAST_VOLUME dbv)
        {
            var driveLetters = ExtractVolumesDriveLetters(dbv);

            PublishEventAsync<VolumeRemoval, VolumeArgs>(new VolumeArgs((dbv.dbcv_flags & DBTF_NET) == DBTF_NET ? VolumeFlags.Remote : VolumeFlags.Local, driveLetters));
        }

        /// <summary>
        /// Reached only after the header showed a volume broadcast, so LParam can be read as
        /// DEV_BROADCAST_VOLUME; the switch picks the arrival or removal event.
        /// </summary>
        private void OnVolumeMessage(DeviceConnectivityMessage message)
        {
            UInt32 wParam = (UInt32)message.WParam;

            switch (wParam)
            {
                case (DBT_DEVICEARRIVAL):
                    OnVolumeArrival(PointerToStructure<Native.DEV_BROADCAST_VOLUME>(message.LParam));
                    break;
                case (DBT_DEVICEREMOVECOMPLETE):
                    OnVolumeRemoval(PointerToStructure<Native.DEV_BROADCAST_VOLUME>(message.LParam));
                    break;
            }
        }

        private void OnInterfaceArrival(Native.DEV_BROADCAST_DEVICEINTERFACE dbi)
        {
            // At most one event per message: the class GUID is compared against the known
            // interfaces in this order, and an unknown GUID publishes nothing. A Volume interface
            // is published as a flash-drive event, with dbcc_name passed as the path.
            if (dbi.dbcc_classguid.Equals(KnownDeviceInterfaces.UsbHub))
            {
                PublishEventAsync<UsbHubArrival, UsbHubArgs>(new UsbHubArgs(dbi.dbcc_classguid, dbi.dbcc_name));
            }
            else if (dbi.dbcc_classguid.Equals(KnownDeviceInterfaces.UsbDevice))
            {
                PublishEventAsync<UsbDeviceArrival, UsbDeviceArgs>(new UsbDeviceArgs(dbi.dbcc_classguid, dbi.dbcc_name));
            }
            else if (dbi.dbcc_classguid.Equals(KnownDeviceInterfaces.Volume))
            {
                PublishEventAsync<UsbFlashArrival, UsbFlashArgs>(new UsbFlashArgs(dbi.dbcc_classguid, dbi.dbcc_name));
            }
        }

        /// <summary>
        /// Mirrors OnInterfaceArrival with the removal events; the GUID order and the rule of no
        /// event for unknown classes are the same.
        /// </summary>
        private void OnInterfaceRemoval(Native.DEV_BROADCAST_DEVICEINTERFACE dbi)
        {
            if (dbi.dbcc_classguid.Equals(KnownDeviceInterfaces.UsbHub))
            {
                PublishEventAsync<UsbHubRemoval, UsbHubArgs>(new UsbHubArgs(dbi.dbcc_classguid, dbi.dbcc_name));
            }
            else if (dbi.dbcc_classguid.Equals(KnownDeviceInterfaces.UsbDevice))
            {
                PublishEventAsync<UsbDeviceRemoval, UsbDeviceArgs>(new UsbDeviceArgs(dbi.dbcc_classguid, dbi.dbcc_name));
            }
            else if (dbi.dbcc_classguid.Equals(KnownDeviceInterfaces.Volume))
            {
                PublishEventAsync<UsbFlashRemoval, UsbFlashArgs>(new UsbFlashArgs(dbi.dbcc_classguid, dbi.dbcc_name));
            }
        }

        /// <summary>
        /// Reached only after the header showed a device-interface broadcast, so LParam can be read
        /// as DEV_BROADCAST_DEVICEINTERFACE.
        /// </summary>
        private void OnInterfaceMessage(DeviceConnectivityMessage message)
        {
            UInt32 wParam = (UInt32)message.WParam;

            switch (wParam)
            {
                case (DBT_DEVICEARRIVAL):
                    OnInterfaceArrival(PointerToStructure<Native.DEV_BROADCAST_DEVICEINTERFACE>(message.LParam));
                    break;
                case (DBT_DEVICEREMOVECOMPLETE):
                    OnInterfaceRemoval(PointerToStructure<Native.DEV_BROADCAST_DEVICEINTERFACE>(message.LParam));
                    break;
            }
        }

        private void OnOperatingSystemDeviceChangeMessage(DeviceConnectivityMessage message)
        {
            if (message == null)
            {
                throw new ArgumentNullException("message");
            }

            // The header in LParam is read only for arrival and complete removal; every other
            // device-change code is ignored.
            Int32 wParam = (Int32)message.WParam;

            if ((wParam == DBT_DEVICEARRIVAL) || (wParam == DBT_DEVICEREMOVECOMPLETE))
            {
                // The common header says which broadcast structure follows, so the full structure
                // is unmarshalled only once its type is known; types other than volume and device
                // interface are dropped.
                Native.DEV_BROADCAST_HDR header = PointerToStructure<Native.DEV_BROADCAST_HDR>(message.LParam);

                switch (header.dbch_DeviceType)
                {
                    case (DBT_DEVTYP_VOLUME):
                        OnVolumeMessage(message);
                        break;

                    case (DBT_DEVTYP_DEVICEINTERFACE):
                        OnInterfaceMessage(message);
                        break;
                }
            }
        }

        /// <summary>
        /// Builds a device-interface filter for one class GUID, copies it into unmanaged memory and
        /// registers the listener's window for it. On failure it logs an error and returns
        /// IntPtr.Zero instead of throwing.
        /// </summary>
        private IntPtr CreateNotificationHandle(Guid interfaceClass)
        {
            Native.DEV_BROADCAST_DEVICEINTERFACE dbi = new Native.DEV_BROADCAST_DEVICEINTERFACE()
            {
                dbcc_devicetype = DBT_DEVTYP_DEVICEINTERFACE,
                dbcc_classguid = interfaceClass
            };
            // dbcc_size must describe the marshalled size, so it is set after SizeOf and before
            // the copy into the buffer.
            Int32 size = Marshal.SizeOf(dbi);
            dbi.dbcc_size = (UInt32)size;

            IntPtr buffer = Marshal.AllocHGlobal(size);

            try
            {
                Marshal.StructureToPtr(dbi, buffer, true);

                // Uses the listener's window handle, so Initialize must run first; before that the
                // handle is zero, and the failure is only logged.
                var handle = Native.RegisterDeviceNotification(_deviceConnectivityListener.Handle, buffer, Native.DEVICE_NOTIFY_WINDOW_HANDLE);

                if (handle == IntPtr.Zero)
                {
                    _log.Error(() => String.Format("Registration to device notifications for device interface class {0} failed.", interfaceClass));
                }
                else
                {
                    _log.Debug(() => String.Format("Registration to device notifications for device interface class {0} completed successfully.", interfaceClass));
                }

                return handle;
            }
            finally
            {
                // The buffer is freed on every path, whether registration succeeded, failed or
                // threw.
                Marshal.FreeHGlobal(buffer);
            }
        }

        /// <summary>
        /// A failed unregistration is logged as a warning and not retried; by then the handle has
        /// already left the dictionary.
        /// </summary>
        private void DestroyNotificationHandle(IntPtr handle, Guid interfaceClass)
        {
            if (Native.UnregisterDeviceNotification(handle))
            {
                _log.Debug(() => String.Format("Unregistration from device notifications for device interface class {0} completed successfully.", interfaceClass));
            }
            else
            {
                _log.Warn(() => String.Format("Unregistration from device notifications for device interface class {0} failed.", interfaceClass));
            }
        }

        public void Initialize(IntPtr hook)
        {
            if (hook == IntPtr.Zero)
            {
                throw new ArgumentException("Invalid handle.", "hook");
            }

            // Only the first call subscribes and attaches the listener, so the handler is never
            // added twice.
            if (Interlocked.CompareExchange(ref _isInitialized, 1, 0) == 0)
            {
                // Subscribing before the handle is attached means no device-change message can
                // arrive before the handler is in place.
                _deviceConnectivityListener.OperatingSystemDeviceConnectivityMessage += OnOperatingSystemDeviceChangeMessage;
                _deviceConnectivityListener.Initialize(hook);

                _log.Debug("Initialized successfully.");
            }
        }

        public void RegisterDeviceNotifications(Guid interfaceClass)
        {
            lock (_sync)
            {
                // A GUID already registered is left alone; a failed registration stores nothing,
                // so a later call can try again.
                if (!_notificationHandlers.ContainsKey(interfaceClass))
                {
                    var handle = CreateNotificationHandle(interfaceClass);

                    if (handle != IntPtr.Zero)
                    {
                        _notificationHandlers.Add(interfaceClass, handle);
                    }
                }
            }
        }

        public void UnregisterDeviceNotifications()
        {
            KeyValuePair<Guid, IntPtr>[] handlers;

            lock (_sync)
            {
                // Copying and clearing under the lock, then unregistering outside it, keeps native
                // calls out of the critical section and releases each handle once.
                handlers = _notificationHandlers.ToArray();
                _notificationHandlers.Clear();
            }

            foreach (var kvp in handlers)
            {
                DestroyNotificationHandle(kvp.Value, kvp.Key);
            }
        }

        public void UnregisterDeviceNotifications(Guid interfaceClass)
        {
            IntPtr handle;

            lock (_sync)
            {
                // An unknown GUID returns early without calling into Windows.
                if (_notificationHandlers.TryGetValue(interfaceClass, out handle))
                {
                    _notificationHandlers.Remove(interfaceClass);
                }
                else
                {
                    return;
                }
            }

            if (handle != IntPtr.Zero)
            {
                DestroyNotificationHandle(handle, interfaceClass);
            }
        }

        protected virtual void Dispose(Boolean disposing)
        {
            if (Interlocked.CompareExchange(ref _isDisposed, 1, 0) == 0)
            {
                // The listener event is detached only on explicit Dispose, because during
                // finalization other managed objects may already have been finalized.
                if (disposing)
                {
                    _deviceConnectivityListener.OperatingSystemDeviceConnectivityMessage -= OnOperatingSystemDeviceChangeMessage;
                }

                // Notification handles are native resources, so they are released on both the
                // Dispose and finalizer paths.
                UnregisterDeviceNotifications();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~DeviceConnectivityManager()
        {
            Dispose(false);
        }
    }
}
