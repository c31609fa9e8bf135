/*
 * Resolves the configured source and target ports to live USB ports. It reads the port settings
 * through the converter as PortConfigTouch entries and matches them against the host controllers
 * that the USB service reports. Both public methods share GetPorts, which pairs every controller
 * with every config. It keeps the pairs whose vendor and device IDs agree, then picks the root hub
 * ports whose number equals the config number.
 */
using System;
using System.Linq;
using Zalvetor.Exodus.Devices.Common.Converters;
using Zalvetor.Exodus.Devices.Common.Models;
using Zalvetor.Exodus.Devices.Common.Services;

namespace Zalvetor.Exodus.Devices.AutoDetect
{
    internal class PortsDetectorTouch : IPortsDetector
    {
        private readonly IUsbService _usbService;

        private readonly IPortConfigConverter _portsConverter;

        public PortsDetectorTouch(IUsbService usbService, IPortConfigConverter portsConverter)
        {
            if (usbService == null)
            {
                throw new ArgumentNullException("usbService");
            }

            if (portsConverter == null)
            {
                throw new ArgumentNullException("portsConverter");
            }

            _portsConverter = portsConverter;
            _usbService = usbService;
        }

        /// <summary>
        /// Results keep controller order, then config order, then hub port order. A port is
        /// returned twice if two configs both match it, and an empty config array gives an empty
        /// result. The converter rejects zero vendor and device IDs, so a controller whose VendorID
        /// or DeviceID parses to zero never matches.
        /// </summary>
        private UsbPort[] GetPorts(PortConfigTouch[] configs)
        {
            UsbHostController[] controllers = _usbService.GetHostControllers(false);
            return controllers
                .SelectMany((UsbHostController hostController) => configs, (UsbHostController hostController, PortConfigTouch config) => new { hostController, config })
                .Where(d => d.hostController.VendorID.Equals(d.config.VendorID) && d.hostController.DeviceID.Equals(d.config.DeviceID))
                .Select(d => new { Hub = d.hostController.RootHub, Config = d.config })
                .SelectMany(hubToConfig => hubToConfig.Hub.Ports, (hubToConfig, port) => new { hubToConfig, port })
                .Where(d => d.port.Number.Equals(d.hubToConfig.Config.Number))
                .Select(d => d.port)
                .ToArray();
        }

        public UsbPort[] GetSourcePorts()
        {
            PortConfigTouch[] portsConfig = _portsConverter.ConvertSourcePorts<PortConfigTouch>();
            return GetPorts(portsConfig);
        }

        public UsbPort[] GetTargetPorts()
        {
            PortConfigTouch[] portsConfig = _portsConverter.ConvertTargetPorts<PortConfigTouch>();
            return GetPorts(portsConfig);
        }
    }
}
