/*
 * Finds the USB ports named by the source and target port configurations. Each public getter
 * converts its configurations and passes them to GetPorts. GetPorts reads the hubs once and
 * matches each configuration to a hub, either by a port descriptor or by a connected device's
 * instance ID. It then picks the port on that hub whose number equals the configuration's number.
 */
using System;
using System.Linq;
using Zalvetor.Exodus.Devices.Common;
using Zalvetor.Exodus.Devices.Common.Converters;
using Zalvetor.Exodus.Devices.Common.Models;
using Zalvetor.Exodus.Devices.Common.Services;

namespace Zalvetor.Exodus.Devices.AutoDetect
{
    class PortsDetectorPC : IPortsDetector
    {
        private readonly IUsbService _usbService;
        private readonly IPortConfigConverter _portsConverter;

        public PortsDetectorPC(IUsbService usbService, IPortConfigConverter portsConverter)
        {
            // Both dependencies are checked here, so construction fails at once rather than at the
            // first lookup.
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

        private UsbPort[] GetPorts(PortConfigPC[] configs)
        {

            var hubs = _usbService.GetHubs(false);

            // A descriptor match only picks the hub. The result is that hub's port whose Number
            // equals config.Number, so a descriptor found on port 1 with config Number 3 yields
            // port 3. Empty descriptors on either side are skipped, and the comparison ignores
            // case.
            var byDescriptor =
                (from port in
                     (from hub in hubs from port in hub.Ports select new {hub, port})
                 where !string.IsNullOrEmpty(port.port.Descriptor)
                 from config in configs
                 where !string.IsNullOrEmpty(config.Descriptor) &&
                       port.port.Descriptor.Equals(config.Descriptor, StringComparison.InvariantCultureIgnoreCase)
                 select new {Hub = port.hub, Config = config})
                .SelectMany(hubToConfig => hubToConfig.Hub.Ports,
                       (hubToConfig, port) => new {hubToConfig, port})
                .Where(d => d.port.Number.Equals(d.hubToConfig.Config.Number))
                .Select(d => d.port);

            // Same hub-then-number choice, but keyed by VidPid appearing anywhere in a connected
            // device's InstanceID, ignoring case. Ports with no device are skipped.
            var byVidPid =
                (from port in
                     (from hub in hubs from port in hub.Ports select new { hub, port })
                 where port.port.ConnectedDevice != null
                 from config in configs
                 where !string.IsNullOrEmpty(config.VidPid) &&
                       port.port.ConnectedDevice.InstanceID.ToUpper().Contains(config.VidPid.ToUpper())
                 select new { Hub = port.hub, Config = config })
                .SelectMany(hubToConfig => hubToConfig.Hub.Ports,
                       (hubToConfig, port) => new { hubToConfig, port })
                .Where(d => d.port.Number.Equals(d.hubToConfig.Config.Number))
                .Select(d => d.port);

            // Union drops a port found by both matchings, using UsbPort's equality.
            return byDescriptor.Union(byVidPid).ToArray();
        }

        public UsbPort[] GetSourcePorts()
        {
            var configs = _portsConverter.ConvertSourcePorts<PortConfigPC>();
            return GetPorts(configs);
        }

        public UsbPort[] GetTargetPorts()
        {
            var configs = _portsConverter.ConvertTargetPorts<PortConfigPC>();
            return GetPorts(configs);
        }
    }
}
