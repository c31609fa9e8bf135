/*
 * Declares queries over the USB tree: devices, hubs and host controllers, listed or found by path
 * or id, plus hub and port lookups from a device. The optional flags, off by default, widen lists
 * and searches to historical entries.
 */
using Zalvetor.Exodus.Devices.Common.Models;

namespace Zalvetor.Exodus.Devices.Common.Services
{
    public interface IUsbService
    {
        UsbDevice[] GetDevices(bool includeHistorical = false);
        UsbDevice GetDeviceByPath(string path, bool searchHistorical = false);
        UsbHub[] GetHubs(bool includeHistorical = false);
        UsbHub GetHubByPath(string path, bool searchHistorical = false);
        /// <summary>
        /// Takes only a path string, while GetParentHub below takes the device object.
        /// </summary>
        UsbHub GetHubByDevicePath(string devicePath);
        UsbHub GetParentHub(UsbDevice device);
        UsbHostController[] GetHostControllers(bool includeHistorical = false);
        UsbHostController GetHostControllerByVendorIdAndDeviceId(uint hexVendorId, uint hexDeviceId, bool searchHistorical = false);
        UsbPort GetPortByDevicePath(string devicePath);
    }
}
