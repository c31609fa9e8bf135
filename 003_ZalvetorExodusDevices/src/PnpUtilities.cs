/*
 * Plug-and-play look-ups of the unit's ports: the id of a USB hub's port (the PCI host controller
 * above the hub and the port's number, as the port settings store it), and the COM port name of a
 * built-in serial port, found by its I/O address or by the device beside it.
 */
using System;
using System.Globalization;
using System.Management;
using System.Text.RegularExpressions;
using ConfigurationManager;
using Exodus.Types;
using Microsoft.Win32;
using SetupApi;

namespace Zalvetor.Exodus.Devices
{
    public static class PnpUtilities
    {
        private static readonly Regex PciIds = new Regex(@"^PCI\\VEN_([0-9A-F]{4})&DEV_([0-9A-F]{4})", RegexOptions.IgnoreCase);

        /// <summary>The id of port portIndex of the hub; null when no PCI host controller lies above the hub.</summary>
        public static UsbPortId CreatePortIdForHub(CmDevice hubDevice, uint portIndex)
        {
            for (CmDevice device = hubDevice; device != null; device = device.Parent)
            {
                Match ids = PciIds.Match(device.DeviceId);
                if (ids.Success)
                {
                    var portId = new UsbPortId();
                    portId.hc.pciVendorId = uint.Parse(ids.Groups[1].Value, NumberStyles.HexNumber);
                    portId.hc.pciDeviceId = uint.Parse(ids.Groups[2].Value, NumberStyles.HexNumber);
                    portId.portPath.Add(portIndex);
                    return portId;
                }
            }
            return null;
        }

        /// <summary>The name (COMn) of the serial port whose I/O range starts at ioAddress.</summary>
        public static string GetSerialPortPathByIoAddress(uint ioAddress)
        {
            string query = string.Format(CultureInfo.InvariantCulture,
                "ASSOCIATORS OF {{Win32_PortResource.StartingAddress={0}}} WHERE AssocClass=Win32_AllocatedResource ResultClass=Win32_SerialPort", ioAddress);
            using (var searcher = new ManagementObjectSearcher(query))
            {
                foreach (ManagementBaseObject port in searcher.Get())
                {
                    return (string)port["DeviceID"];
                }
            }
            throw new InvalidOperationException(string.Format("No serial port at I/O address {0:X}.", ioAddress));
        }

        /// <summary>
        /// The name (COMn) of the serial port whose parent device's id contains companionDeviceIdSubstr
        /// and whose own device id contains portDeviceIdSubstr.
        /// </summary>
        public static string GetSerialPortPathByCompanionDevice(string companionDeviceIdSubstr, string portDeviceIdSubstr)
        {
            using (var ports = SetupDeviceInformationSet.GetClassDevices(KnownDeviceClasses.Ports, null, IntPtr.Zero, SetupGetClassDevsFlags.DIGCF_PRESENT))
            {
                foreach (SetupDeviceInformation port in ports)
                {
                    CmDevice device = port.CmDevice;
                    CmDevice companion = device.Parent;
                    if (companion != null && Contains(companion.DeviceId, companionDeviceIdSubstr) && Contains(device.DeviceId, portDeviceIdSubstr))
                    {
                        using (RegistryKey key = port.GetRegistryKey(SetupDeviceRegistryKeyType.Device))
                        {
                            return (string)key.GetValue("PortName");
                        }
                    }
                }
            }
            throw new InvalidOperationException(string.Format("No serial port beside device {0}.", companionDeviceIdSubstr));
        }

        private static bool Contains(string deviceId, string substring)
        {
            return deviceId.IndexOf(substring, StringComparison.OrdinalIgnoreCase) >= 0;
        }
    }
}
