using System;
using Zalvetor.Exodus.Infrastructure;
using Exodus.Connector;
using Exodus.Core.Configuration;
using Exodus.Core.States.Connect;
using Exodus.Core.States.Operations;
using Exodus.Types;

namespace Exodus.Core.States.Ufed.ExtractTypes.Logical {
	public class StateExtractSim : OperationSuperState<StateExtractSimStates, StateExtractSimData>
    {
        public static readonly Trigger ExtractSimCompleted = StateDoExtractSim.ExtractSimCompleted;

        private StateDoExtractSim stateDoExtractSim;

		public StateExtractSim(StateExtractSimData stateConstructionData)
			: base(stateConstructionData)
		{
		}

        protected override StateExtractSimStates InitializeStates(StateExtractSimData constructionData)
		{
            stateDoExtractSim = new StateDoExtractSim(constructionData, true);
            EMemoryContentMaskToLocalizedStringConverter c = new EMemoryContentMaskToLocalizedStringConverter();
            PredefinedParams predefinedParams = new PredefinedParams(Exodus.Core.Configuration.PredefinedParams.Instance.AreUsed);
            StateSelectContentTypesBase.PredefinedParams predef = new StateSelectContentTypesBase.PredefinedParams(predefinedParams, Exodus.Core.Configuration.PredefinedParams.Instance.PredefinedContentTypes);
            StateSelectContentTypesCreationData createData = new StateSelectContentTypesCreationData(constructionData, c.Convert, DataSource.GetDisabledContentMask, DataSource.GetDisabledMemoryContentMaskWeb, Exodus.Connector.TransferManager.GetMediaPhone, predef, DataSource.IniFile.GetDWORD); 
            CopyMemoryMaskToLocalizedStringConverter copy1 = new CopyMemoryMaskToLocalizedStringConverter();
            CopyMemoryMaskToLocalizedStringConverter2 copy2 = new CopyMemoryMaskToLocalizedStringConverter2();
            StateSelectDeviceCreationData data;

            data = new StateSelectDeviceCreationData(constructionData, predefinedParams, copy1.Convert, copy2.Convert, DataSource.GetDisabledContentMask, Side.Source, LicenseHandler.Instance.Valid, GenesisIni.OperatorSelection.SourceOperators,
            new Core.Helpers.PhoneFamilyRepository(),
            new Core.Helpers.PhoneModelRepository(),
            new Core.Helpers.PhoneModelsContainerRepository());

            return new StateExtractSimStates
            {
                SelectSourceDevice = new StateSelectDevice(data),
                SelectLocation = new StateSelectPhoneDataLocation(constructionData),
                RequireHub = new StateRequireHub(constructionData),
                Connect = new StateConnect(constructionData, () => constructionData.DiagnosticsPhoneManager.PhoneConnectionSucceeded),
                SelectContentTypes = new StateSelectContentTypes(createData),
                DoExtractSim = stateDoExtractSim,
                ProvideImei = new StateProvideImei(constructionData)
            };
        }

		protected override void ConfigureStates(StateExtractSimStates states)
		{
			SM.Configure(states.SelectSourceDevice)
				.Permit(StateSelectDeviceBase.ImplementatorSelected, states.SelectLocation)
				.Permit(StateSelectDeviceBase.MemoryTypeSelected, states.SelectLocation)
				.Permit(StateSelectDeviceBase.ModelSelected, states.SelectLocation)
				.Permit(StateSelectDeviceBase.ModelsContainerSelected, states.SelectLocation)
				.Permit(StateSelectDeviceBase.SingleSimModelAutoSelected, states.SelectLocation)
				.Permit(StateSelectDeviceBase.DeviceSelected, states.SelectLocation);

            SM.Configure(states.SelectLocation)
                .Permit(StateSelectPhoneDataLocation.LocationSelected, states.SelectContentTypes);

			SM.Configure(states.SelectContentTypes)
				.Permit(StateSelectContentTypes.Done, states.ProvideImei);

            SM.Configure(states.ProvideImei)
                .Permit(StateProvideImei.ImeiProvided, states.RequireHub);
			
			SM.Configure(states.RequireHub)
               .Permit(StateRequireHub.HubConnected, states.Connect);
			
			SM.Configure(states.Connect)
				.Permit(StateConnect.DevicesConnected, stateDoExtractSim);
		}

        protected override Func<IState> GetInitialState(StateExtractSimStates states)
        {
            return () => states.SelectSourceDevice;
        }
        
        public override void OnStateEntry()
		{
			base.OnStateEntry();
            Context.TransferSetup.GetSide(Side.Source).PhoneFeatures = PhoneFeatures.ExtractDevice;
		}

        protected override IStateOperationBase GetResultsReportingState()
        {
            return stateDoExtractSim;
        }
    }

    public class StateExtractSimNewFlow : StateExtractSim
    {
        public StateExtractSimNewFlow(StateExtractSimData stateConstructionData) : base(stateConstructionData)
        {
        }
        protected override Func<IState> GetInitialState(StateExtractSimStates states)
        {
            return () => states.SelectLocation;
        }
    }
}
