using System;
using Exodus.Connector;
using Exodus.Core.Configuration;
using Exodus.Core.States.Connect;
using Exodus.Core.States.Operations;
using Exodus.Core.States.Ume.SelectDevice;
using Exodus.Types;

namespace Exodus.Core.States
{
    /// <summary>
    /// The retail backup: the source phone is selected, the backup location and content types chosen, the IMEI
    /// given, the phone connected and backed up.
    /// </summary>
    public class StateBackup : StateBackupBase
    {
        public static readonly Trigger BackupCompleted = Operations.StateDoBackup.DoBackupCompleted;
        public static readonly Trigger BackupFailed = Operations.StateDoBackup.DoBackupFailed;

        public StateBackup(Ume.StateBackupData stateConstructionData)
            : base(stateConstructionData)
        {
        }

        protected override StateBackupBaseStates GetBackupBaseStates(Ume.StateBackupData constructionData, StateSelectDeviceCreationData stateSelectDeviceCreationData)
        {
            var contentMaskConverter = new EMemoryContentMaskToLocalizedStringConverter();
            var predefinedParams = new StateSelectContentTypesBase.PredefinedParams(stateSelectDeviceCreationData.PredefinedParams,
                Core.Configuration.PredefinedParams.Instance.PredefinedContentTypes);
            var contentTypesData = new StateSelectContentTypesCreationData(constructionData,
                contentMaskConverter.Convert,
                DataSource.GetDisabledContentMask,
                DataSource.GetDisabledMemoryContentMaskWeb,
                TransferManager.GetMediaPhone,
                predefinedParams,
                DataSource.IniFile.GetDWORD);

            return new StateBackupBaseStates
            {
                SelectSourceDevice = new StateSelectDevice(stateSelectDeviceCreationData),
                SelectLocation = new StateSelectPhoneDataLocation(constructionData),
                SelectContentTypes = new StateSelectContentTypes(contentTypesData),
                ProvideImei = new StateProvideImei(constructionData),
                Connect = new StateConnect(constructionData, () => constructionData.DiagnosticsPhoneManager.PhoneConnectionSucceeded),
                DoBackup = new Operations.StateDoBackup(constructionData, false)
            };
        }

        protected override void ConfigureStates(StateBackupBaseStates states)
        {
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
                .Permit(StateProvideImei.ImeiProvided, states.Connect);

            SM.Configure(states.Connect)
                .Permit(StateConnect.DevicesConnected, states.DoBackup);
        }
    }
}
