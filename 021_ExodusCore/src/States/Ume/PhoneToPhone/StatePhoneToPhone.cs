/*
 * Declares the inner states used by the phone-to-phone flow, and the construction data that adds a
 * diagnostics phone manager to the base super-state data. The collection lists separate device
 * selection for the source and target sides, several connection steps, content selection, optional
 * content availability and SMS states, and the transfer itself.
 */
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

namespace Exodus.Core.States.Ume.PhoneToPhone
{
    public class StatePhoneToPhoneStates : StateCollection
    {
        public StateSelectDeviceBase SelectSourceDevice;
        public StateSelectDeviceBase SelectTargetDevice;
        public StateProvideImei ProvideImei;
        public StateSelectContentTypes SelectContentTypes;
        public StateSelectContentPacks SelectContentPacks;
        /// <summary>
        /// Three fields share the StateConnectLinkType type, one per source connection step;
        /// ConnectTarget connects only the target.
        /// </summary>
        public StateConnectLinkType ConnectSource;
        public StateConnectTargetOnly ConnectTarget;
        public StateConnectLinkType ConnectDifferentSourceLinkType;
        public StateDoPhoneToPhone DoPhoneToPhone;
        public StatePhoneToPhoneConnectLater PhoneToPhoneConnectLater;
        public StateConnectLinkType ConnectAdditionalSourceLinkType;
        public StateVerifyContentAvailability VerifyContentAvailability;
        public StateSMSInstallation SMSInstallation;
        public StateSelectPrefix SelectPrefix;
    }

    /// <summary>
    /// Has the same shape as StateInstallContentData and StateBackupData: a base copy plus one
    /// diagnostics phone manager.
    /// </summary>
    public class StatePhoneToPhoneData : SuperStateConstructionData
    {
        public readonly IDiagnosticsPhoneManager DiagnosticsPhoneManager;

        public StatePhoneToPhoneData(SuperStateConstructionData baseData, IDiagnosticsPhoneManager diagnosticsPhoneManager) : base(baseData)
        {
            DiagnosticsPhoneManager = diagnosticsPhoneManager;
        }
    }
}
