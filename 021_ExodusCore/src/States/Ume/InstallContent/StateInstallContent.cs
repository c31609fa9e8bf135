/*
 * Defines the content-installation super state as an inner state machine. It runs from a
 * package-update check, through target device and content-pack selection, an optional content
 * availability check and optional SMS installation, then IMEI entry and connection, to the install
 * itself. Two dynamic transitions read ContentPackHelper flags when they fire, to decide whether
 * the availability and SMS steps run. The DoInstallContent instance is held in a field because it
 * is both a configured target and the state that reports results.
 */
using Exodus.Connector;
using static Exodus.Connector.GenesisIni;
using Exodus.Core.Helpers;
using Exodus.Core.Helpers.MCD;
using Exodus.Core.States.Connect;
using Exodus.Core.States.Diagnostics;
using Exodus.Core.States.Operations;
using Exodus.Core.States.Ume.SelectDevice;
using Exodus.Types;
using System;

namespace Exodus.Core.States.Ume.InstallContent
{
    public class StateInstallContentStates : StateCollection
    {
        public StateSelectDeviceBase SelectTargetDevice;
        public StateProvideImei ProvideImei;
        public StateSelectContentPacks SelectContentPacks;
        public StateConnect Connect;
        public StateDoInstallContent DoInstallContent;
        public StateVerifyContentAvailability VerifyContentAvailability;
        public StateSMSInstallation SMSInstallation;
        public StateCheckIfPackageUpdated CheckIfPackageUpdated;
    }

    /// <summary>
    /// Adds the diagnostics phone manager to the base construction data; the Connect state reads
    /// its connection result.
    /// </summary>
    public class StateInstallContentData : SuperStateConstructionData
    {
        public readonly IDiagnosticsPhoneManager DiagnosticsPhoneManager;

        public StateInstallContentData(SuperStateConstructionData baseData, IDiagnosticsPhoneManager diagnosticsPhoneManager)
            : base(baseData)
        {
            DiagnosticsPhoneManager = diagnosticsPhoneManager;
        }
    }

    public class StateInstallContent : OperationSuperState<StateInstallContentStates, StateInstallContentData>
    {
        /// <summary>
        /// Republishes inner triggers on the super state so that outer configuration can refer to
        /// them.
        /// </summary>
        public static readonly Trigger InstallContentCompleted = StateDoInstallContent.InstallContentCompleted;
        public static readonly Trigger SMSInstallContentCompleted = StateSMSInstallation.SMSInstallContentCompleted;
        /// <summary>
        /// Set in InitializeStates and used again by ConfigureStates and GetResultsReportingState,
        /// so InitializeStates must run first.
        /// </summary>
        private StateDoInstallContent stateDoInstallContent;

        public StateInstallContent(StateInstallContentData stateConstructionData) : base(stateConstructionData) { }

        public override void OnStateEntry()
        {
            base.OnStateEntry();
            // Assigns the target features outright, replacing any value set before.
            this.Context.TransferSetup.GetSide(Side.Target).PhoneFeatures = PhoneFeatures.Enabled | PhoneFeatures.ContentInstallIsSupported;            
        }

