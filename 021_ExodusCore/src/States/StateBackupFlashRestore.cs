using System;
using Exodus.Connector;
using Exodus.Core.States.Operations;
using Exodus.Core.States.Ume.SelectDevice;
using Exodus.Types;

namespace Exodus.Core.States
{
    /// <summary>
    /// Flashing of the selected phone by the transfer engine as the modification step of a backup, flash and
    /// restore.
    /// </summary>
    public class StateDirectFlashAdapter : StateModifyDevice
    {
        private StateDirectFlash _directFlash;

        public StateDirectFlashAdapter(SuperStateConstructionData stateConstructionData)
            : base(stateConstructionData)
        {
        }

        /// <summary>
        /// The flash, which reports the results of the modification.
        /// </summary>
        public IStateOperationBase DirectFlash
        {
            get { return _directFlash; }
        }

        protected override StateModifyDeviceStates InitializeStates(SuperStateConstructionData stateConstructionData)
        {
            _directFlash = new StateDirectFlash(stateConstructionData);
            return new StateDirectFlashAdapterStates(base.InitializeStates(stateConstructionData), _directFlash);
        }

        protected override void ConfigureStates(StateModifyDeviceStates states)
        {
            var myStates = (StateDirectFlashAdapterStates)states;
            SM.Configure(myStates.DirectFlash)
                .PermitDynamic(StateDirectFlash.Done, () => myStates.DirectFlash.Success ? myStates.Done : myStates.Failed);
        }

        protected override Func<IState> GetInitialState(StateModifyDeviceStates states)
        {
            var myStates = (StateDirectFlashAdapterStates)states;
            return () => myStates.DirectFlash;
        }
    }

    public class StateDirectFlashAdapterStates : StateModifyDeviceStates
    {
        public readonly StateDirectFlash DirectFlash;

        public StateDirectFlashAdapterStates(StateModifyDeviceStates baseStates, StateDirectFlash directFlash)
            : base(baseStates)
        {
            DirectFlash = directFlash;
        }
    }

    /// <summary>
    /// Backup, flash and restore of the selected phone. A failed step also ends it with Done: the flash reports the
    /// result.
    /// </summary>
    public class StateBackupFlashRestoreSelectedDevice : StateBackupModifyRestoreDevice
    {
        public StateBackupFlashRestoreSelectedDevice(StateBackupModifyRestoreDeviceCreateData stateConstructionData)
            : base(stateConstructionData)
        {
        }

        protected override Trigger FailedTrigger
        {
            get { return Done; }
        }
    }

    /// <summary>
    /// The retail "backup, flash and restore" operation: the phone is selected, then backed up to a temporary
    /// location, flashed and restored. Ends with Done, or Abort when the operator stops it.
    /// </summary>
    public class StateBackupFlashRestore : SuperStateStalessImplementation<StateBackupFlashRestoreStates, StateBackupFlashRestoreData>, IStateOperationBase
    {
        public static readonly Trigger Abort = StateBackupModifyRestoreDevice.Abort;
        public static readonly Trigger Done = StateBackupModifyRestoreDevice.Done;

        private StateDirectFlashAdapter _flash;

        public StateBackupFlashRestore(StateBackupFlashRestoreData stateConstructionData)
            : base(stateConstructionData)
        {
        }

        public string TransferSummaryMessage
        {
            get { return _flash.DirectFlash.TransferSummaryMessage; }
        }

        public bool Success
        {
            get { return _flash.DirectFlash.Success; }
        }

        public Exception Exception
        {
            get { return _flash.DirectFlash.Exception; }
        }

        public override void OnStateEntry()
        {
            Context.TransferSetup.PhoneDataLocation = TemporaryPhoneDataLocation.Instance;
            base.OnStateEntry();
        }

        protected override StateBackupFlashRestoreStates InitializeStates(StateBackupFlashRestoreData constructionData)
        {
            var predefinedParams = new PredefinedParams(Core.Configuration.PredefinedParams.Instance.AreUsed);
            var copy1 = new CopyMemoryMaskToLocalizedStringConverter();
            var copy2 = new CopyMemoryMaskToLocalizedStringConverter2();
            var selectDeviceData = new StateSelectDeviceCreationData(constructionData, predefinedParams, copy1.Convert, copy2.Convert,
                DataSource.GetDisabledContentMask, Side.Source, LicenseHandler.Instance.Valid, GenesisIni.OperatorSelection.SourceOperators,
                new Core.Helpers.PhoneFamilyRepository(),
                new Core.Helpers.PhoneModelRepository(),
                new Core.Helpers.PhoneModelsContainerRepository());

            _flash = new StateDirectFlashAdapter(constructionData);
            var selectedDeviceData = new StateBackupModifyRestoreDeviceCreateData(constructionData, _flash, constructionData.DiagnosticsPhoneManager, null);

            return new StateBackupFlashRestoreStates
            {
                SelectDevice = new StateSelectDevice(selectDeviceData),
                BackupFlashRestoreSelectedDevice = new StateBackupFlashRestoreSelectedDevice(selectedDeviceData)
            };
        }

        protected override void ConfigureStates(StateBackupFlashRestoreStates states)
        {
            SM.Configure(states.SelectDevice)
                .Permit(StateSelectDeviceBase.ImplementatorSelected, states.BackupFlashRestoreSelectedDevice)
                .Permit(StateSelectDeviceBase.MemoryTypeSelected, states.BackupFlashRestoreSelectedDevice)
                .Permit(StateSelectDeviceBase.ModelSelected, states.BackupFlashRestoreSelectedDevice)
                .Permit(StateSelectDeviceBase.ModelsContainerSelected, states.BackupFlashRestoreSelectedDevice)
                .Permit(StateSelectDeviceBase.SingleSimModelAutoSelected, states.BackupFlashRestoreSelectedDevice);
        }

        protected override Func<IState> GetInitialState(StateBackupFlashRestoreStates states)
        {
            return () => states.SelectDevice;
        }
    }
}
