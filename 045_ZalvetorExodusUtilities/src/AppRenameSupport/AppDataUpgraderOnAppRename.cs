/*
 * Keeps the user settings when the program is renamed or moved. .NET stores a program's user
 * settings under <local app data>\<company>\<exe name>_<evidence>_<hash>\<version>\user.config;
 * after a rename that folder name changes and the settings seem lost. The upgrader is given the
 * paths of the program's executables (touch and PC); when the current program has no settings
 * folder yet but one of the given executables has one, folderRenameDetected is set, and
 * UpgradePreviuosVersionSettings copies the newest such folder to the current one.
 */
using System;
using System.Configuration;
using System.IO;
using System.Linq;

namespace Zalvetor.Exodus.Utilities.AppRenameSupport
{
    public class AppDataUpgraderOnAppRename
    {
        public readonly bool folderRenameDetected;
        private readonly string _currentSettingsFolder;
        private readonly DirectoryInfo _previousSettingsFolder;

        public AppDataUpgraderOnAppRename(params string[] executablePaths)
            : this(GetCurrentSettingsFolder(), executablePaths)
        {
        }

        public AppDataUpgraderOnAppRename(string currentSettingsFolder, string[] executablePaths)
        {
            _currentSettingsFolder = currentSettingsFolder;
            var company = Directory.GetParent(currentSettingsFolder);
            if (Directory.Exists(currentSettingsFolder) || company == null || !company.Exists)
                return;

            var names = executablePaths.Select(p => Path.GetFileName(p) + "_").ToArray();
            _previousSettingsFolder = company.GetDirectories()
                .Where(d => names.Any(n => d.Name.StartsWith(n, StringComparison.OrdinalIgnoreCase)))
                .Where(d => !string.Equals(d.FullName, currentSettingsFolder, StringComparison.OrdinalIgnoreCase))
                .OrderByDescending(d => d.LastWriteTimeUtc)
                .FirstOrDefault();
            folderRenameDetected = _previousSettingsFolder != null;
        }

        public void UpgradePreviuosVersionSettings()
        {
            if (folderRenameDetected)
                CopyFolder(_previousSettingsFolder, _currentSettingsFolder);
        }

        private static string GetCurrentSettingsFolder()
        {
            var userConfig = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.PerUserRoamingAndLocal).FilePath;
            // <settings folder>\<version>\user.config
            return Path.GetDirectoryName(Path.GetDirectoryName(userConfig));
        }

        private static void CopyFolder(DirectoryInfo source, string target)
        {
            Directory.CreateDirectory(target);
            foreach (var file in source.GetFiles())
                file.CopyTo(Path.Combine(target, file.Name), true);
            foreach (var folder in source.GetDirectories())
                CopyFolder(folder, Path.Combine(target, folder.Name));
        }
    }
}
