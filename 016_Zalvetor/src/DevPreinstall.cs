/*
 * Forwards the three preinstall steps unchanged to DevPreinstallInternal, which does the registry
 * work. Both entry points call them in this order: cleanup, device removal, then preinstallation.
 */
namespace Zalvetor
{
    namespace DevPreinstall
    {
        static class DevPreinstall
        {
            public static void CleanupOldDriver()
            {
                DevPreinstallInternal.CleanupOldDriver();
            }

            public static void RemoveDevicesOfNewDriver()
            {
                DevPreinstallInternal.RemoveDevicesOfNewDriver();
            }


            public static int PreinstallDevices(uint numberOfDevices)
            {
                return DevPreinstallInternal.PreinstallDevices(numberOfDevices);
            }
        }
    }
}
