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
        internal static UmeTouchStateMachine StartMachine()
        {
            Register();
            var asyncService = new AsyncService(() => null, LogManager.GetLogger(typeof(AsyncService)));
            var machine = new UmeTouchStateMachine(new UmeTouchStateMachine.UmeTouchSmCreationData(Settings.Default, asyncService, null, null));
            machine.Init();
            machine.Run();
            return machine;
        }

        internal static void Register()
        {
            // The registrations of the main program's start-up (StartupInitializer.ConfigureDependencyInjection).
            Zalvetor.Exodus.Utilities.Unity.Instance.RegisterType<IEventAggregator, EventAggregator>(new ContainerControlledLifetimeManager());
            Zalvetor.Exodus.Utilities.Unity.Instance.RegisterInstance<IDevicesConfigurator>(DevicesConfigurator.Instance);
            DevicesConfigurator.Instance.Configure(Zalvetor.Exodus.Utilities.Unity.Instance);
            Configuration.SharedAppData.InitProgramPaths("Zalvetor", "Exodus");
            Settings.Features = new Features.AppFeatures();
            UsersManagement.UsersManagment.Initialize(false, UsersManagement.Permission.Edit, UsersManagement.Permission.View);
            // The main window's part: the port lights (none on this unit).
            PortIndication.PortIndicatorFactory.RegisterDefaultPortIndicator<NoPortLights>();
        }

        /// <summary>
        /// Runs the start-up to the home page: StateInitialize, the initialization super-state, and the optional
        /// modules page, which goes on once its page is connected.
        /// </summary>
        internal static StateSelectTransferType StartToHomePage(IStateMachine machine)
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
        public void WithoutLicence_StartsAndLandsOnHomePageWhoseChoicesAreOfferedAndRefused()
        {
            var machine = StartMachine();

            var home = StartToHomePage(machine);

            Assert.True(machine.IsInStateOfFirstPage());
            // The retail home page's buttons (PageSelectTransferType): each shows when the shipped list holds its
            // transfer type; a press asks the state, which refuses the licensed operations.
            var choices = new[]
            {
                new { Trigger = StateSelectTransferTypeTriggersKiosk.PhoneToPhone, Type = TransferType.PhoneToPhoneTransfer },
                new { Trigger = StateSelectTransferTypeTriggers.Backup, Type = TransferType.Backup },
                new { Trigger = StateSelectTransferTypeTriggersKiosk.Restore, Type = TransferType.Restore },
                new { Trigger = StateSelectTransferTypeTriggersUme.BackupFlashRestore, Type = TransferType.PhoneToPhoneRestore },
                new { Trigger = StateSelectTransferTypeTriggersUme.InstallContent, Type = TransferType.InstallContent },
                new { Trigger = StateSelectTransferTypeTriggersUme.Maintenance, Type = TransferType.Maintenance },
                new { Trigger = StateSelectTransferTypeTriggersUme.Buyback, Type = TransferType.Buyback },
                new { Trigger = StateSelectTransferTypeTriggersUme.Wipe, Type = TransferType.Wipe },
            };
            foreach (var choice in choices)
            {
                Assert.Contains(choice.Type, home.Context.Settings.SupportedTransferTypes);
                Assert.Equal(StateSelectTransferType.SelectTransferTypeErrorCodes.NoLicense, home.SelectTransferType(choice.Trigger, choice.Type));
                Assert.Same(home, machine.CurrentState);
            }
            // Diagnostics asks a licence of version 5 or later; below that, the settings allow it.
            Assert.Contains(TransferType.Diagnostics, home.Context.Settings.SupportedTransferTypes);
            Assert.Equal(StateSelectTransferType.SelectTransferTypeErrorCodes.OK, home.CanSelectTransferType(TransferType.Diagnostics));
        }

        [Fact]
        public void WithoutLicence_ExtractionHomePagesRefuseEveryExtraction()
        {
            Register();
            Zalvetor.UFEDPermissionManager.Managers.UsersManager.Login();
            var creationData = new StateMachineCreationData(Settings.Default, new AsyncService(() => null, LogManager.GetLogger(typeof(AsyncService))));

            // The two extraction machines of App.InitStateMachine; the buttons of their home pages
            // (PageSelectExtractionType and its _Aware form): extract the phone, collect the SIM.
            IStateMachine machine = null;
            StateSelectTransferType home = null;
            foreach (var create in new System.Func<IStateMachine>[] { () => new UfedNewFlowStateMachine(creationData), () => new AwareStateMachine(creationData) })
            {
                machine = create();
                machine.Init();
                machine.Run();
                home = StartToHomePage(machine);

                Assert.Equal(StateSelectTransferType.SelectTransferTypeErrorCodes.NoLicense,
                    home.SelectTransferType(StateSelectTransferTypeTriggers.Backup, TransferType.Backup));
                Assert.Equal(StateSelectTransferType.SelectTransferTypeErrorCodes.NoLicense,
                    home.SelectTransferType(StateSelectTransferTypeTriggersUfed.ExtractSim, TransferType.ExtractSim));
                Assert.Same(home, machine.CurrentState);
            }

            // The aware home page also starts the extraction of the phone it detects.
            Assert.IsType<States.Ufed.StateSelectExtractTypeAware>(home).AutodetectPhone();
            Assert.Same(home, machine.CurrentState);
        }

        /// <summary>
        /// Walks the device selection as its pages do, taking the first choice on each page.
        /// </summary>
        internal static void SelectFirstDevice(UmeTouchStateMachine machine)
        {
            for (int step = 0; step < 10 && machine.CurrentState is StateWithUi; step++)
            {
                var state = machine.CurrentState;
                if (state is StateSelectOperator)
                {
                    ((StateSelectOperator)state).IgnoreOperator();
                }
                else if (state is StateSelectFamilyBase)
                {
                    var family = (StateSelectFamilyBase)state;
                    System.Collections.Generic.IList<IPhoneFamily> families = null;
                    family.AllowedFamiliesReady += list => families = list;
                    family.StartPrepareAllowedFamilies();
                    WaitWhile(() => families == null);
                    family.ChooseFamily(System.Linq.Enumerable.First(families, f => !f.IsDeviceToolsFamily() && !f.IsSimReaderFamily()));
                }
                else if (state is StateSelectModel)
                {
                    var model = (StateSelectModel)state;
                    model.ChoosePhoneModelsContainer(model.GetAllowedModelsContainers()[0]);
                }
                else if (state is StateSelectSubModel)
                {
                    var subModel = (StateSelectSubModel)state;
                    subModel.SelectModel(subModel.PhoneModelsContainer.PhoneModels[0]);
                }
                else if (state is StateSelectLink)
                {
                    var link = (StateSelectLink)state;
                    link.SelectLink(link.GetLinks()[0]);
                }
                else if (state is StateSelectMemory)
                {
                    var memory = (StateSelectMemory)state;
                    memory.SetSelectionResults(memory.GetSupportedMemoryTypes());
                }
                else if (state is StateSelectImplementator)
                {
                    var implementator = (StateSelectImplementator)state;
                    implementator.SelectImplementator(implementator.GetImplementatorsInfo()[0]);
                }
                else
                {
                    return;
                }
            }
        }

        internal static void WaitWhile(System.Func<bool> condition)
        {
            var until = System.DateTime.Now.AddSeconds(20);
            while (condition() && System.DateTime.Now < until)
            {
                System.Threading.Thread.Sleep(20);
            }
        }

        private class NoPortLights : PortIndication.BasePortIndicator
        {
            public override System.Collections.Generic.IEnumerable<PortIndication.IndicatedPort> InternalSetPortIndicationStatus(
                PortIndication.PortIndicationStatus portIndicationStatus, bool swapSourceTarget, params PortIndication.IndicatedPort[] indicatedPorts)
            {
                return new PortIndication.IndicatedPort[0];
            }
        }

        /// <summary>
        /// The transfer page's part: answers every question with its first key.
        /// </summary>
        private class NoUi : IUICallback
        {
            public VirtualKey ShowMessageBox(Side side, UIString title, UIString message, ButtonInfo[] keys, Connector.HelpProvider helpProvider, bool beep = false)
            {
                return keys != null && keys.Length > 0 ? keys[0].virtualKey : default(VirtualKey);
            }

            public void ShowHelp(UIString title, Connector.HelpProvider helpProvider, bool beep)
            {
            }

            public Connector.IMultimediaOperationDialog GetMMOperationDialog(Side side)
            {
                return null;
            }
        }
    }
}
