using System;
using System.IO;
using Exodus.Core.Configuration;
using Exodus.Types;
using log4net;
using Xunit;

namespace Exodus.Core.Tests
{
    public class LoggingConfigurationTests
    {
        /// <summary>
        /// The start-up's logging step (StartupInitializer.SetupLogging) with the log_config.xml that 019 ships,
        /// read from the program's folder as the start-up's SetCurrentDir leaves it.
        /// </summary>
        [Fact]
        public void ConfigureLogging_WithTheShippedConfiguration_WritesTheApplicationLog()
        {
            string launchFolder = Directory.GetCurrentDirectory();
            Directory.SetCurrentDirectory(Path.GetDirectoryName(typeof(LoggingConfigurationTests).Assembly.Location));
            SharedAppData.InitProgramPaths("Zalvetor", "Exodus");
            try
            {
                LoggingConfiguration.ConfigureLogging(ApplicationType.Retail, false);
            }
            finally
            {
                Directory.SetCurrentDirectory(launchFolder);
            }
            string marker = "logging-test-" + Guid.NewGuid();
            LogManager.GetLogger(typeof(LoggingConfigurationTests)).Info(marker);

            string log = Path.Combine(SharedAppData.ProgramPaths.PathAppLogsFolder, "Retail.log");
            using (var reader = new StreamReader(new FileStream(log, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                Assert.Contains(marker, reader.ReadToEnd());
        }
    }
}
