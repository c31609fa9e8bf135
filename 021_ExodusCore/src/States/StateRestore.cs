/*
 * Drives a restore to a target phone as a super state: it defines the child state set and its
 * construction data, builds the children and wires a single forward flow with optional content
 * pack steps. The path runs location, target device, content types, prefix, optional content pack
 * selection, verification and SMS installation, IMEI, connect and restore. The restore child is
 * kept in a field so it can be reported as the results state. On entry the target side is set to
 * use external phone entity queries.
 */
using System;
using Exodus.Connector;
using static Exodus.Connector.GenesisIni;
using Exodus.Core.Configuration;
using Exodus.Core.Helpers;
using Exodus.Core.Helpers.MCD;
using Exodus.Core.States.Connect;
using Exodus.Core.States.Diagnostics;
using Exodus.Core.States.Operations;
using Exodus.Core.States.Ume.SelectDevice;
using Exodus.Types;
using StateDoRestore = Exodus.Core.States.Operations.StateDoRestore;

namespace Exodus.Core.States
{
    /// <summary>
    /// Holds the child states; InitializeStates fills every field and ConfigureStates wires them.
    /// </summary>
    public class StateRestoreStates : StateCollection
    {
        public StateSelectPhoneDataLocation SelectLocation;
        public StateProvideImei ProvideImei;
        public StateSelectDeviceBase SelectTargetDevice;
        public StateSelectContentTypes SelectContentTypes;
        public StateSelectContentPacks SelectContentPacks;
        public StateConnect Connect;
        public StateDoRestore DoRestore;
        public StateVerifyContentAvailability VerifyContentAvailability;
        public StateSMSInstallation SMSInstallation;
        public StateSelectPrefix SelectPrefix;
    }

    /// <summary>
    /// Adds the diagnostics phone manager to the base construction data; the Connect child reads
    /// connection success from it.
    /// </summary>
    public class StateRestoreData : SuperStateConstructionData
    {
        public readonly IDiagnosticsPhoneManager DiagnosticsPhoneManager;

        public StateRestoreData(SuperStateConstructionData baseData, IDiagnosticsPhoneManager diagnosticsPhoneManager)
            : base(baseData)
        {
            DiagnosticsPhoneManager = diagnosticsPhoneManager;
        }
    }

    public class StateRestore : OperationSuperState<StateRestoreStates, StateRestoreData>
    {
        public static readonly Trigger RestoreCompleted = StateDoRestore.RestoreCompleted;
        /// <summary>
        /// The same instance becomes the DoRestore child and is returned by
        /// GetResultsReportingState.
        /// </summary>
        private StateDoRestore stateDoRestore;

        public StateRestore(StateRestoreData stateConstructionData)
            : base(stateConstructionData)
        {
        }
        public override void OnStateEntry()
        {
            base.OnStateEntry();
            Context.TransferSetup.GetSide(Side.Target).PhoneFeatures = PhoneFeatures.UseExternalPhoneEntitiesQueries;
        }
        protected override StateRestoreStates InitializeStates(StateRestoreData constructionData)
        {
            stateDoRestore = new StateDoRestore(constructionData, true);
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
            var copyMemoryMaskToLocalizedStringConverter =
                new CopyMemoryMaskToLocalizedStringConverter();
            var copyMemoryMaskToLocalizedStringConverter2 =
                new CopyMemoryMaskToLocalizedStringConverter2();
            // Only the target side is selected here, using the target operator list and new
            // repository instances.
            var stateSelectDeviceData = new StateSelectDeviceCreationData(constructionData, predefinedParams,
                copyMemoryMaskToLocalizedStringConverter.Convert,
                copyMemoryMaskToLocalizedStringConverter2.Convert,
                DataSource.GetDisabledContentMask,
                Side.Target,
                LicenseHandler.Instance.Valid,
                OperatorSelection.TargetOperators,
                new PhoneFamilyRepository(),
                new PhoneModelRepository(),
                new PhoneModelsContainerRepository());

            var mcdIoInterface = new ContentPackHelperNonStaticWrapper();
            var mcdStateCreationData = new McdStateCreationData(constructionData, mcdIoInterface);

            // Connect reads PhoneConnectionSucceeded through a lambda, so the value is taken each
            // time the state checks it.
            return new StateRestoreStates
            {
                SelectLocation = new StateSelectPhoneDataLocation(constructionData),
                SelectTargetDevice = new StateSelectDevice(stateSelectDeviceData),
                SelectContentTypes = new StateSelectContentTypes(stateSelectContentTypesCreationData),
                Connect = new StateConnect(constructionData, () => constructionData.DiagnosticsPhoneManager.PhoneConnectionSucceeded),
                DoRestore = stateDoRestore,
                SelectContentPacks = new StateSelectContentPacks(constructionData, true),
                ProvideImei = new StateProvideImei(constructionData),
                VerifyContentAvailability = new StateVerifyContentAvailability(mcdStateCreationData),
                SMSInstallation = new StateSMSInstallation(mcdStateCreationData),
                SelectPrefix = new StateSelectPrefix(constructionData)
            };
        }
        protected override void ConfigureStates(StateRestoreStates states)
        {
            // The flow starts with choosing where the phone data is located, then moves to the
            // target device.
            SM.Configure(states.SelectLocation)
                .Permit(StateSelectPhoneDataLocation.LocationSelected, states.SelectTargetDevice);

            // All five device selection triggers lead to content type selection.
            SM.Configure(states.SelectTargetDevice)
                .Permit(StateSelectDeviceBase.ImplementatorSelected, states.SelectContentTypes)
                .Permit(StateSelectDeviceBase.MemoryTypeSelected, states.SelectContentTypes)
                .Permit(StateSelectDeviceBase.ModelSelected, states.SelectContentTypes)
                .Permit(StateSelectDeviceBase.ModelsContainerSelected, states.SelectContentTypes)
                .Permit(StateSelectDeviceBase.SingleSimModelAutoSelected, states.SelectContentTypes);

            // Unlike the phone-to-phone flow, no connect step comes between content types and
            // prefix; the phone is connected only after the IMEI step.
            SM.Configure(states.SelectContentTypes)
                .Permit(StateSelectContentTypes.Done, states.SelectPrefix);

            // A copy of the states reference, captured by the lambdas below.
            var fuckClosureStates = states;

            // Example: with install-after-restore enabled and a target model that has content
            // packs, the flow goes to SelectContentPacks; otherwise it goes to ProvideImei.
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

            // With zero selected packs or distribution disabled, verification is skipped and the
            // flow goes to IMEI.
            SM.Configure(states.SelectContentPacks)
                .PermitDynamic(StateSelectContentPacks.ContentPacksSelected, () =>
                {
                    if (ContentPackHelper.SelectedContentPacks.Count > 0 && ContentPackHelper.MediaContentDistributionEnabled)
                    {
                        return fuckClosureStates.VerifyContentAvailability;
                    }
                    return fuckClosureStates.ProvideImei;
                });

            // SMS installation runs only when SMS install packs exist and distribution is enabled.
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

            // These last transitions carry no stage guard, so a provided IMEI always leads to
            // connect and a connection always leads to the restore.
            SM.Configure(states.ProvideImei)
                .Permit(StateProvideImei.ImeiProvided, states.Connect);
            SM.Configure(states.Connect)
                .Permit(StateConnect.DevicesConnected, states.DoRestore);
        }
        protected override Func<IState> GetInitialState(StateRestoreStates states)
        {
            // Every run starts at data location selection.
            return () => states.SelectLocation;
        }
        protected override IStateOperationBase GetResultsReportingState()
        {
            return stateDoRestore;
        }
    }
}
