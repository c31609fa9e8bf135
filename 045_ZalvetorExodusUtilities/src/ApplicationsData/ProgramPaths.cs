/*
 * The folders where the program keeps its data, per user and shared by all users of the machine,
 * under <group>\<application> of the application-data folders. ProgramPathsFactory picks the
 * layout: when updates come through the central update service (CSMS), downloaded updates go to
 * the group's shared folder, where that service picks them up.
 */
using System;
using System.IO;

namespace Zalvetor.Exodus.Utilities.ApplicationsData
{
    public class ProgramPaths
    {
        private readonly string _updateDownloadFolder;

        public ProgramPaths(string userRoot, string commonRoot, string groupName, string appName, bool updateViaCsms)
        {
            ExodusAppDataPath = Path.Combine(userRoot, groupName, appName);
            CommonExodusAppDataPath = Path.Combine(commonRoot, groupName, appName);
            _updateDownloadFolder = updateViaCsms
                ? Path.Combine(commonRoot, groupName, "Updates")
                : Path.Combine(CommonExodusAppDataPath, "Updates");
        }

        public string ExodusAppDataPath { get; private set; }

        public string CommonExodusAppDataPath { get; private set; }

        public string PathCommonPersistentFolder
        {
            get { return Ensure(Path.Combine(CommonExodusAppDataPath, "Persistent")); }
        }

        public string PathAppLogsFolder
        {
            get { return Ensure(Path.Combine(CommonExodusAppDataPath, "Logs")); }
        }

        /// <summary>Where the content packs that the MCD client downloads are kept.</summary>
        public string PathMcdContentFolder
        {
            get { return Ensure(Path.Combine(CommonExodusAppDataPath, "MCD")); }
        }

        public string BrandingPath
        {
            get { return Path.Combine(CommonExodusAppDataPath, "Branding"); }
        }

        public string PathUpdateDownloadFolder
        {
            get { return Ensure(_updateDownloadFolder); }
        }

        private static string Ensure(string folder)
        {
            Directory.CreateDirectory(folder);
            return folder;
        }
    }

    public static class ProgramPathsFactory
    {
        public static ProgramPaths GetProgramPaths(bool updateViaCsms, string groupName, string appName)
        {
            return new ProgramPaths(
                Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                groupName, appName, updateViaCsms);
        }
    }
}
