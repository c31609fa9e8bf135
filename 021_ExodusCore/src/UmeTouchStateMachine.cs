/*
 * Builds and wires the Ume touch-screen state machine in the same shape as the Ufed one.
 * InitializeStates creates every state into a UmeGlobalStates collection, and ConfigureStates
 * links them to the SelectTransferType home page. Most operations exit to ProvideImei and then
 * Finished before returning home, while Diagnostics, Buyback and Flash go straight back. Exit
 * targets are chosen through delegates, which lets phone-to-phone transfers route to a separate
 * ProvideImeiBuyback and FinishedBuyback pair when the buyback-after-transfer setting allows it.
 * The web binding builder and credentials strategy from the creation data are used only to build
 * the buyback state.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Exodus.Connector;
using Exodus.Core.Helpers;
using Exodus.Core.States;
using Exodus.Core.States.Connect;
using Exodus.Core.States.Diagnostics;
using Exodus.Core.States.InitializationStates;
using Exodus.Core.States.Operations;
using Exodus.Core.States.Ume;
using Exodus.Core.States.Ume.Flash;
using Exodus.Core.States.Ume.InstallContent;
using Exodus.Core.States.Ume.PhoneToPhone;
using Exodus.Core.TaskUtils;
using Exodus.Core.Properties;
using Exodus.Types;
using Zalvetor.Exodus.Infrastructure.Events;
using Zalvetor.Exodus.Utilities;
using Zalvetor.Exodus.Utilities.WebRequestsBuilders.WebBinding;
using Zalvetor.Exodus.Utilities.WebRequestsBuilders.WebChannel;
using log4net;

namespace Exodus.Core
{
    public class UmeTouchStateMachine : CommonStateMachine<UmeGlobalStates>
    {
        /// <summary>
        /// The logger is named after the declaring type and is static and protected, so subclasses
        /// share it.
        /// </summary>
        protected readonly static ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private readonly IWebBindingBuilder _webBindingBuilder;
        private readonly ICredentialsStrategy _credentialsStrategy;

        /// <summary>
        /// Extends the common creation data with the two services the buyback state needs. The
        /// constructor below copies them into private fields.
        /// </summary>
        public class UmeTouchSmCreationData : StateMachineCreationData
        {
            public readonly IWebBindingBuilder WebBindingBuilder;
            public readonly ICredentialsStrategy CredentialsStrategy;


            public UmeTouchSmCreationData(Settings coreSettings, IAsyncService asyncService, IWebBindingBuilder webBindingBuilder, ICredentialsStrategy credentialsStrategy) :
                base(coreSettings, asyncService)
            {
                WebBindingBuilder = webBindingBuilder;
                CredentialsStrategy = credentialsStrategy;
            }
        }

        public UmeTouchStateMachine(UmeTouchSmCreationData creationData) : base(creationData)
        {
            _webBindingBuilder = creationData.WebBindingBuilder;
            _credentialsStrategy = creationData.CredentialsStrategy;
        }

        protected override IState GetStartState()
        {
            return States.Uninitialized;
        }

        protected override IState GetHomeState()
        {
            return States.SelectTransferType;
        }

        protected override IState GetExitState()
        {
            return States.Exit;
        }

        protected override UmeGlobalStates InitializeStates()
        {
            var superStateContext = CostructStateCreationData();

            // The culture name and the application version are each computed once here. Both are
            // passed to Diagnostics and to the buyback selector data.
            var currentCulture = GenesisIni.UserInterface.LanguageId.ToCultureInfo().ToString();

            var currentVersion = AssemblyHelpers.GetAppVersion().ToString();

            // The home page is built for Feature.Ume and carries the same first-page entry and
            // exit handlers as the Ufed machine, so each return to it resets the session.
            var selectTransferType = new StateSelectTransferType(superStateContext, Feature.Ume);
            selectTransferType.StateEntry += StateMachineFirstPageUtils.FirstPageEntry;
            selectTransferType.StateExit += StateMachineFirstPageUtils.FirstPageExit;

            // This one instance is shared by every state built from a data object, as well as by
            // Diagnostics and the buyback data. Flash is built from the context alone.
            var diagnosticsPhoneManager = new DiagnosticsPhoneManager();

            // Besides the shared services, the buyback selector data also receives the home page
            // state itself.
            var stateBuybackImplementationSelectorData = new StateBuybackImplementationSelectorData(
                superStateContext, _webBindingBuilder, _credentialsStrategy, currentCulture, currentVersion, diagnosticsPhoneManager,
                selectTransferType);

            // ProvideImei and ProvideImeiBuyback are separate instances of the same type, and so
            // are Finished and FinishedBuyback. The two Finished states differ only in the last
            // flag, true versus false.
            return new UmeGlobalStates
            {
                Uninitialized = new StateUninitialized(superStateContext),
                Initialize = new StateInitialize(superStateContext),
                Initialization = new SuperStateInitialization(superStateContext),
                SelectTransferType = selectTransferType,
                PhoneToPhone = new StatePhoneToPhone(new StatePhoneToPhoneData(superStateContext, diagnosticsPhoneManager)),
                Backup = new StateBackup(new StateBackupData(superStateContext, diagnosticsPhoneManager)),
                Restore = new StateRestore(new StateRestoreData(superStateContext, diagnosticsPhoneManager)),
                InstallContent = new StateInstallContent(new StateInstallContentData(superStateContext, diagnosticsPhoneManager)),
                Flash = new StateFlash(superStateContext),
                BackupFlashRestore = new StateBackupFlashRestore(new StateBackupFlashRestoreData(superStateContext, diagnosticsPhoneManager)),
                ProvideImei = new StateProvideImei(superStateContext, true),
                ProvideImeiBuyback = new StateProvideImei(superStateContext, true),
                Finished = new StateFinished(superStateContext, selectTransferType, true),
                FinishedBuyback = new StateFinished(superStateContext, selectTransferType, false),
                Diagnostics = new StateDiagnostics2(
                    new StateDiagnostics2CreationData(superStateContext, currentCulture, currentVersion, () => "Diagnostics", Side.PC, diagnosticsPhoneManager)),
                PhoneMaintenance = new StatePhoneMaintenance(new StatePhoneMaintenanceData(superStateContext, diagnosticsPhoneManager)),
                Buyback = new StateBuybackImplementationSelector(stateBuybackImplementationSelectorData),
                PhoneWipe = new StateWipeOrFlash(new StateWipeOrFlashData(superStateContext, diagnosticsPhoneManager)),
                Exit = new StateExit(superStateContext),
            };
        }


        protected override void ConfigureStates()
        {
            var states = States;
            // Initialization runs in a fixed chain: Uninitialized, Initialize, Initialization,
            // then the home page, each step taken on its own completion trigger.
            SM.Configure(states.Uninitialized).Permit(StateMachineTriggers.Initialize, states.Initialize);
            SM.Configure(states.Initialize).Permit(StateInitialize.InitializationCompleted, states.Initialization);

            SM.Configure(states.Initialization).Permit(SuperStateInitialization.InitializationCompleted,
                                                       states.SelectTransferType);

            // The link-type triggers Skip and None are accepted alongside completion and failure.
            // Backup therefore leaves toward ProvideImei on any of the four.
            var allowedTriggers = new List<Trigger>
            {
                StateBackup.BackupCompleted,
                StateBackup.BackupFailed,
                StateConnectLinkType.Skip,
                StateEvaluateLinkType.None
            };

            Configure(StateSelectTransferTypeTriggers.Backup, states.Backup, allowedTriggers);

            Configure(StateSelectTransferTypeTriggersKiosk.Restore, states.Restore, StateRestore.RestoreCompleted);

            Configure(StateSelectTransferTypeTriggersUme.Maintenance, states.PhoneMaintenance, StatePhoneMaintenance.MaintenanceCompleted);
            Configure(StateSelectTransferTypeTriggersUme.Wipe, states.PhoneWipe, StateWipeOrFlash.Done);

            // BackupFlashRestore goes on to ProvideImei whether it ends with Abort or with Done.
            var triggers = new Trigger[] { StateBackupFlashRestore.Abort, StateBackupFlashRestore.Done };
            Configure(StateSelectTransferTypeTriggersUme.BackupFlashRestore, states.BackupFlashRestore, triggers);

            // Phone-to-phone gets its own wiring because its exit target can depend on the buyback
            // setting.
            ConfigurePhoneToPhone(states);

            // Both the normal and the SMS completion trigger end the install and lead to
            // ProvideImei.
            var stateInstallContentTriggers = new Trigger[]
            {
                StateInstallContent.InstallContentCompleted,
                StateInstallContent.SMSInstallContentCompleted
            };
            Configure(StateSelectTransferTypeTriggersUme.InstallContent, states.InstallContent, stateInstallContentTriggers);

            // Diagnostics, Buyback and Flash are wired directly rather than through Configure.
            // They return straight home and set no results on any Finished state.
            SM.Configure(states.SelectTransferType).Permit(StateSelectTransferTypeTriggersUme.Diagnostics, states.Diagnostics);
            SM.Configure(states.Diagnostics).Permit(StateDiagnostics2.DiagnosticsCompleted, states.SelectTransferType);

            SM.Configure(states.SelectTransferType).Permit(StateSelectTransferTypeTriggersUme.Buyback, states.Buyback);
            SM.Configure(states.Buyback).Permit(StateBuybackImplementationSelector.Done, states.SelectTransferType);

            SM.Configure(states.SelectTransferType).Permit(StateSelectTransferTypeTriggersUme.Flash, states.Flash);
            // Flash returns home on StateDoFlash.FlashingDone, a trigger declared on a different
            // class than StateFlash.
            SM.Configure(states.Flash).Permit(StateDoFlash.FlashingDone, states.SelectTransferType);

            SM.Configure(states.ProvideImei).Permit(StateProvideImei.ImeiProvided, States.Finished);
            SM.Configure(states.Finished).Permit(StateFinished.Done, states.SelectTransferType);
            // FinishedBuyback leads on to Buyback rather than home, and Buyback then returns home
            // on its own Done trigger. ProvideImeiBuyback only gets its outgoing transition in
            // ConfigurePhoneToPhone.
            SM.Configure(states.FinishedBuyback).Permit(StateFinished.Done, states.Buyback);
        }

        /// <summary>
        /// A single exit trigger is wrapped in a list and passed to the overload below.
        /// </summary>
        void Configure(Trigger trigger, IStateOperationBase state, Trigger stateExitTrigger)
        {
            Configure(trigger, state, new List<Trigger> { stateExitTrigger });
        }

        /// <summary>
        /// The fixed targets ProvideImei and Finished are still passed as delegates, so the
        /// five-argument Configure can treat every operation the same way.
        /// </summary>
        private void Configure(Trigger trigger, IStateOperationBase state, IEnumerable<Trigger> stateExitTriggers)
        {
            Configure(
                trigger,
                state,
                stateExitTriggers,
                () => States.ProvideImei,
                () => States.Finished);
        }

        /// <summary>
        /// Configures transitions in global state machine from select page.
        /// </summary>
        /// <param name="states">States collection</param>
        private void ConfigurePhoneToPhone(UmeGlobalStates states)
        {
            var phoneToPhoneState = states.PhoneToPhone;

            // Both selectors are delegates, so the choice between the plain and buyback states is
            // made each time they are called. The setting is read at that moment rather than once
            // during configuration.
            Func<IState> sendTargetImeiState = null;
            Func<StateFinished> targetFinishedState = null;

            // Buyback routing is wired only when the supported transfer types include PhoneToPhone
            // or PhoneToPhoneBidi. Otherwise the selectors always return the plain ProvideImei and
            // Finished.
            var phoneToPhoneBidi = states.PhoneToPhone.Context.Settings.SupportedTransferTypes.Contains(TransferType.PhoneToPhone) ||
                          states.PhoneToPhone.Context.Settings.SupportedTransferTypes.Contains(TransferType.PhoneToPhoneBidi);

            if (phoneToPhoneBidi)
            {
                // For example, with routing enabled and AllowFeature_BuybackAfterTransfer true,
                // PhoneToPhoneCompleted leads to ProvideImeiBuyback and the results go to
                // FinishedBuyback. ImeiProvided then leads to FinishedBuyback and Done to Buyback.
                // With the setting false, the path is ProvideImei, Finished, then home.
                sendTargetImeiState = () =>
                    IsBuybackAfterTransferAllowedInUserSettings(states)
                    ? states.ProvideImeiBuyback : states.ProvideImei;

                targetFinishedState = () =>
                    IsBuybackAfterTransferAllowedInUserSettings(states)
                    ? states.FinishedBuyback : states.Finished;

                // ProvideImeiBuyback gets its ImeiProvided transition only in this branch.
                SM.Configure(states.ProvideImeiBuyback).
                        Permit(StateProvideImei.ImeiProvided, states.FinishedBuyback);
            }
            else
            {
                sendTargetImeiState = () => states.ProvideImei;
                targetFinishedState = () => states.Finished;
            }

            // Any of these five triggers ends the transfer, including the backup failure and the
            // two link-type outcomes.
            var triggers = new Trigger[]
            {
                StatePhoneToPhone.PhoneToPhoneCompleted,
                StatePhoneToPhone.RestoreCompleted,
                StatePhoneToPhone.BackupFailed,
                StateConnectLinkType.Skip,
                StateEvaluateLinkType.None
            };

            Configure(
                StateSelectTransferTypeTriggersKiosk.PhoneToPhone,
                phoneToPhoneState,
                triggers,
                sendTargetImeiState,
                targetFinishedState);
        }

        /// <summary>
        /// Reads the setting through the PhoneToPhone state's context. Each call logs the current
        /// machine state and the value at debug level.
        /// </summary>
        private bool IsBuybackAfterTransferAllowedInUserSettings(UmeGlobalStates states)
        {
            bool result = states.PhoneToPhone.Context.Settings.AllowFeature_BuybackAfterTransfer;
            _log.DebugFormat("State {0} is checking AllowFeature_BuybackAfterTransfer: {1}", base.SM.State, result);
            return result;
        }

        void Configure(Trigger trigger,
                       IStateOperationBase state,
                       IEnumerable<Trigger> stateExitTriggers,
                       Func<IState> toStateSelector,
                       Func<StateFinished> finishedSelector)
        {
            // Makes the operation reachable from the home page on its own trigger.
            SM.Configure(States.SelectTransferType).Permit(trigger, state);
            foreach (var stateExitTrigger in stateExitTriggers)
            {
                // PermitDynamic is given the selector itself, so the target is resolved when the
                // exit trigger fires, not here.
                SM.Configure(state).PermitDynamic(stateExitTrigger, toStateSelector);
            }

            // finishedSelector is called on exit, and both selectors read the same setting. The
            // results therefore land on the Finished variant that matches the chosen ProvideImei
            // variant.
            SM.Configure(state).OnExit(() => { finishedSelector().SetTransferResults(state.Success, state.TransferSummaryMessage, state.Exception); });
        }
    }

    /// <summary>
    /// Holds one field per state, including the separate buyback instances of ProvideImei and
    /// Finished. InitializeStates fills every field.
    /// </summary>
    public class UmeGlobalStates : StateCollection
    {
        public StateUninitialized Uninitialized;
        public StateInitialize Initialize;
        public SuperStateInitialization Initialization;
        public StateProvideImei ProvideImei;
        public StateProvideImei ProvideImeiBuyback;
        public StateFinished Finished;
        public StateFinished FinishedBuyback;
        public StateSelectTransferType SelectTransferType;
        public StatePhoneToPhone PhoneToPhone;
        public StateBackup Backup;
        public StateRestore Restore;
        public StateInstallContent InstallContent;
        public StateFlash Flash;
        public StateBackupFlashRestore BackupFlashRestore;
        public StateDiagnostics2 Diagnostics;
        public StatePhoneMaintenance PhoneMaintenance;
        public StateBuybackImplementationSelector Buyback;
        public StateWipeOrFlash PhoneWipe;
        public StateExit Exit;
    }
}
