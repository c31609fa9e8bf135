/*
 * Holds the ten child states of the diagnostics superstate, which StateDiagnostics2 creates in
 * InitializeStates and wires together in ConfigureStates.
 */
using System.ServiceModel;
using Exodus.Core.Configuration;
using Exodus.Core.Helpers;
using Exodus.Core.States.Operations;
using Exodus.Core.States.Ume.SelectDevice;
using Exodus.Connector;
using Exodus.DiagnosticsClient.DiagnosticsLogsService;
using Exodus.DiagnosticsClient.DiagnosticsService;
using Exodus.DiagnosticsClient.DiagnosticsSessionService;
using Exodus.Types;

namespace Exodus.Core.States.Diagnostics
{
    public class StateDiagnostics2States : StateCollection
    {
        public StateSelectDeviceBase SelectDevice;
        public StateDiagnosticsGetRequest2 GetRequest;
        public StateDiagnosticsUserInteraction ProcessPrologue;
        public StateDiagnosticsProcessAction ProcessAction;
        public StateDiagnosticsUserInteraction ProcessEpilogue;
        /// <summary>
        /// The three join states do no work of their own here; their entry actions are attached in
        /// ConfigureStates, and each one leads back to GetRequest.
        /// </summary>
        public StateJoin BeforeAbort;
        public StateJoin BeforeFailed;
        public StateJoin BeforeSession;
        public StateCheckIfPackageUpdated CheckIfPackageUpdated;
        public StateCleanDiagnostics Finalize;
    }
}
