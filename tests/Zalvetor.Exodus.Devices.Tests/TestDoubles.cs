using System;
using System.Collections.Generic;
using System.Linq;
using Exodus.Types;
using Exodus.Types.Devices;
using Zalvetor.Exodus.Devices.Common.Models;
using Zalvetor.Exodus.Devices.Common.Services;
using Zalvetor.Exodus.Devices.Connectivity;

namespace Zalvetor.Exodus.Devices.Tests
{
    /// <summary>The port settings, as the application's configuration hands them over.</summary>
    internal class DevicesConfigurationDouble : IDevicesConfiguration
    {
        public bool IsPc = true;
        public UsbPortId[] SourcePorts = new UsbPortId[0];
        public UsbPortId[] TargetPorts = new UsbPortId[0];

        public UsbPortId[] GetUsbSourcePorts() { return SourcePorts; }
        public UsbPortId[] GetUsbTargetPorts() { return TargetPorts; }
        public UsbPortId[] GetUsbAdditionalPorts() { return new UsbPortId[0]; }
        public bool IsHardwarePC() { return IsPc; }
        public string GetRegion() { return string.Empty; }
        public string GetDefaultOperatorBySide(Side side) { return string.Empty; }
        public string GetCustomer() { return string.Empty; }
    }

    /// <summary>A USB tree holding the hubs that the test plugs in.</summary>
    internal class UsbTreeDouble : IUsbService
    {
        public readonly List<UsbHub> Hubs = new List<UsbHub>();

        public UsbDevice[] GetDevices(bool includeHistorical = false) { return Hubs.ToArray(); }
        public UsbDevice GetDeviceByPath(string path, bool searchHistorical = false) { return GetHubByPath(path); }
        public UsbHub[] GetHubs(bool includeHistorical = false) { return Hubs.ToArray(); }
        public UsbHub GetHubByPath(string path, bool searchHistorical = false) { return Hubs.FirstOrDefault(h => h.Path == path); }
        public UsbHub GetHubByDevicePath(string devicePath) { return GetHubByPath(devicePath); }
        public UsbHub GetParentHub(UsbDevice device) { return null; }
        public UsbHostController[] GetHostControllers(bool includeHistorical = false) { return new UsbHostController[0]; }
        public UsbHostController GetHostControllerByVendorIdAndDeviceId(uint hexVendorId, uint hexDeviceId, bool searchHistorical = false) { return null; }
        public UsbPort GetPortByDevicePath(string devicePath) { return null; }
    }

    /// <summary>Stands for the application window: the test hands it WM_DEVICECHANGE messages.</summary>
    internal class WindowDouble : IDeviceConnectivityListener
    {
        public event Action<DeviceConnectivityMessage> OperatingSystemDeviceConnectivityMessage;
        public IntPtr Handle { get; private set; }
        public void Initialize(IntPtr handle) { Handle = handle; }
        public void Dispose() { }

        public void Send(int wParam, IntPtr lParam)
        {
            OperatingSystemDeviceConnectivityMessage(new DeviceConnectivityMessage(Handle, lParam, new IntPtr(wParam), 0x219));
        }
    }
}
