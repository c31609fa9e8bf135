/*
 * Drives a phone-to-phone transfer as a super state: it builds the child states, wires their
 * triggers into a flow and starts from source device selection. The flow runs source device,
 * target device, connect source, connect target, content types, a second source connect, prefix,
 * optional content pack steps and IMEI. From IMEI it goes to either the transfer or the
 * connect-later path, chosen by the transfer stage in the shared transfer setup. Several
 * transitions set that stage themselves, so the stage both guards and steers later triggers.
 */
using System;
using Exodus.Connector;
using static Exodus.Connector.GenesisIni;
using Exodus.Core.Configuration;
using Exodus.Core.Helpers;
using Exodus.Core.Helpers.MCD;
using Exodus.Core.States.Connect;
using Exodus.Core.States.Operations;
using Exodus.Core.States.Ume.PhoneToPhone;
using Exodus.Core.States.Ume.SelectDevice;
using Exodus.Types;

namespace Exodus.Core.States
{
    public class StatePhoneToPhone : OperationSuperState<StatePhoneToPhoneStates, StatePhoneToPhoneData>
    {
        /// <summary>
        /// Exposes the child states' triggers under this class.
        /// </summary>
        public static Trigger PhoneToPhoneCompleted = StateDoPhoneToPhone.PhoneToPhoneCompleted;
        public static Trigger RestoreCompleted = StateDoRestore.RestoreCompleted;
        public static Trigger BackupCompleted = StateDoBackup.DoBackupCompleted;
        public static Trigger BackupFailed = StateDoBackup.DoBackupFailed;

        /// <summary>
        /// Created in InitializeStates and returned by GetResultsReportingState; it is not one of
        /// the child states wired in ConfigureStates.
        /// </summary>
        private StateDoBackup _stateDoBackup;

