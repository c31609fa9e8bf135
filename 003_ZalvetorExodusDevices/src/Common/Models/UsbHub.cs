/*
 * A USB device with a list of ports, which starts as an empty array rather than null.
 */
namespace Zalvetor.Exodus.Devices.Common.Models
{
    public class UsbHub : UsbDevice
    {
        public UsbHub()
            : base()
        {
            this.Ports = new UsbPort[] { };
        }

        public UsbPort[] Ports { get; internal set; }
    }
}
