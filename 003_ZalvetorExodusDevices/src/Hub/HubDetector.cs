using System;
using System.Linq;
using Zalvetor.Exodus.Devices.AutoDetect;
using Zalvetor.Exodus.Devices.Common.Models;
using Zalvetor.Exodus.Devices.Common.Services;

namespace Zalvetor.Exodus.Devices.Hub
{
    /// <summary>
    /// The product's hub is the hub that holds the configured source ports.
    /// </summary>
    internal class HubDetector : IHubDetector
    {
        private readonly IUsbService _usbService;
        private readonly IPortsDetector _portsDetector;

        public HubDetector(IUsbService usbService, IPortsDetector portsDetector)
        {
            if (usbService == null)
            {
                throw new ArgumentNullException("usbService");
            }

            if (portsDetector == null)
            {
                throw new ArgumentNullException("portsDetector");
            }

            _usbService = usbService;
            _portsDetector = portsDetector;
        }

        public UsbHub DetectConnectedZalvetorHub()
        {
            return _portsDetector.GetSourcePorts()
                .Select(port => _usbService.GetHubByPath(port.HubPath))
                .FirstOrDefault(hub => hub != null);
        }

        public UsbHub DetectConnectingZalvetorHubByDevicePath(string devicePath)
        {
            UsbHub hub = _usbService.GetHubByDevicePath(devicePath);
            if (hub == null)
            {
                return null;
            }

            bool holdsSourcePort = _portsDetector.GetSourcePorts()
                .Any(port => string.Equals(port.HubPath, hub.Path, StringComparison.InvariantCultureIgnoreCase));
            return holdsSourcePort ? hub : null;
        }
    }
}
