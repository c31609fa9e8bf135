using Exodus.Core.Properties;
using Exodus.Core.States;
using Exodus.Core.States.InitializationStates;
using Exodus.Types;
using log4net;
using Microsoft.Practices.Unity;
using Xunit;
using Zalvetor.Exodus.Devices;
using Zalvetor.Exodus.Infrastructure.Events;

namespace Exodus.Core.Tests
{
    /// <summary>
    /// The retail state machine as the main program builds and drives it (App.InitStateMachine, then
    /// StateInitialize.Initialize, then RunSystem once the pages exist), on a unit with no licence and no phone.
    /// </summary>
    public class StateMachineTests
    {
        private static UmeTouchStateMachine StartMachine()
        {
            // The registrations of the main program's start-up (StartupInitializer.ConfigureDependencyInjection).
            Zalvetor.Exodus.Utilities.Unity.Instance.RegisterType<IEventAggregator, EventAggregator>(new ContainerControlledLifetimeManager());
            Zalvetor.Exodus.Utilities.Unity.Instance.RegisterInstance<IDevicesConfigurator>(DevicesConfigurator.Instance);
            DevicesConfigurator.Instance.Configure(Zalvetor.Exodus.Utilities.Unity.Instance);

            var asyncService = new AsyncService(() => null, LogManager.GetLogger(typeof(AsyncService)));
            var machine = new UmeTouchStateMachine(new UmeTouchStateMachine.UmeTouchSmCreationData(Settings.Default, asyncService, null, null));
            machine.Init();
            machine.Run();
            return machine;
        }

        /// <summary>
        /// Runs the start-up to the home page: StateInitialize, the initialization super-state, and the optional
        /// modules page, which goes on once its page is connected.
        /// </summary>
        private static StateSelectTransferType StartToHomePage(UmeTouchStateMachine machine)
        {
            var init = Assert.IsType<StateInitialize>(machine.CurrentState);
            Assert.True(init.Initialize(StateInitialize.LaunchType._Normal, false));
            Assert.Equal(StateInitialize.InitError.None, init.ErrorCode);

            init.RunSystem();
            var optionalModules = Assert.IsAssignableFrom<StateInitOptionalModules>(machine.CurrentState);
            optionalModules.AfterUIConnected();

            return Assert.IsAssignableFrom<StateSelectTransferType>(machine.CurrentState);
        }

        [Fact]
        public void WithoutLicence_StartsAndLandsOnHomePageThatRefusesLicensedOperations()
        {
            var machine = StartMachine();

            var home = StartToHomePage(machine);

            Assert.True(machine.IsInStateOfFirstPage());
            Assert.Equal(StateSelectTransferType.SelectTransferTypeErrorCodes.NoLicense,
                home.SelectTransferType(StateSelectTransferTypeTriggers.Backup, TransferType.Backup));
            Assert.Same(home, machine.CurrentState);
        }

        [Fact]
        public void SelectingATransferType_FiresItsTrigger_AndHomeReturns()
        {
            var machine = StartMachine();
            var home = StartToHomePage(machine);

            // Saving the logs needs no licence; it runs the backup flow.
            Assert.Equal(StateSelectTransferType.SelectTransferTypeErrorCodes.OK,
                home.SelectTransferType(StateSelectTransferTypeTriggers.Backup, TransferType.Logs));

            Assert.Same(StateSelectTransferTypeTriggers.Backup, home.Context.TransferTypeSelection.Trigger);
            var firstPage = Assert.IsAssignableFrom<SelectDeviceSubstateBase>(machine.CurrentState);
            Assert.Equal(Side.Source, firstPage.Side);
            Assert.False(machine.IsInStateOfFirstPage());

            Assert.True(machine.CurrentState.GoHome());
            Assert.Same(home, machine.CurrentState);
        }
    }
}