        protected override StateInstallContentStates InitializeStates(StateInstallContentData creationData)
        {
            stateDoInstallContent = new StateDoInstallContent(creationData);

            PredefinedParams predefinedParams = new PredefinedParams(Exodus.Core.Configuration.PredefinedParams.Instance.AreUsed);
            CopyMemoryMaskToLocalizedStringConverter converter = new CopyMemoryMaskToLocalizedStringConverter();
            CopyMemoryMaskToLocalizedStringConverter2 converter2 = new CopyMemoryMaskToLocalizedStringConverter2();

            var targetDeviceCreationData = new StateSelectDeviceCreationData(creationData, predefinedParams, converter.Convert, converter2.Convert,
                DataSource.GetDisabledContentMask, Side.Target, LicenseHandler.Instance.Valid, OperatorSelection.TargetOperators,
                new PhoneFamilyRepository(), new PhoneModelRepository(), new PhoneModelsContainerRepository());

            var contentPackHelperNonStaticWrapper = new ContentPackHelperNonStaticWrapper();
            // VerifyContentAvailability and SMSInstallation share this one creation data and
            // wrapper instance.
            var mcdStateCreationData = new McdStateCreationData(creationData, contentPackHelperNonStaticWrapper);

            return new StateInstallContentStates()
            {
                SelectTargetDevice = new StateSelectDevice(targetDeviceCreationData),

                SelectContentPacks = new StateSelectContentPacks(creationData, false),

                Connect = new StateConnect(creationData, () => creationData.DiagnosticsPhoneManager.PhoneConnectionSucceeded),

                DoInstallContent = this.stateDoInstallContent,

                ProvideImei = new StateProvideImei(creationData),

                VerifyContentAvailability = new StateVerifyContentAvailability(mcdStateCreationData),

                SMSInstallation = new StateSMSInstallation(mcdStateCreationData),
                CheckIfPackageUpdated = new StateCheckIfPackageUpdated(creationData),
            };
        }

        protected override void ConfigureStates(StateInstallContentStates states)
        {
            // Continue is the only way out of the package check.
            this.SM.Configure(states.CheckIfPackageUpdated)
                .Permit(StateCheckIfPackageUpdated.Continue, states.SelectTargetDevice);

            this.SM.Configure(states.SelectTargetDevice)
                .Permit(StateSelectDeviceBase.ImplementatorSelected, states.SelectContentPacks)
                .Permit(StateSelectDeviceBase.MemoryTypeSelected, states.SelectContentPacks)
                .Permit(StateSelectDeviceBase.ModelSelected, states.SelectContentPacks)
                .Permit(StateSelectDeviceBase.ModelsContainerSelected, states.SelectContentPacks)
                .Permit(StateSelectDeviceBase.SingleSimModelAutoSelected, states.SelectContentPacks);

            // fuck closure
            var fuckClosureStates = states;

            // The target is chosen when ContentPacksSelected fires. MCD enabled goes to the
            // availability check; otherwise the flow skips straight to IMEI entry.
            this.SM.Configure(states.SelectContentPacks)
                .PermitDynamic(StateSelectContentPacks.ContentPacksSelected, () =>
                {
                    if (ContentPackHelper.MediaContentDistributionEnabled)
                    {
                        return fuckClosureStates.VerifyContentAvailability;
                    }

                    return fuckClosureStates.ProvideImei;
                });

            this.SM.Configure(states.VerifyContentAvailability)
                .PermitDynamic(StateVerifyContentAvailability.ContentPacksVerified, () =>
                {
                    // Needs both flags: SMS packs existing while media content distribution is off
                    // still leads to ProvideImei.
                    if (ContentPackHelper.SMSInstallPacksExist && ContentPackHelper.MediaContentDistributionEnabled)
                    {
                        return states.SMSInstallation;
                    }

                    return states.ProvideImei;
                });

            this.SM.Configure(states.SMSInstallation)
                .Permit(StateSMSInstallation.PhoneIdentifyToServerSucceeded, states.ProvideImei);

            this.SM.Configure(states.ProvideImei)
                .Permit(StateProvideImei.ImeiProvided, states.Connect);

            // The field holds the same instance as states.DoInstallContent.
            this.SM.Configure(states.Connect)
                .Permit(StateConnect.DevicesConnected, this.stateDoInstallContent);
        }

        protected override Func<IState> GetInitialState(StateInstallContentStates states)
        {
            return () => states.CheckIfPackageUpdated;
        }

        protected override IStateOperationBase GetResultsReportingState()
        {
            // Results come from the install step, not from the super state.
            return this.stateDoInstallContent;
        }
    }
}
