/*
 * Runs the updater: at start and then at each check interval it asks the update server what the
 * configured environment offers and hands the packages to the updater made for that environment.
 * The updaters live in plug-in assemblies (Zalvetor.Updater.*.dll) beside this one and are found
 * by their Updater attribute.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using Zalvetor.Updater.Common;
using Zalvetor.Updater.Common.Log;
using Zalvetor.Updater.Libary.Cloud;
using Zalvetor.Updater.Libary.Configuration;
using Zalvetor.Updater.Libary.Models;

namespace Zalvetor.Updater.Libary
{
    public class UpdaterBootstrapper
    {
        private readonly IConfiguration _configuration;
        private readonly ICloudManager _cloudManager;
        private readonly object _cycleLock = new object();
        private Timer _timer;

        public UpdaterBootstrapper() : this(new UpdaterConfiguration())
        {
        }

        public UpdaterBootstrapper(IConfiguration configuration)
        {
            _configuration = configuration;
            _cloudManager = new CloudManager(configuration);
        }

        public void Start()
        {
            ServiceLogger.Log.Debug($"Updater starts for {_configuration.Environment} at {_configuration.ServerAddress}, every {_configuration.CheckInterval}");
            _timer = new Timer(_ => CheckAndDownload(), null, TimeSpan.Zero, _configuration.CheckInterval);
        }

        public void Stop()
        {
            _timer?.Dispose();
            _timer = null;
            // Waits for a cycle that is running.
            lock (_cycleLock)
                ServiceLogger.Log.Debug("Updater stopped");
        }

        /// <returns>The folder the packages were downloaded to, or <see langword="null"/> if none was.</returns>
        internal string CheckAndDownload()
        {
            if (!Monitor.TryEnter(_cycleLock))
                return null;
            try
            {
                IUpdateResponse response = _cloudManager.CheckForUpdates(_configuration.Environment);
                if (response.Packages.Length == 0)
                    return null;
                return CreateUpdater(response).Download(response.Packages);
            }
            catch (Exception ex)
            {
                ServiceLogger.Log.Error("The update check failed", ex);
                return null;
            }
            finally
            {
                Monitor.Exit(_cycleLock);
            }
        }

        internal UpdaterBase CreateUpdater(IUpdateResponse response)
        {
            string folder = Path.GetDirectoryName(typeof(UpdaterBootstrapper).Assembly.Location);
            foreach (string file in Directory.GetFiles(folder, "Zalvetor.Updater.*.dll"))
            {
                foreach (Type type in Assembly.LoadFrom(file).GetTypes())
                {
                    var attribute = (UpdaterAttribute)Attribute.GetCustomAttribute(type, typeof(UpdaterAttribute));
                    if (attribute?.UpdateType == _configuration.Environment && typeof(UpdaterBase).IsAssignableFrom(type))
                        return (UpdaterBase)Activator.CreateInstance(type, response, _configuration, _cloudManager);
                }
            }
            throw new InvalidOperationException($"No updater for {_configuration.Environment} in {folder}");
        }
    }
}
