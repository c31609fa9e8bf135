/*
 * The manifest.json that the update server serves per environment, for example
 * {"Version":"1.0.0","Packages":[{"Name":"Exodus","Version":"1.0.0","FileName":"Exodus-1.0.0.zip"}]}
 */
using Zalvetor.Updater.Common.Packages;

namespace Zalvetor.Updater.Libary.Models
{
    public class UpdateResponse : IUpdateResponse
    {
        public string Version { get; set; }

        public DownloadablePackage[] Packages { get; set; } = new DownloadablePackage[0];
    }
}
