/*
 * Runs a logical extraction as a linear chain of states: select source device, select data
 * location, select content types, provide IMEI, require hub, connect, and back up. Any of five
 * device-selection triggers moves the flow to location selection. The new-flow subclass enters at
 * location selection, and on entry the retail logical-flow features may replace those set by the
 * base class.
 */
using System;
using Zalvetor.Exodus.Infrastructure;
using Exodus.Core.Configuration;
using Exodus.Core.States.Operations;
using Exodus.Core.States.Connect;
using Exodus.Core.States.Ume;
using Exodus.Types;

namespace Exodus.Core.States.Ufed.ExtractTypes.Logical
{
	public class StateExtractPhoneData : StateBackupBase
    {
		public StateExtractPhoneData(StateBackupData baseData)
            : base(baseData)
        {
		}

        protected override StateBackupBaseStates GetBackupBaseStates(StateBackupData constructionData, StateSelectDeviceCreationData stateSelectDeviceCreationData)
        {
            return new StateExtractPhoneDataStates(constructionData, stateSelectDeviceCreationData);
        }

        protected override void ConfigureStates(StateBackupBaseStates states)
        {
            // The downcast holds because GetBackupBaseStates here builds
            // StateExtractPhoneDataStates. An override that returns another type would make it
            // throw.
            ConfigureStates((StateExtractPhoneDataStates)states);
        }

        private void ConfigureStates(StateExtractPhoneDataStates states)
        {
            // All five selection outcomes lead to the same next state, so the way a device was
            // chosen does not change the rest of the flow.
            SM.Configure(states.SelectSourceDevice)
              .Permit(StateSelectDeviceBase.ImplementatorSelected, states.SelectLocation)
              .Permit(StateSelectDeviceBase.MemoryTypeSelected, states.SelectLocation)
              .Permit(StateSelectDeviceBase.ModelSelected, states.SelectLocation)
              .Permit(StateSelectDeviceBase.ModelsContainerSelected, states.SelectLocation)
              .Permit(StateSelectDeviceBase.SingleSimModelAutoSelected, states.SelectLocation);

            SM.Configure(states.SelectLocation)
              .Permit(StateSelectPhoneDataLocation.LocationSelected, states.SelectContentTypes);

            SM.Configure(states.SelectContentTypes)
              .Permit(StateSelectContentTypes.Done, states.ProvideImei);

            SM.Configure(states.ProvideImei)
              .Permit(StateProvideImei.ImeiProvided, states.RequireHub);

            SM.Configure(states.RequireHub)
               .Permit(StateRequireHub.HubConnected, states.Connect);

            SM.Configure(states.Connect)
              .Permit(StateConnect.DevicesConnected, states.DoBackup);
        }

        public override void OnStateEntry()
        {
            base.OnStateEntry();
            // This matches only when predefined parameters are in use and the predefined content
            // equals every type except user multimedia. In that case the retail logical flow
            // replaces the ExtractDevice setting made by the base entry.
            if (Exodus.Core.Configuration.PredefinedParams.Instance.AreUsed && Exodus.Core.Configuration.PredefinedParams.Instance.PredefinedContentTypes() == ~EMemoryContentMask.UserMultimedia)
            {
                Context.TransferSetup.GetSide(Side.Source).PhoneFeatures = PhoneFeatures.LogicalFlowRetail;
            }
        }

	}

    public class StateExtractPhoneDataNewFlow : StateExtractPhoneData
    {
        public StateExtractPhoneDataNewFlow(StateBackupData baseData)
            : base(baseData)
        {
        }

        /// <summary>
        /// Entry skips source device selection. The transitions out of SelectSourceDevice remain
        /// configured but are not reached from this start.
        /// </summary>
        protected override Func<IState> GetInitialState(StateBackupBaseStates states)
        {
            return () => states.SelectLocation;
        }

    }

}
