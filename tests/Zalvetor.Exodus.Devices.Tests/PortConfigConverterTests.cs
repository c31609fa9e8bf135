using System;
using System.Collections.Generic;
using System.Configuration;
using Exodus.Types;
using Xunit;
using Zalvetor.Exodus.Devices.Common.Converters;
using Zalvetor.Exodus.Devices.Common.Models;

namespace Zalvetor.Exodus.Devices.Tests
{
    public class PortConfigConverterTests
    {
        private static UsbPortId Stored(UsbPortId port)
        {
            // The settings keep each port as its string form.
            return UsbPortId.Parse(port.ToString());
        }

        [Fact]
        public void StoredPortsConvertToPcAndTouchPortConfigs()
        {
            var pcPort = new UsbPortId { portPath = new List<uint> { 3 }, companionDeviceIdSubstr = "VID_0424&PID_2514,HUB_DESCRIPTOR" };
            var touchPort = new UsbPortId { portPath = new List<uint> { 2 } };
            touchPort.hc.pciVendorId = 0x8086;
            touchPort.hc.pciDeviceId = 0x1E31;
            var configuration = new DevicesConfigurationDouble { SourcePorts = new[] { Stored(pcPort) }, TargetPorts = new[] { Stored(touchPort) } };
            var converter = new PortConfigConverter(configuration);

            PortConfigPC pc = Assert.Single(converter.ConvertSourcePorts<PortConfigPC>());
            PortConfigTouch touch = Assert.Single(converter.ConvertTargetPorts<PortConfigTouch>());

            Assert.Equal(3u, pc.Number);
            Assert.Equal("VID_0424&PID_2514", pc.VidPid);
            Assert.Equal("HUB_DESCRIPTOR", pc.Descriptor);
            Assert.Equal(2u, touch.Number);
            Assert.Equal(0x8086u, touch.VendorID);
            Assert.Equal(0x1E31u, touch.DeviceID);
        }

        [Fact]
        public void InvalidPortsAreRefused()
        {
            var noController = new UsbPortId { portPath = new List<uint> { 1 } };
            var twoLevels = new UsbPortId { portPath = new List<uint> { 1, 2 }, companionDeviceIdSubstr = "HUB" };
            var threeTokens = new UsbPortId { portPath = new List<uint> { 1 }, companionDeviceIdSubstr = "A,B,C" };

            Assert.Throws<ConfigurationErrorsException>(() =>
                new PortConfigConverter(new DevicesConfigurationDouble { SourcePorts = new[] { noController } }).ConvertSourcePorts<PortConfigTouch>());
            Assert.Throws<NotSupportedException>(() =>
                new PortConfigConverter(new DevicesConfigurationDouble { SourcePorts = new[] { twoLevels } }).ConvertSourcePorts<PortConfigPC>());
            Assert.Throws<NotSupportedException>(() =>
                new PortConfigConverter(new DevicesConfigurationDouble { SourcePorts = new[] { threeTokens } }).ConvertSourcePorts<PortConfigPC>());
            Assert.Throws<FormatException>(() => UsbPortId.Parse("not a port"));
        }
    }
}
