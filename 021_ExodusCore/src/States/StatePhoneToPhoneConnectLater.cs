/*
 * Defines a phone-to-phone super state that backs up the source, then connects the target, then
 * restores, along with two shared base classes. OperationSuperState forwards the summary message,
 * the success flag and the exception to a state that the subclass picks. StateBackupBase begins at
 * source device selection and reports through its backup state. The construction data carries a
 * diagnostics phone manager, and the target-connect state reads that manager's connection result
 * lazily.
 */
using System;
using Zalvetor.Exodus.Infrastructure;
using Exodus.Connector;
using Exodus.Core.States.Connect;
using Exodus.Core.States.Diagnostics;
using Exodus.Core.States.Operations;
using Exodus.Core.States.Ume;
using Exodus.Types;
using StateDoBackup = Exodus.Core.States.Operations.StateDoBackup;
using StateDoRestore = Exodus.Core.States.Operations.StateDoRestore;

namespace Exodus.Core.States
{
    #region StatePhoneToPhoneConnectLaterStates

    /// <summary>
    /// Internal states collection
    /// </summary>
    public class StatePhoneToPhoneConnectLaterStates : StateCollection
    {
        /// <summary>
        /// Filled in by StatePhoneToPhoneConnectLater.InitializeStates. The three states form the
        /// chain backup, then connect target, then restore.
        /// </summary>
        public StateDoBackup DoBackup;

        public StateConnectTargetOnly ConnectTarget;

        public StateDoRestore DoRestore;
    }

    #endregion

    #region StatePhoneToPhoneConnectLaterData

    public class StatePhoneToPhoneConnectLaterData : SuperStateConstructionData
    {
        /// <summary>
        /// Read through a lambda by the target-connect state, not at construction time.
        /// </summary>
        public readonly IDiagnosticsPhoneManager DiagnosticsPhoneManager;

        public StatePhoneToPhoneConnectLaterData(SuperStateConstructionData baseData, IDiagnosticsPhoneManager diagnosticsPhoneManager)
            : base(baseData)
        {
            DiagnosticsPhoneManager = diagnosticsPhoneManager;
        }
    }

    #endregion

    /// <summary>
    /// Every read of the three result properties calls GetResultsReportingState again, so the
    /// reporting state can change as the flow advances.
    /// </summary>
    public abstract class OperationSuperState<TStates, TCreationData> : SuperStateStalessImplementation<TStates, TCreationData>, IStateOperationBase
        where TStates : StateCollection
        where TCreationData : SuperStateConstructionData
    {
        protected OperationSuperState(TCreationData stateConstructionData)
            : base(stateConstructionData)
        {
        }

        public string TransferSummaryMessage
        {
            get { return GetResultsReportingState().TransferSummaryMessage; }
        }

        public bool Success
        {
            get { return GetResultsReportingState().Success; }
        }

        public Exception Exception
        {
            get { return GetResultsReportingState().Exception; }
        }

        /// <summary>
        /// The result properties dereference this value, so returning null makes them throw
        /// NullReferenceException.
        /// </summary>
        protected abstract IStateOperationBase GetResultsReportingState();
    }

    #region StatePhoneToPhoneConnectLater

    /// <summary>
    /// Phone to phone transfer state that assumes connection of a target phone after data collection (backup) from a source
    /// </summary>
    public class StatePhoneToPhoneConnectLater : OperationSuperState<StatePhoneToPhoneConnectLaterStates, StatePhoneToPhoneConnectLaterData>
    {
        /// <summary>
        /// These non-readonly statics take their values from the inner states' triggers when the
        /// type initializes, so callers can name those triggers through this class.
        /// </summary>
        public static Trigger PhoneToPhoneCompleted = StateDoPhoneToPhone.PhoneToPhoneCompleted;

        public static Trigger RestoreCompleted = StateDoRestore.RestoreCompleted;

        public static Trigger BackupCompleted = StateDoBackup.DoBackupCompleted;

        public static Trigger BackupFailed = StateDoBackup.DoBackupFailed;

        public StatePhoneToPhoneConnectLater(StatePhoneToPhoneConnectLaterData stateConstructionData)
            : base(stateConstructionData)
        {
        }

