/*
 * Describes a configured port by number plus the vendor and device IDs that PortsDetectorTouch
 * compares against a host controller. Zero IDs are rejected by the converter, not here.
 */
namespace Zalvetor.Exodus.Devices.Common.Models
{
    internal class PortConfigTouch : PortConfigBase
    {
        public PortConfigTouch(uint number, uint vendorId, uint deviceId)
            : base(number)
        {
            this.VendorID = vendorId;
            this.DeviceID = deviceId;
        }

        public uint VendorID
        {
            get;
            private set;
        }

        public uint DeviceID
        {
            get;
            private set;
        }
    }
}
