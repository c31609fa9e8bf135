/*
 * Identifies one USB port of the unit, as the port settings store it: the host controller (its PCI
 * vendor and device ids, and its location when known), the path of port numbers from that
 * controller's root hub, and, on a PC, the substring of the companion device id ("VID_xxxx&PID_xxxx,"
 * optionally, then the hub descriptor) that finds the hub. ToString gives the stored form and Parse
 * reads it back: "VVVV:DDDD|location|p1:p2|companion", where an absent location or companion is empty.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Exodus.Types
{
    public class UsbHostControllerId
    {
        public uint pciVendorId;
        public uint pciDeviceId;
        public string location;
    }

    public class UsbPortId
    {
        private const char FieldSeparator = '|';
        private const char NumberSeparator = ':';

        public UsbHostControllerId hc = new UsbHostControllerId();
        public List<uint> portPath = new List<uint>();
        public string companionDeviceIdSubstr;

        public static UsbPortId Parse(string value)
        {
            if (value == null)
            {
                throw new FormatException("A USB port id is null.");
            }

            string[] fields = value.Split(FieldSeparator);
            string[] ids = fields[0].Split(NumberSeparator);
            if (fields.Length != 4 || ids.Length != 2)
            {
                throw new FormatException(string.Format("'{0}' is not a USB port id.", value));
            }

            var portId = new UsbPortId();
            portId.hc.pciVendorId = ParseNumber(ids[0], NumberStyles.HexNumber, value);
            portId.hc.pciDeviceId = ParseNumber(ids[1], NumberStyles.HexNumber, value);
            portId.hc.location = fields[1].Length == 0 ? null : fields[1];
            if (fields[2].Length > 0)
            {
                portId.portPath = fields[2].Split(NumberSeparator).Select(p => ParseNumber(p, NumberStyles.None, value)).ToList();
            }
            portId.companionDeviceIdSubstr = fields[3].Length == 0 ? null : fields[3];
            return portId;
        }

        private static uint ParseNumber(string text, NumberStyles style, string value)
        {
            uint number;
            if (!uint.TryParse(text, style, CultureInfo.InvariantCulture, out number))
            {
                throw new FormatException(string.Format("'{0}' is not a USB port id.", value));
            }
            return number;
        }

        public override string ToString()
        {
            return string.Format("{0:X4}:{1:X4}|{2}|{3}|{4}", hc.pciVendorId, hc.pciDeviceId, hc.location,
                string.Join(NumberSeparator.ToString(), portPath), companionDeviceIdSubstr);
        }

        public override bool Equals(object obj)
        {
            var other = obj as UsbPortId;
            return other != null && other.ToString() == ToString();
        }

        public override int GetHashCode()
        {
            return ToString().GetHashCode();
        }
    }
}
