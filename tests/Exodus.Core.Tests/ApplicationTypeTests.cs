using System.Configuration;
using Exodus.Core.Properties;
using Exodus.Core.States;
using Exodus.Types;
using log4net;
using Xunit;

namespace Exodus.Core.Tests
{
    /// <summary>
    /// The ApplicationType of the program's config, read as the settings read it from the .config file.
    /// </summary>
    public class ApplicationTypeTests
    {
        private static ApplicationType FromConfig(string value)
        {
            return (ApplicationType)new SettingsPropertyValue(Settings.Default.Properties["ApplicationType"]) { SerializedValue = value }.PropertyValue;
        }

        /// <summary>
        /// App.InitStateMachine (019, WPF: it does not load under Mono, so its choice is made here as it makes it)
        /// builds an extraction machine only for ApplicationType.UfedTouch: AwareStateMachine with
        /// EnableAutodetectOnSelectTransferTypeState, UfedNewFlowStateMachine without. StartupInitializer asserts that
        /// a unit with the setting is Ufed.
        /// </summary>
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void ExtractionProductConfig_IsTheTypeAppBuildsTheExtractionMachineFor(bool autodetect)
        {
            var settings = Settings.Default;
            var savedType = settings.ApplicationType;
            var savedAutodetect = settings.EnableAutodetectOnSelectTransferTypeState;
            settings["ApplicationType"] = FromConfig("UfedTouch");
            settings["EnableAutodetectOnSelectTransferTypeState"] = autodetect;
            try
            {
                Assert.Equal(ApplicationType.UfedTouch, settings.ApplicationType); // App's choice
                Assert.Equal(ApplicationType.Ufed, settings.ApplicationType); // StartupInitializer's assertion

                StateMachineTests.Register();
                Zalvetor.UFEDPermissionManager.Managers.UsersManager.Login();
                var creationData = new StateMachineCreationData(settings, new AsyncService(() => null, LogManager.GetLogger(typeof(AsyncService))));
                UfedTouchStateMachine machine = autodetect ? new AwareStateMachine(creationData) : new UfedNewFlowStateMachine(creationData);
                machine.Init();
                machine.Run();

                var home = StateMachineTests.StartToHomePage(machine);
                Assert.Equal(autodetect, home is States.Ufed.StateSelectExtractTypeAware);
            }
            finally
            {
                settings["ApplicationType"] = savedType;
                settings["EnableAutodetectOnSelectTransferTypeState"] = savedAutodetect;
            }
        }

        /// <summary>
        /// 019's CachingWindow builds the cache with CacheBuilder.Create(ApplicationType); App's start then looks for
        /// the families cache (SuperStateInitialization.CacheFilesFound), which UmeCacheBuilder writes.
        /// </summary>
        [Fact]
        public void ShippedApplicationType_GetsTheCacheBuilderThatWritesTheFamiliesCache()
        {
            Assert.IsType<CacheBuilder.UmeCacheBuilder>(CacheBuilder.CacheBuilder.Create(FromConfig("UmeTouch")));
        }
    }
}
