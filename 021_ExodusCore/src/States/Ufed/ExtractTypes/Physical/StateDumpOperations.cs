namespace Exodus.Core.States.Ufed.ExtractTypes.Physical
{
    using System;
    using Exodus.Connector;
    using Exodus.Core.States.Connect;
    using Exodus.Core.States.Operations;
    using Exodus.Types;

    /// <summary>
    /// The physical extractions (memory dump, file system dump, passwords): the source device and the target
    /// folder are chosen, the IMEI given, the device adapter and the phone connected, and the dump run. The kind
    /// of dump is the transfer type chosen on the home page; each kind asks the phone for its own feature.
    /// </summary>
    public abstract class StateDumpBase : OperationSuperState<StateDumpBaseStates, StateDumpBaseData>
    {
        public static readonly Trigger DumpCompleted = StateDoDump.DumpCompleted;

        private StateDoDump _stateDoDump;

        protected StateDumpBase(StateDumpBaseData stateConstructionData)
            : base(stateConstructionData)
        {
        }

        /// <summary>
        /// The phone feature that the dump needs.
        /// </summary>
        protected abstract PhoneFeatures DumpFeature { get; }

        public override void OnStateEntry()
        {
            base.OnStateEntry();
            Context.TransferSetup.GetSide(Side.Source).PhoneFeatures = DumpFeature;
        }

        protected override StateDumpBaseStates InitializeStates(StateDumpBaseData constructionData)
        {
            // Created first, so that reporting the results works.
            _stateDoDump = new StateDoDump(constructionData);

            var predefinedParams = new PredefinedParams(Core.Configuration.PredefinedParams.Instance.AreUsed);
            var contentTypesPredefinedParams = new StateSelectContentTypesBase.PredefinedParams(predefinedParams,
                Core.Configuration.PredefinedParams.Instance.PredefinedContentTypes);
            var contentMaskConverter = new EMemoryContentMaskToLocalizedStringConverter();
            var contentTypesData = new StateSelectContentTypesCreationData(constructionData, contentMaskConverter.Convert,
                DataSource.GetDisabledContentMask, DataSource.GetDisabledMemoryContentMaskWeb, TransferManager.GetMediaPhone,
                contentTypesPredefinedParams, DataSource.IniFile.GetDWORD);
            var copy1 = new CopyMemoryMaskToLocalizedStringConverter();
            var copy2 = new CopyMemoryMaskToLocalizedStringConverter2();
            var selectDeviceData = new StateSelectDeviceCreationData(constructionData, predefinedParams, copy1.Convert, copy2.Convert,
                DataSource.GetDisabledContentMask, Side.Source, LicenseHandler.Instance.Valid, GenesisIni.OperatorSelection.SourceOperators,
                new Core.Helpers.PhoneFamilyRepository(),
                new Core.Helpers.PhoneModelRepository(),
                new Core.Helpers.PhoneModelsContainerRepository());

            return new StateDumpBaseStates
            {
                SelectSourceDevice = new StateSelectDevice(selectDeviceData),
                SelectLocation = new StateSelectPhoneDataLocation(constructionData),
                GetTargetPath = new StateSelectTargetPath(constructionData),
                SelectContentTypes = new StateSelectContentTypes(contentTypesData),
                ProvideImei = new StateProvideImei(constructionData),
                RequireHub = new StateRequireHub(constructionData),
                Connect = new StateConnect(constructionData, () => constructionData.DiagnosticsPhoneManager.PhoneConnectionSucceeded),
                DoDump = _stateDoDump
            };
        }

        protected override void ConfigureStates(StateDumpBaseStates states)
        {
            SM.Configure(states.SelectSourceDevice)
                .Permit(StateSelectDeviceBase.ImplementatorSelected, states.GetTargetPath)
                .Permit(StateSelectDeviceBase.MemoryTypeSelected, states.GetTargetPath)
                .Permit(StateSelectDeviceBase.ModelSelected, states.GetTargetPath)
                .Permit(StateSelectDeviceBase.ModelsContainerSelected, states.GetTargetPath)
                .Permit(StateSelectDeviceBase.SingleSimModelAutoSelected, states.GetTargetPath);

            SM.Configure(states.GetTargetPath)
                .Permit(StateSelectTargetPath.TargetPathSelected, states.ProvideImei);

            SM.Configure(states.ProvideImei)
                .Permit(StateProvideImei.ImeiProvided, states.RequireHub);

            SM.Configure(states.RequireHub)
                .Permit(StateRequireHub.HubConnected, states.Connect);

            SM.Configure(states.Connect)
                .Permit(StateConnect.DevicesConnected, states.DoDump);
        }

        protected override Func<IState> GetInitialState(StateDumpBaseStates states)
        {
            return () => states.SelectSourceDevice;
        }

        protected override IStateOperationBase GetResultsReportingState()
        {
            return _stateDoDump;
        }
    }

    /// <summary>
    /// Dump of the phone's memory.
    /// </summary>
    public class StatePhysicalDump : StateDumpBase
    {
        public StatePhysicalDump(StateDumpBaseData stateConstructionData) : base(stateConstructionData) { }

        protected override PhoneFeatures DumpFeature
        {
            get { return PhoneFeatures.MemoryDump; }
        }
    }

    /// <summary>
    /// Dump of the phone's file system.
    /// </summary>
    public class StateFileSystemDump : StateDumpBase
    {
        public StateFileSystemDump(StateDumpBaseData stateConstructionData) : base(stateConstructionData) { }

        protected override PhoneFeatures DumpFeature
        {
            get { return PhoneFeatures.FileDump; }
        }
    }

    /// <summary>
    /// Extraction of the phone's passwords.
    /// </summary>
    public class StateExtractPasswords : StateDumpBase
    {
        public StateExtractPasswords(StateDumpBaseData stateConstructionData) : base(stateConstructionData) { }

        protected override PhoneFeatures DumpFeature
        {
            get { return PhoneFeatures.ExtractPasswords; }
        }
    }
}
