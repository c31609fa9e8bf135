/*
 * The ports that the indicator points at for each side: the auto-detect LEDs while a phone is
 * awaited, the connection ports when the user must plug it in.
 */
namespace Exodus.Core.PortIndication
{
    public static class PortsIndication
    {
        public static IndicatedPort SourceAutoDetectLedPort
        {
            get { return IndicatedPort.AutodetectSource; }
        }

        public static IndicatedPort TargetAutoDetectLedPort
        {
            get { return IndicatedPort.AutodetectTarget; }
        }

        public static IndicatedPort SourceConnPort
        {
            get { return IndicatedPort.Source; }
        }

        public static IndicatedPort TargetConnPort
        {
            get { return IndicatedPort.Target; }
        }
    }
}
