/*
 * Adds a root hub to a USB device and derives the controller's PCI vendor and device IDs from its
 * InstanceID text.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Zalvetor.Exodus.Devices.Common.Models
{
    public class UsbHostController : UsbDevice
    {
        public UsbHub RootHub { get; internal set; }

        public uint VendorID
        {
            get
            {
                if (!string.IsNullOrEmpty(InstanceID))
                {
                    uint result;
                    // The characters after the first VEN_ are parsed as hex, so VEN_00AB gives
                    // 171. If InstanceID has no VEN_ part, or the part has a non-hex character or
                    // more than eight digits, TryParse fails and leaves result at 0.
                    Match match = Regex.Match(InstanceID, "VEN_[a-zA-Z0-9]*");
                    uint.TryParse(match.Value.Replace("VEN_", string.Empty), NumberStyles.HexNumber, null, out result);
                    return result;
                }

                return default(uint);
            }
        }

        public uint DeviceID
        {
            get
            {
                if (!string.IsNullOrEmpty(InstanceID))
                {
                    uint result;
                    // Parsed the same way as VendorID, from the first DEV_ part.
                    Match match = Regex.Match(InstanceID, "DEV_[a-zA-Z0-9]*");
                    uint.TryParse(match.Value.Replace("DEV_", string.Empty), NumberStyles.HexNumber, null, out result);
                    return result;
                }

                return default(uint);
            }
        }
    }
}
