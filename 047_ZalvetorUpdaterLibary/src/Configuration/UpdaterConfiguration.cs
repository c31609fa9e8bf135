/*
 * Reads the updater's settings from the appSettings of the service's config file. A relative
 * root folder is taken from the program's folder.
 */
using System;
using System.Configuration;
using System.Globalization;
using System.IO;
using Zalvetor.Updater.Common;

namespace Zalvetor.Updater.Libary.Configuration
{
    public class UpdaterConfiguration : IConfiguration
    {
        public UpdaterProcessType Environment =>
            (UpdaterProcessType)Enum.Parse(typeof(UpdaterProcessType), Setting("UpdaterEnvironment"), true);

        public string ServerAddress => Setting("UpdateServerAddress");

        public string RootFolder => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Setting("UpdaterRootFolder"));

        public TimeSpan CheckInterval =>
            TimeSpan.FromMinutes(double.Parse(Setting("UpdateCheckIntervalMinutes"), CultureInfo.InvariantCulture));

        private static string Setting(string key) =>
            ConfigurationManager.AppSettings[key]
            ?? throw new ConfigurationErrorsException($"The setting {key} is missing from the config file.");
    }
}
