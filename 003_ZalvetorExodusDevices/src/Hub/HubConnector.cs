using System;
using System.Threading.Tasks;
using Exodus.Types.Devices;

namespace Zalvetor.Exodus.Devices.Hub
{
    /// <summary>
    /// Connecting the hub hands the configured source, target and additional ports to the PnP
    /// manager, on a background task; disconnecting has nothing to undo.
    /// </summary>
    internal class HubConnector : IHubConnector
    {
        private readonly IPnpManager _pnpManager;
        private readonly IDevicesConfiguration _devicesConfiguration;

        public HubConnector(IPnpManager pnpManager, IDevicesConfiguration devicesConfiguration)
        {
            if (pnpManager == null)
            {
                throw new ArgumentNullException("pnpManager");
            }

            if (devicesConfiguration == null)
            {
                throw new ArgumentNullException("devicesConfiguration");
            }

            _pnpManager = pnpManager;
            _devicesConfiguration = devicesConfiguration;
        }

        private static void RunAsync(Action action, Action<object> onSuccess, Action<Exception> onError)
        {
            Task.Factory.StartNew(action).ContinueWith(task =>
            {
                if (task.IsFaulted)
                {
                    if (onError != null)
                    {
                        onError(task.Exception.InnerException);
                    }
                }
                else if (onSuccess != null)
                {
                    onSuccess(null);
                }
            });
        }

        public void ConnectAsync(Action<object> onSuccess = null, Action<Exception> onError = null)
        {
            RunAsync(() => _pnpManager.InitializeUsbPortInfo(_devicesConfiguration.GetUsbSourcePorts(),
                _devicesConfiguration.GetUsbTargetPorts(), _devicesConfiguration.GetUsbAdditionalPorts()), onSuccess, onError);
        }

        public void DisconnectAsync(Action<object> onSuccess = null, Action<Exception> onError = null)
        {
            RunAsync(() => { }, onSuccess, onError);
        }

        public void Dispose()
        {
        }
    }
}
