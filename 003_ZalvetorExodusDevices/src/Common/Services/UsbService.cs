/*
 * Stand-in for the USB tree enumeration (host controllers, hubs, their ports and the devices on
 * them), which the product read from Windows through the USB hub IOCTLs. There is no USB tree to
 * read here: it reports no controller, hub or device, so nothing is found on any port.
 */
using System.Linq;
using Zalvetor.Exodus.Devices.Common.Models;

namespace Zalvetor.Exodus.Devices.Common.Services
{
    internal class UsbService : IUsbService
    {
        public UsbDevice[] GetDevices(bool includeHistorical = false)
        {
            return new UsbDevice[0];
        }

        public UsbDevice GetDeviceByPath(string path, bool searchHistorical = false)
        {
            return GetDevices(searchHistorical).FirstOrDefault(d => d.Path == path);
        }

        public UsbHub[] GetHubs(bool includeHistorical = false)
        {
            return new UsbHub[0];
        }

        public UsbHub GetHubByPath(string path, bool searchHistorical = false)
        {
            return GetHubs(searchHistorical).FirstOrDefault(h => h.Path == path);
        }

        public UsbHub GetHubByDevicePath(string devicePath)
        {
            return GetHubByPath(devicePath);
        }

        public UsbHub GetParentHub(UsbDevice device)
        {
            return GetHubs().FirstOrDefault(h => h.Ports.Any(p => device.Equals(p.ConnectedDevice)));
        }

        public UsbHostController[] GetHostControllers(bool includeHistorical = false)
        {
            return new UsbHostController[0];
        }

        public UsbHostController GetHostControllerByVendorIdAndDeviceId(uint hexVendorId, uint hexDeviceId, bool searchHistorical = false)
        {
            return GetHostControllers(searchHistorical).FirstOrDefault(c => c.VendorID == hexVendorId && c.DeviceID == hexDeviceId);
        }

        public UsbPort GetPortByDevicePath(string devicePath)
        {
            return GetHubs().SelectMany(h => h.Ports).FirstOrDefault(p => p.ConnectedDevice != null && p.ConnectedDevice.Path == devicePath);
        }
    }
}