        public StatePhoneToPhone(StatePhoneToPhoneData stateConstructionData)
            : base(stateConstructionData)
        {
        }
        public override void OnStateEntry()
        {
            base.OnStateEntry();
            var transferSetup = Context.TransferSetup;
            // Each entry starts with an empty content total and the temporary phone data location.
            // Both sides are set to external phone entity queries, with the source side using the
            // ForTargetSide variant.
            transferSetup.TotalContentToTransfer.Clear();
            transferSetup.PhoneDataLocation = TemporaryPhoneDataLocation.Instance;
            transferSetup.GetSide(Side.Source).PhoneFeatures = PhoneFeatures.UseExternalPhoneEntitiesQueriesForTargetSide;
            transferSetup.GetSide(Side.Target).PhoneFeatures = PhoneFeatures.UseExternalPhoneEntitiesQueries;
        }
        protected override StatePhoneToPhoneStates InitializeStates(StatePhoneToPhoneData constructionData)
        {
            // Built before the child states, so the field is set by the time
            // GetResultsReportingState returns it.
            _stateDoBackup = new StateDoBackup(constructionData, false);
            var contentMaskConverter = new EMemoryContentMaskToLocalizedStringConverter();
            var predefinedParams = new PredefinedParams(Core.Configuration.PredefinedParams.Instance.AreUsed);
            var predefinedParams2 = new StateSelectContentTypesBase.PredefinedParams(predefinedParams, Core.Configuration.PredefinedParams.Instance.PredefinedContentTypes);

            var stateSelectContentTypesCreationData = new StateSelectContentTypesCreationData(constructionData,
                contentMaskConverter.Convert,
                DataSource.GetDisabledContentMask,
                DataSource.GetDisabledMemoryContentMaskWeb,
                TransferManager.GetMediaPhone,
                predefinedParams2,
                DataSource.IniFile.GetDWORD);
            // Both device selection states share these converters and repository instances and
            // differ only in side and operator list.
            var copyMemoryMaskToLocalizedStringConverterPrevious = new CopyMemoryMaskToLocalizedStringConverter();
            var copyMemoryMaskToLocalizedStringConverter = new CopyMemoryMaskToLocalizedStringConverter2();
            var phoneFamilyRepository = new PhoneFamilyRepository();
            var phoneModelRepository = new PhoneModelRepository();
            var phoneModelsContainerRepository = new PhoneModelsContainerRepository();
            var stateSelectDeviceCreationData = new StateSelectDeviceCreationData(constructionData, predefinedParams,
                copyMemoryMaskToLocalizedStringConverterPrevious.Convert,
                copyMemoryMaskToLocalizedStringConverter.Convert,
                DataSource.GetDisabledContentMask,
                Side.Source,
                LicenseHandler.Instance.Valid,
                OperatorSelection.SourceOperators,
                phoneFamilyRepository,
                phoneModelRepository,
                phoneModelsContainerRepository);
            var stateSelectDeviceDataB = new StateSelectDeviceCreationData(constructionData, predefinedParams,
                copyMemoryMaskToLocalizedStringConverterPrevious.Convert,
                copyMemoryMaskToLocalizedStringConverter.Convert,
                DataSource.GetDisabledContentMask,
                Side.Target,
                LicenseHandler.Instance.Valid,
                OperatorSelection.TargetOperators,
                phoneFamilyRepository,
                phoneModelRepository,
                phoneModelsContainerRepository);
            // Content verification and SMS installation share one creation data object and one
            // content pack I/O wrapper.
            var mcdIoInterface = new ContentPackHelperNonStaticWrapper();
            var mcdStateCreationData = new McdStateCreationData(constructionData, mcdIoInterface);
            // ConnectSource is built as the first connect state, and the two other link type
            // connect states are built as non-first.
            return new StatePhoneToPhoneStates
            {
                SelectSourceDevice = new StateSelectDevice(stateSelectDeviceCreationData),
                SelectTargetDevice = new StateSelectDevice(stateSelectDeviceDataB),
                SelectContentTypes = new StateSelectContentTypes(stateSelectContentTypesCreationData),
                SelectContentPacks = new StateSelectContentPacks(constructionData, true),
                ConnectSource = CreateStateConnectLinkType(constructionData, true),
                ConnectTarget = CreateStateConnectTargetOnly(constructionData),
                ConnectDifferentSourceLinkType = CreateStateConnectLinkType(constructionData, false),
                DoPhoneToPhone = new StateDoPhoneToPhone(constructionData),
                PhoneToPhoneConnectLater = new StatePhoneToPhoneConnectLater(new StatePhoneToPhoneConnectLaterData(constructionData, constructionData.DiagnosticsPhoneManager)),
                ConnectAdditionalSourceLinkType = CreateStateConnectLinkType(constructionData, false),
                ProvideImei = new StateProvideImei(constructionData),
                VerifyContentAvailability = new StateVerifyContentAvailability(mcdStateCreationData),
                SMSInstallation = new StateSMSInstallation(mcdStateCreationData),
                SelectPrefix = new StateSelectPrefix(constructionData),

            };
        }
        /// <summary>
        /// The lambda reads PhoneConnectionSucceeded from the diagnostics phone manager each time
        /// it is invoked, not once when the state is built.
        /// </summary>
        private StateConnectTargetOnly CreateStateConnectTargetOnly(StatePhoneToPhoneData constructionData)
        {
            var stateConnectTargetOnlyConstructionData = new StateConnectTargetOnlyConstructionData(constructionData,
                       () => constructionData.DiagnosticsPhoneManager.PhoneConnectionSucceeded);
            return new StateConnectTargetOnly(stateConnectTargetOnlyConstructionData);
        }

        /// <summary>
        /// Uses the same deferred success check; the flag tells the state whether it is the first
        /// connect.
        /// </summary>
        static StateConnectLinkType CreateStateConnectLinkType(StatePhoneToPhoneData constructionData, bool isFirstStateConnect)
        {
            var stateConnectLinkTypeData = new StateConnectLinkTypeData(constructionData,
                () => constructionData.DiagnosticsPhoneManager.PhoneConnectionSucceeded, isFirstStateConnect);
            return new StateConnectLinkType(stateConnectLinkTypeData);
        }

