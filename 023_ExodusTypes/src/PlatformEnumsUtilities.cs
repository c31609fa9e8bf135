/*
 * Maps hardware types to the device ID source they report. Simulator shares Pc, the four hub-style
 * PC variants all map to Hub, and three types map to their namesakes. Any value not listed throws
 * ApplicationException.
 */
using System;

namespace Exodus.Types
{
    public static class PlatformEnumsUtilities
    {
        public static DeviceIDSourceEnum ConvertHardwareTypeToDeviceIDSource(HardwareType hardwareType)
        {
            switch (hardwareType)
            {
                case HardwareType.ZalvetorTouchUnit:
                    return DeviceIDSourceEnum.ZalvetorTouchUnit;
                case HardwareType.Samsung:
                    return DeviceIDSourceEnum.Samsung;
                case HardwareType.Kiosk:
                    return DeviceIDSourceEnum.Kiosk;
                case HardwareType.Pc:
                case HardwareType.Simulator:
                    return DeviceIDSourceEnum.Pc;
                case HardwareType.PcWithHub:
                case HardwareType.PcWithMiniHub:
                case HardwareType.PcBox:
                case HardwareType.UFEDandPcBox:
                    return DeviceIDSourceEnum.Hub;
                default:
                    throw new ApplicationException("Unknown hardware type " + hardwareType);
            }
        }
    }
}
