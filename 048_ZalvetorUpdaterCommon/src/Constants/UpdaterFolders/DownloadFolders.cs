/*
 * Folder names below the updater's root folder (set in the config file).
 */
namespace Zalvetor.Updater.Common.Constants.UpdaterFolders
{
    public static class DownloadFolders
    {
        /// <summary>Where downloaded packages are stored.</summary>
        public const string DownloadFolder = "Downloads";
    }
}
