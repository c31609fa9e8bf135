/*
 * The ports that the auto-detection GUI lights for each side: the auto-detect LED while it searches
 * and the USB connection port once a phone is found.
 */
namespace Exodus.Core.PortIndication
{
    public static class PortsIndication
    {
        public const IndicatedPort SourceAutoDetectLedPort = IndicatedPort.AutodetectSource;
        public const IndicatedPort TargetAutoDetectLedPort = IndicatedPort.AutodetectTarget;
        public const IndicatedPort SourceConnPort = IndicatedPort.UsbSource;
        public const IndicatedPort TargetConnPort = IndicatedPort.UsbTarget;
    }
}