        /// <summary>
        /// The backup and restore states are also kept in fields, so result reporting can reach
        /// them without the collection.
        /// </summary>
        protected override StatePhoneToPhoneConnectLaterStates InitializeStates(StatePhoneToPhoneConnectLaterData constructionData)
        {
            var states = new StatePhoneToPhoneConnectLaterStates
            {
                DoBackup = new StateDoBackup(constructionData, false),
                ConnectTarget = CreateStateConnectTargetOnly(constructionData),
                DoRestore = new StateDoRestore(constructionData, false)
            };

            _stateDoBackup = states.DoBackup;
            _stateDoRestore = states.DoRestore;

            return states;
        }

        private StateConnectTargetOnly CreateStateConnectTargetOnly(StatePhoneToPhoneConnectLaterData constructionData)
        {
            // The lambda defers reading PhoneConnectionSucceeded until the connect state evaluates
            // it, so a value set after construction is still seen.
            var createData = new StateConnectTargetOnlyConstructionData(constructionData, () => constructionData.DiagnosticsPhoneManager.PhoneConnectionSucceeded);

            return new StateConnectTargetOnly(createData);
        }

        protected override void ConfigureStates(StatePhoneToPhoneConnectLaterStates states)
        {
            // Only backup completion and device connection are routed; no transition out of
            // DoRestore is configured here.
            SM.Configure(states.DoBackup)
              .Permit(StateDoBackup.DoBackupCompleted, states.ConnectTarget);

            SM.Configure(states.ConnectTarget)
              .Permit(StateConnect.DevicesConnected, states.DoRestore);
        }

        protected override Func<IState> GetInitialState(StatePhoneToPhoneConnectLaterStates states)
        {
            return () => states.DoBackup;
        }

        protected override IStateOperationBase GetResultsReportingState()
        {
            // If the backup failed, its state reports the result because the restore never ran.
            // Otherwise the restore's result is the outcome of the whole transfer.
            if (!_stateDoBackup.Success)
                return _stateDoBackup;

            return _stateDoRestore;
        }

        StateDoBackup _stateDoBackup;

        StateDoRestore _stateDoRestore;
    }

    #endregion

    /// <summary>
    /// Subclasses supply the concrete states through GetBackupBaseStates and add their own
    /// transitions in ConfigureStates.
    /// </summary>
    public abstract class StateBackupBase : OperationSuperState<StateBackupBaseStates, StateBackupData>
	{
        protected abstract StateBackupBaseStates GetBackupBaseStates(StateBackupData constructionData, StateSelectDeviceCreationData stateSelectDeviceCreationData);
		
        public StateBackupBase(StateBackupData stateConstructionData)
            : base(stateConstructionData)
		{
		}

        /// <summary>
        /// Base entry runs first. The source side is then set to ExtractDevice, and subclasses may
        /// overwrite that after calling this method.
        /// </summary>
        public override void OnStateEntry()
        {
            base.OnStateEntry();
            Context.TransferSetup.GetSide(Side.Source).PhoneFeatures = PhoneFeatures.ExtractDevice;
        }


		/// <summary>
		/// Builds the source-side device-selection data. It holds the predefined-parameters flag,
		/// two mask-to-string converters, the disabled-content delegate, license validity, source
		/// operators and three repositories.
		/// </summary>
		protected override StateBackupBaseStates InitializeStates(StateBackupData constructionData)
		{
            var predefinedParams = new PredefinedParams(Exodus.Core.Configuration.PredefinedParams.Instance.AreUsed);
            var copy1 = new CopyMemoryMaskToLocalizedStringConverter();
            var copy2 = new CopyMemoryMaskToLocalizedStringConverter2();
            var stateSelectDeviceCreationData = new StateSelectDeviceCreationData(constructionData, predefinedParams, copy1.Convert, copy2.Convert, DataSource.GetDisabledContentMask, Side.Source, LicenseHandler.Instance.Valid, GenesisIni.OperatorSelection.SourceOperators,
                new Core.Helpers.PhoneFamilyRepository(),
                new Core.Helpers.PhoneModelRepository(),
                new Core.Helpers.PhoneModelsContainerRepository());

            StateBackupBaseStates result = GetBackupBaseStates(constructionData, stateSelectDeviceCreationData);
			
            // Kept so GetResultsReportingState can report the backup outcome.
            stateDoBackup = result.DoBackup;
			
            return result;
		}

        protected override Func<IState> GetInitialState(StateBackupBaseStates states)
        {
            // The flow starts at source device selection unless a subclass overrides this.
            return () => states.SelectSourceDevice;
        }

        protected override IStateOperationBase GetResultsReportingState()
        {
            return stateDoBackup;
        }

        private StateDoBackup stateDoBackup;
    }
}
