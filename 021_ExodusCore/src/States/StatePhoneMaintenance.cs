using System;
using Exodus.Connector;
using Exodus.Core.States.Connect;
using Exodus.Core.States.Diagnostics;
using Exodus.Core.States.Operations;
using Exodus.Core.States.Ume.SelectDevice;
using Exodus.Types;

namespace Exodus.Core.States
{
    public class StatePhoneMaintenanceStates : StateCollection
    {
        public StateSelectDeviceBase SelectDevice;
        public StateSelectMaintenanceType SelectMaintenanceType;
        public StateConnect Connect;
        public StateDoPhoneMaintenance DoMaintenance;
    }

    public class StatePhoneMaintenanceData : SuperStateConstructionData
    {
        public readonly IDiagnosticsPhoneManager DiagnosticsPhoneManager;

        public StatePhoneMaintenanceData(SuperStateConstructionData baseData, IDiagnosticsPhoneManager diagnosticsPhoneManager)
            : base(baseData)
        {
            DiagnosticsPhoneManager = diagnosticsPhoneManager;
        }
    }

    /// <summary>
    /// The phone maintenance operation (repair, PRL update, refurbishing...): the phone is selected, the
    /// maintenance types chosen among those its model supports, the phone connected and maintained.
    /// </summary>
    public class StatePhoneMaintenance : OperationSuperState<StatePhoneMaintenanceStates, StatePhoneMaintenanceData>
    {
        public static readonly Trigger MaintenanceCompleted = StateDoPhoneMaintenance.PhoneMaintenanceCompleted;

        private StateDoPhoneMaintenance _stateDoMaintenance;

        public StatePhoneMaintenance(StatePhoneMaintenanceData stateConstructionData)
            : base(stateConstructionData)
        {
        }

        public override void OnStateEntry()
        {
            base.OnStateEntry();
            Context.TransferSetup.GetSide(Side.Target).PhoneFeatures = PhoneFeatures.Maintenance;
        }

        protected override StatePhoneMaintenanceStates InitializeStates(StatePhoneMaintenanceData constructionData)
        {
            _stateDoMaintenance = new StateDoPhoneMaintenance(constructionData);

            var predefinedParams = new PredefinedParams(Core.Configuration.PredefinedParams.Instance.AreUsed);
            var copy1 = new CopyMemoryMaskToLocalizedStringConverter();
            var copy2 = new CopyMemoryMaskToLocalizedStringConverter2();
            var selectDeviceData = new StateSelectDeviceCreationData(constructionData, predefinedParams, copy1.Convert, copy2.Convert,
                DataSource.GetDisabledContentMask, Side.Target, LicenseHandler.Instance.Valid, GenesisIni.OperatorSelection.TargetOperators,
                new Core.Helpers.PhoneFamilyRepository(),
                new Core.Helpers.PhoneModelRepository(),
                new Core.Helpers.PhoneModelsContainerRepository());

            return new StatePhoneMaintenanceStates
            {
                SelectDevice = new StateSelectDevice(selectDeviceData),
                SelectMaintenanceType = new StateSelectMaintenanceType(constructionData),
                Connect = new StateConnect(constructionData, () => constructionData.DiagnosticsPhoneManager.PhoneConnectionSucceeded),
                DoMaintenance = _stateDoMaintenance
            };
        }

        protected override void ConfigureStates(StatePhoneMaintenanceStates states)
        {
            SM.Configure(states.SelectDevice)
                .Permit(StateSelectDeviceBase.ImplementatorSelected, states.SelectMaintenanceType)
                .Permit(StateSelectDeviceBase.MemoryTypeSelected, states.SelectMaintenanceType)
                .Permit(StateSelectDeviceBase.ModelSelected, states.SelectMaintenanceType)
                .Permit(StateSelectDeviceBase.ModelsContainerSelected, states.SelectMaintenanceType)
                .Permit(StateSelectDeviceBase.SingleSimModelAutoSelected, states.SelectMaintenanceType);

            SM.Configure(states.SelectMaintenanceType)
                .Permit(StateSelectMaintenanceType.MaintenanceTypesSelected, states.Connect);

            SM.Configure(states.Connect)
                .Permit(StateConnect.DevicesConnected, states.DoMaintenance);
        }

        protected override Func<IState> GetInitialState(StatePhoneMaintenanceStates states)
        {
            return () => states.SelectDevice;
        }

        protected override IStateOperationBase GetResultsReportingState()
        {
            return _stateDoMaintenance;
        }
    }
}
