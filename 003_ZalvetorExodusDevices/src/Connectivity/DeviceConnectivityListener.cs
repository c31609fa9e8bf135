/*
 * Attaches to an existing window through its handle and wraps every WM_DEVICE_CHANGE message that
 * reaches it in a DeviceConnectivityMessage. It then hands that message, on the window's own
 * thread, to subscribers of OperatingSystemDeviceConnectivityMessage before the default processing
 * runs. Initialize must be called with a non-zero handle before any message can arrive, and
 * Dispose releases the handle.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using Zalvetor.Exodus.Infrastructure.Log;
using log4net;

namespace Zalvetor.Exodus.Devices.Connectivity
{
    internal class DeviceConnectivityListener : NativeWindow, IDeviceConnectivityListener
    {
        private const int WM_DEVICE_CHANGE = 0x219;
        private readonly ILog _log;
        private Int32 _isInitialized;
        private Int32 _isDisposed;
        /// <summary>
        /// Starts as an empty lambda, so WndProc can invoke it with no null check even when nobody
        /// has subscribed; the custom event accessors add to and remove from this delegate.
        /// </summary>
        private Action<DeviceConnectivityMessage> _operatingSystemDeviceConnectivityMessage = message => { };
        #region Ctor

        public DeviceConnectivityListener(ILogsManager logsManager)
        {
            if (logsManager == null)
            {
                throw new ArgumentNullException("logsManager");
            }

            _log = logsManager.GetLogger(GetType().Name);
        }

        #endregion

        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_DEVICE_CHANGE)
            {
                // Subscribers run synchronously here and must return before the message goes on to
                // the default processing below.
                _operatingSystemDeviceConnectivityMessage.Invoke(new DeviceConnectivityMessage(m.HWnd, m.LParam, m.WParam, m.Msg));
            }

            // Every message, device-change or not, is still forwarded, so the window keeps its
            // normal behaviour.
            base.WndProc(ref m);
        }

        public event Action<DeviceConnectivityMessage> OperatingSystemDeviceConnectivityMessage
        {
            add { _operatingSystemDeviceConnectivityMessage += value; }
            remove { _operatingSystemDeviceConnectivityMessage -= value; }
        }

        public void Initialize(IntPtr handle)
        {
            if (handle == IntPtr.Zero)
            {
                throw new ArgumentException("Invalid handle.", "handle");
            }

            // Only the first call attaches to the window; later calls, even with another handle,
            // are silently ignored.
            if (Interlocked.CompareExchange(ref _isInitialized, 1, 0) == 0)
            {
                base.AssignHandle(handle);
                _log.Debug("Initialized successfully.");
            }
        }

        protected virtual void Dispose(Boolean disposing)
        {
            // The flag makes the handle release happen at most once, whether Dispose or the
            // finalizer gets here first.
            if (Interlocked.CompareExchange(ref _isDisposed, 1, 0) == 0)
            {
                base.ReleaseHandle();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~DeviceConnectivityListener()
        {
            Dispose(false);
        }
    }
}
