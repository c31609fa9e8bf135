using Exodus.Types.Devices;
using Microsoft.Practices.Unity;
using Zalvetor.Exodus.Devices.AutoDetect;
using Zalvetor.Exodus.Devices.Common.Converters;
using Zalvetor.Exodus.Devices.Common.Helpers;
using Zalvetor.Exodus.Devices.Common.Services;
using Zalvetor.Exodus.Devices.Connectivity;
using Zalvetor.Exodus.Devices.Hub;

namespace Zalvetor.Exodus.Devices
{
    /// <summary>
    /// Registers this library's services in the application's container. The container must
    /// already hold IEventAggregator, ILogsManager and IDevicesConfiguration.
    /// </summary>
    public class DevicesConfigurator : IDevicesConfigurator
    {
        private static readonly DevicesConfigurator _instance = new DevicesConfigurator();

        public static DevicesConfigurator Instance
        {
            get { return _instance; }
        }

        public void Configure(IUnityContainer unity)
        {
            unity.RegisterType<IDeviceConnectivityListener, DeviceConnectivityListener>(new ContainerControlledLifetimeManager());
            unity.RegisterType<IDeviceConnectivityManager, DeviceConnectivityManager>(new ContainerControlledLifetimeManager());
            unity.RegisterType<IUsbService, UsbService>(new ContainerControlledLifetimeManager());
            unity.RegisterType<IDevicesHelper, DevicesHelper>();
            unity.RegisterType<IAlteraHelper, AlteraHelper>();
            unity.RegisterInstance<IPnpManager>(PnpManager.Instance);
            unity.RegisterType<IPortConfigConverter, PortConfigConverter>();
            // PC units find their ports by hub descriptor, Touch units by host controller.
            unity.RegisterType<IPortsDetector>(new InjectionFactory(c => c.Resolve<IDevicesConfiguration>().IsHardwarePC()
                ? (IPortsDetector)c.Resolve<PortsDetectorPC>()
                : c.Resolve<PortsDetectorTouch>()));
            unity.RegisterType<IHubDetector, HubDetector>();
            unity.RegisterType<IHubConnector, HubConnector>();
            unity.RegisterType<IHubManager, HubManager>(new ContainerControlledLifetimeManager());
            unity.RegisterType<IAutoDetectManager, AutoDetectManager>(new ContainerControlledLifetimeManager());
        }
    }
}
