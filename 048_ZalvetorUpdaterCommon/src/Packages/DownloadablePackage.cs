/*
 * One package that the update server's manifest offers: FileName is relative to the
 * environment's folder on the server.
 */
namespace Zalvetor.Updater.Common.Packages
{
    public class DownloadablePackage
    {
        public string Name { get; set; }

        public string Version { get; set; }

        public string FileName { get; set; }
    }
}
