/*
 * Maps device speeds and Types.Stage values to a UsbVersion, and tells whether a port side is
 * occupied during the FFW and HSW stages. Speeds and stages that are not listed fall back to
 * UsbVersion.Two.
 */
namespace Exodus.Core
{
    public static class ExtensionMethods
    {
        public static UsbVersion ToUsbVersion(this UsbUserMode.UsbDeviceSpeed usbDeviceSpeed)
        {
            switch (usbDeviceSpeed)
            {
                // Low and Full both give version one; High and any other speed give two.
                case UsbUserMode.UsbDeviceSpeed.Low:
                    return UsbVersion.One;
                case UsbUserMode.UsbDeviceSpeed.Full:
                    return UsbVersion.One;
                case UsbUserMode.UsbDeviceSpeed.High:
                    return UsbVersion.Two;
                default:
                    return UsbVersion.Two;
            }
        }

        public static UsbVersion ToUsbVersion(this Types.Stage stage)
        {
            switch (stage)
            {
                // FF and FFW give version one; HS, HSW, STD and any other stage give two.
                case Types.Stage.FF:
                    return UsbVersion.One;
                case Types.Stage.HS:
                    return UsbVersion.Two;
                case Types.Stage.FFW:
                    return UsbVersion.One;
                case Types.Stage.HSW:
                case Types.Stage.STD:
                    return UsbVersion.Two;
                default:
                    return UsbVersion.Two;
            }
        }

        public static bool SideIsTaken(this Types.Stage stage, Types.UsbPortId usbPortId, Types.UsbPortId sourceUsb1Port, Types.UsbPortId sourceUsb2Port)
        {
            // True only for FFW or HSW when the port equals one of the two source ports. For
            // example, FFW with usbPortId equal to sourceUsb2Port gives true, while STD gives
            // false whatever the port.
            return (stage == Types.Stage.FFW || stage == Types.Stage.HSW) &&
                   (usbPortId.Equals(sourceUsb1Port) || usbPortId.Equals(sourceUsb2Port));
        }
    }
}