        protected override void ConfigureStates(StatePhoneToPhoneStates states)
        {
            // All five device selection triggers lead on, so the route does not depend on how the
            // device was chosen.
            SM.Configure(states.SelectSourceDevice)
                .Permit(StateSelectDeviceBase.ImplementatorSelected, states.SelectTargetDevice)
                .Permit(StateSelectDeviceBase.MemoryTypeSelected, states.SelectTargetDevice)
                .Permit(StateSelectDeviceBase.ModelSelected, states.SelectTargetDevice)
                .Permit(StateSelectDeviceBase.ModelsContainerSelected, states.SelectTargetDevice)
                .Permit(StateSelectDeviceBase.SingleSimModelAutoSelected, states.SelectTargetDevice);

            SM.Configure(states.SelectTargetDevice)
                .Permit(StateSelectDeviceBase.ImplementatorSelected, states.ConnectSource)
                .Permit(StateSelectDeviceBase.MemoryTypeSelected, states.ConnectSource)
                .Permit(StateSelectDeviceBase.ModelSelected, states.ConnectSource)
                .Permit(StateSelectDeviceBase.ModelsContainerSelected, states.ConnectSource)
                .Permit(StateSelectDeviceBase.SingleSimModelAutoSelected, states.ConnectSource);

            // ConnectSource moves to ConnectTarget both when the devices connect and when link
            // type evaluation reports None.
            SM.Configure(states.ConnectSource)
                .Permit(StateConnect.DevicesConnected, states.ConnectTarget).Permit(StateEvaluateLinkType.None, states.ConnectTarget);
            // ConnectTarget has two guarded permits for the same trigger, and both lead to content
            // type selection. Together they cover the Transfer and ConnectOnly stages; in any
            // other stage DevicesConnected has no permitted transition here.
            SM.Configure(states.ConnectTarget)
                .PermitIf(StateConnect.DevicesConnected, states.SelectContentTypes, () => Context.TransferSetup.TransferStage == TransferStage.Transfer);

            SM.Configure(states.ConnectTarget)
                .PermitIf(StateConnect.DevicesConnected, states.SelectContentTypes, () => Context.TransferSetup.TransferStage == TransferStage.ConnectOnly);

            // After content types are chosen, the source is connected again through a separate
            // link type connect state.
            SM.Configure(states.SelectContentTypes)
                .Permit(StateSelectContentTypes.Done, states.ConnectDifferentSourceLinkType);

            SM.Configure(states.ConnectDifferentSourceLinkType)
                .Permit(StateConnect.DevicesConnected, states.SelectPrefix).Permit(StateEvaluateLinkType.None, states.SelectPrefix);

            // A copy of the states reference, captured by the dynamic transition lambdas below.
            var fuckClosureStates = states;

            // Example: with install-after-transfer enabled and a target model that has content
            // packs, PrefixSelected goes to SelectContentPacks; if either condition is false it
            // goes straight to ProvideImei.
            SM.Configure(states.SelectPrefix)
                    .PermitDynamic(StateSelectPrefix.PrefixSelected, () =>
                    {
                        if (ContentPackHelper.InstallContentAfterTransferOrRestore &&
                            fuckClosureStates.SelectContentPacks.DoesModelHaveContentPacks(Side.Target))
                        {
                            return fuckClosureStates.SelectContentPacks;
                        }
                        return fuckClosureStates.ProvideImei;
                    });

            // Verification runs only when at least one pack is selected and media content
            // distribution is enabled; with zero selected packs the flow skips to IMEI.
            SM.Configure(states.SelectContentPacks)
                .PermitDynamic(StateSelectContentPacks.ContentPacksSelected, () =>
                {
                    if (ContentPackHelper.SelectedContentPacks.Count > 0 && ContentPackHelper.MediaContentDistributionEnabled)
                    {
                        return fuckClosureStates.VerifyContentAvailability;
                    }
                    return fuckClosureStates.ProvideImei;
                });

            // SMS installation is inserted only when SMS install packs exist and distribution is
            // enabled.
            SM.Configure(states.VerifyContentAvailability)
                .PermitDynamic(StateVerifyContentAvailability.ContentPacksVerified, () =>
                {
                    if (ContentPackHelper.SMSInstallPacksExist && ContentPackHelper.MediaContentDistributionEnabled)
                    {
                        return states.SMSInstallation;
                    }
                    return states.ProvideImei;
                });
            SM.Configure(states.SMSInstallation)
            .Permit(StateSMSInstallation.PhoneIdentifyToServerSucceeded, states.ProvideImei);

            // The statistics cache is saved on every exit from the transfer state.
            states.DoPhoneToPhone.StateExit += _ => Helpers.StatisticsCaching.Stats.SaveCache();

            // ImeiProvided has two guarded targets: the Transfer stage goes to the transfer, and
            // the ConnectOnly stage, configured below, goes to the connect-later state.
            SM.Configure(states.ProvideImei)
                .PermitIf(StateProvideImei.ImeiProvided, states.DoPhoneToPhone, () => Context.TransferSetup.TransferStage == TransferStage.Transfer);
            // While the stage stays Transfer, the transfer and the additional source connect form
            // a loop. A completed transfer reconnects a source, and the new connection runs
            // another transfer.
            SM.Configure(states.DoPhoneToPhone)
                .PermitIf(StateDoPhoneToPhone.PhoneToPhoneCompleted, states.ConnectAdditionalSourceLinkType, () => Context.TransferSetup.TransferStage == TransferStage.Transfer);
            SM.Configure(states.ConnectAdditionalSourceLinkType)
                .PermitIf(StateConnect.DevicesConnected, states.DoPhoneToPhone, () => Context.TransferSetup.TransferStage == TransferStage.Transfer);
            // Every entry into the additional source connect commits a statistics transaction,
            // including the entry after each transfer pass.
            states.ConnectAdditionalSourceLinkType.StateEntry += _ => Helpers.Statistics.CommitTransaction();

            states.PhoneToPhoneConnectLater.StateExit += _ => Helpers.StatisticsCaching.Stats.SaveCache();
            SM.Configure(states.ProvideImei)
                .PermitIf(StateProvideImei.ImeiProvided, states.PhoneToPhoneConnectLater, () => Context.TransferSetup.TransferStage == TransferStage.ConnectOnly);
            // In the Backup stage, both restore completion and backup failure lead to the
            // additional source connect. The restore path first switches the stage to ConnectOnly.
            SM.Configure(states.PhoneToPhoneConnectLater)
               .PermitDynamicIf(StateDoRestore.RestoreCompleted, () =>
               {
                   Context.TransferSetup.TransferStage = TransferStage.ConnectOnly;
                   return states.ConnectAdditionalSourceLinkType;
               }, () => Context.TransferSetup.TransferStage == TransferStage.Backup)
               .PermitIf(StateDoBackup.DoBackupFailed, states.ConnectAdditionalSourceLinkType,
               () => Context.TransferSetup.TransferStage == TransferStage.Backup);

            // In the Backup or ConnectOnly stage, a new source connection forces the stage to
            // ConnectOnly and returns to connect-later. In the Transfer stage, the earlier guarded
            // permit sends the same trigger to the transfer instead.
            SM.Configure(states.ConnectAdditionalSourceLinkType)
                .PermitDynamicIf(StateConnect.DevicesConnected
                    , () =>
                    {
                        Context.TransferSetup.TransferStage = TransferStage.ConnectOnly;
                        return states.PhoneToPhoneConnectLater;
                    }
                    , () => Context.TransferSetup.TransferStage == TransferStage.Backup
                        || Context.TransferSetup.TransferStage == TransferStage.ConnectOnly);
        }

        protected override Func<IState> GetInitialState(StatePhoneToPhoneStates states)
        {
            // Every run starts at source device selection.
            return () => states.SelectSourceDevice;
        }

        protected override IStateOperationBase GetResultsReportingState()
        {
            // Reports results through the backup state built in InitializeStates.
            return _stateDoBackup;
        }
    }
}
