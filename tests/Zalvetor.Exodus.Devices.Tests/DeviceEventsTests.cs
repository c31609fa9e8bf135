using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;
using Exodus.Types;
using Exodus.Types.Devices;
using Microsoft.Practices.Unity;
using Xunit;
using Zalvetor.Exodus.Devices.Common.Models;
using Zalvetor.Exodus.Devices.Common.Services;
using Zalvetor.Exodus.Devices.Connectivity;
using Zalvetor.Exodus.Devices.Connectivity.Events;
using Zalvetor.Exodus.Devices.Hub;
using Zalvetor.Exodus.Devices.Hub.Events;
using Zalvetor.Exodus.Devices.WinAPI;
using Zalvetor.Exodus.Infrastructure.Events;
using Zalvetor.Exodus.Infrastructure.Log;

namespace Zalvetor.Exodus.Devices.Tests
{
    public class DeviceEventsTests
    {
        private const int DBT_DEVICEARRIVAL = 0x8000;
        private const int DBT_DEVICEREMOVECOMPLETE = 0x8004;
        private static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);

        private readonly UnityContainer _container = new UnityContainer();
        private readonly UsbTreeDouble _usbTree = new UsbTreeDouble();
        private readonly WindowDouble _window = new WindowDouble();

        public DeviceEventsTests()
        {
            // The source port is port 3 of the hub whose descriptor is HUB_DESCRIPTOR.
            var configuration = new DevicesConfigurationDouble
            {
                SourcePorts = new[] { new UsbPortId { portPath = new List<uint> { 3 }, companionDeviceIdSubstr = "HUB_DESCRIPTOR" } }
            };
            // As the application's startup registers them, then the devices library's own.
            _container.RegisterType<IEventAggregator, EventAggregator>(new ContainerControlledLifetimeManager());
            _container.RegisterType<ILogsManager, LogsManager>(new ContainerControlledLifetimeManager());
            _container.RegisterInstance<IDevicesConfiguration>(configuration);
            DevicesConfigurator.Instance.Configure(_container);
            _container.RegisterInstance<IUsbService>(_usbTree);
            _container.RegisterInstance<IDeviceConnectivityListener>(_window);
            _container.Resolve<IDeviceConnectivityManager>().Initialize(new IntPtr(1));
        }

        private static UsbHub Hub(string path)
        {
            var hub = new UsbHub { Path = path, InstanceID = @"USB\VID_0424&PID_2514\1", DriverKey = @"{36FC9E60-C465-11CF-8056-444553540000}\0007" };
            hub.Ports = new[] { new UsbPort { Number = 3, Descriptor = "HUB_DESCRIPTOR", HubPath = path } };
            return hub;
        }

        private void SendInterfaceMessage(int wParam, Guid interfaceClass, string path)
        {
            var broadcast = new Native.DEV_BROADCAST_DEVICEINTERFACE { dbcc_devicetype = 5, dbcc_classguid = interfaceClass, dbcc_name = path };
            SendMessage(wParam, broadcast);
        }

        private void SendMessage<T>(int wParam, T broadcast) where T : struct
        {
            IntPtr buffer = Marshal.AllocHGlobal(Marshal.SizeOf(broadcast));
            try
            {
                Marshal.StructureToPtr(broadcast, buffer, false);
                _window.Send(wParam, buffer);
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
            }
        }

        private TArgs WaitFor<TEvent, TArgs>(Action trigger) where TEvent : CompositeEvent<TArgs>, new()
        {
            TArgs received = default(TArgs);
            using (var published = new ManualResetEventSlim())
            {
                _container.Resolve<IEventAggregator>().GetEvent<TEvent>().Subscribe(args => { received = args; published.Set(); });
                trigger();
                Assert.True(published.Wait(Wait), typeof(TEvent).Name + " was not published");
            }
            return received;
        }

        [Fact]
        public void HubArrivingOnTheSourcePortIsConnectedAndItsRemovalDisconnectsIt()
        {
            const string hubPath = @"\\?\USB#VID_0424&PID_2514#5&2A7B#{f18a0e88-c30c-11d0-8815-00a0c906bed8}";
            var hubManager = _container.Resolve<IHubManager>();
            hubManager.Initialize();
            Assert.Equal(HubStatus.Disconnected, hubManager.Status);
            _usbTree.Hubs.Add(Hub(hubPath));

            var connected = WaitFor<ZalvetorHubConnected, ZalvetorHubConnectedArgs>(
                () => SendInterfaceMessage(DBT_DEVICEARRIVAL, KnownDeviceInterfaces.UsbDevice, hubPath));

            Assert.Equal(hubPath, connected.Hub.Path);
            Assert.Equal(3u, Assert.Single(connected.Hub.Ports).Number);
            Assert.Equal(HubStatus.Connected, hubManager.Status);

            WaitFor<ZalvetorHubDisconnected, ZalvetorHubArgs>(
                () => SendInterfaceMessage(DBT_DEVICEREMOVECOMPLETE, KnownDeviceInterfaces.UsbHub, hubPath));
            Assert.Equal(HubStatus.Disconnected, hubManager.Status);
        }

        [Fact]
        public void FakedHubIsNotConnected()
        {
            // The hub filter marks a faked device's path with "Zalvetor"; its port is unfaked instead.
            _usbTree.Hubs.Add(Hub(@"\\?\Zalvetor#VID_0424&PID_2514#5&2A7B"));
            var hubManager = _container.Resolve<IHubManager>();

            hubManager.Initialize();

            Assert.Equal(HubStatus.NotInitialized, hubManager.Status);
        }

        [Fact]
        public void VolumeArrivalIsPublishedWithItsDriveLetters()
        {
            var volume = new Native.DEV_BROADCAST_VOLUME { dbcv_devicetype = 2, dbcv_unitmask = 0x5, dbcv_flags = 2 };

            var args = WaitFor<VolumeArrival, VolumeArgs>(() => SendMessage(DBT_DEVICEARRIVAL, volume));

            Assert.Equal(new[] { 'A', 'C' }, args.DriveLetters);
            Assert.Equal(VolumeFlags.Remote, args.Flags);
        }

        [Fact]
        public void SwitchBoxInitializationFailsWithoutItsComPort()
        {
            var error = Assert.Throws<UsbSwitchController.UsbSwitchControllerException>(
                () => UsbSwitchController.Initialize(uint.MaxValue, new System.Collections.Specialized.StringCollection()));

            Assert.Equal(UsbSwitchController.Error.InitializationFailed, error.Error);
        }
    }
}
