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
                    return DeviceIDSourceEnum.Pc;
                case HardwareType.PcWithHub:
                case HardwareType.PcWithMiniHub:
                    return DeviceIDSourceEnum.Hub;
                default:
                    throw new ApplicationException("Unknown hardware type " + hardwareType);
            }
        }
    }
}
