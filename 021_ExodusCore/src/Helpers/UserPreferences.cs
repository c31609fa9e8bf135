/*
 * Choices that the settings pages keep for this user under HKCU\Software\Zalvetor\Exodus, where the
 * start-up code keeps its own flags (WipeHelper's and MixerHelper's).
 */
using Microsoft.Win32;

namespace Exodus.Core.Helpers
{
    internal static class UserPreferences
    {
        private const string KeyPath = "Software\\Zalvetor\\Exodus";

        public static bool GetFlag(string name, bool defaultValue)
        {
            object value;
            return RegistryHelper.TryGetRegValue(Registry.CurrentUser, KeyPath, name, out value) ? (int)value != 0 : defaultValue;
        }

        public static void SetFlag(string name, bool value)
        {
            RegistryHelper.SetRegistryValue(Registry.CurrentUser, KeyPath, name, value ? 1 : 0);
        }
    }
}
