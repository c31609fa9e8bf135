/*
 * The update server serves one folder per environment, holding manifest.json and the package
 * files it names: <server>/<environment>/manifest.json and <server>/<environment>/<FileName>.
 */
using System;
using System.IO;
using System.Net;
using Newtonsoft.Json;
using Zalvetor.Updater.Common;
using Zalvetor.Updater.Common.Log;
using Zalvetor.Updater.Common.Packages;
using Zalvetor.Updater.Libary.Configuration;
using Zalvetor.Updater.Libary.Models;

namespace Zalvetor.Updater.Libary.Cloud
{
    public class CloudManager : ICloudManager
    {
        private readonly IConfiguration _configuration;

        public CloudManager(IConfiguration configuration)
        {
            _configuration = configuration;
        }

        public IUpdateResponse CheckForUpdates(UpdaterProcessType environment)
        {
            Uri manifest = EnvironmentUri(environment, "manifest.json");
            ServiceLogger.Log.Debug($"Checking for updates at {manifest}");
            using (var client = new WebClient())
            {
                var response = JsonConvert.DeserializeObject<UpdateResponse>(client.DownloadString(manifest));
                ServiceLogger.Log.Debug($"Release {response.Version} offers {response.Packages.Length} package(s)");
                return response;
            }
        }

        public string DownloadPackage(DownloadablePackage package, UpdaterProcessType environment, string folder)
        {
            string path = Path.Combine(folder, Path.GetFileName(package.FileName));
            string partPath = path + ".part";
            try
            {
                using (var client = new WebClient())
                    client.DownloadFile(EnvironmentUri(environment, package.FileName), partPath);
                File.Move(partPath, path);
                return path;
            }
            finally
            {
                File.Delete(partPath);
            }
        }

        private Uri EnvironmentUri(UpdaterProcessType environment, string file) =>
            new Uri(new Uri(_configuration.ServerAddress.TrimEnd('/') + "/"), $"{environment}/{file}");
    }
}
