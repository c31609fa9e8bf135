/*
 * Reports whether target ports are ignored: only for kiosk applications that have removable phone
 * data disabled.
 */
using Exodus.Types;

namespace Exodus.Core.Helpers
{
    public class PortConfigHelpers
    {
        public static bool IsIgnoreTargetPorts
        {
            get
            {
                var settings = Exodus.Core.Properties.Settings.Default;
                bool isKiosk = (settings.ApplicationType == ApplicationType.Kiosk);
                return isKiosk && !settings.EnableRemovablePhoneData;
            }
        }
    }
}
