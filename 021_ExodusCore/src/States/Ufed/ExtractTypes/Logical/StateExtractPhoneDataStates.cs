using Exodus.Connector;
using Exodus.Core.States.Connect;
using Exodus.Core.States.Ume;

namespace Exodus.Core.States.Ufed.ExtractTypes.Logical
{
    /// <summary>
    /// The sub-states of the logical extraction: those of a backup plus waiting for the device adapter.
    /// </summary>
    public class StateExtractPhoneDataStates : StateBackupBaseStates
    {
        public StateRequireHub RequireHub;

        public StateExtractPhoneDataStates(StateBackupData constructionData, StateSelectDeviceCreationData stateSelectDeviceCreationData)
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

            SelectSourceDevice = new StateSelectDevice(stateSelectDeviceCreationData);
            SelectLocation = new StateSelectPhoneDataLocation(constructionData);
            SelectContentTypes = new StateSelectContentTypes(contentTypesData);
            ProvideImei = new StateProvideImei(constructionData);
            RequireHub = new StateRequireHub(constructionData);
            Connect = new StateConnect(constructionData, () => constructionData.DiagnosticsPhoneManager.PhoneConnectionSucceeded);
            DoBackup = new Operations.StateDoBackup(constructionData, false);
        }
    }
}
