using Exodus.Connector;
using Exodus.DiagnosticsClient.DiagnosticsService;
using Exodus.Types;
using System.Collections.Generic;

namespace Exodus.Core.States.Diagnostics
{
    /// <summary>
    /// Provides a manager that handles the behavior of diagnostics process.
    /// This interface does not include the execute action step.
    /// </summary>
    public interface IDiagnosticsPhoneManager
    {
        void EnsureInitialization(TransferSetup transferSetup, Side side);
        void DisconnectDiagnosticsPhone();
        bool PhoneConnectionSucceeded { get; set; }
        void ReleaseDiagnosticsPhone();
        
        /// <summary>
        /// When set this indicates that some low level services are finalized and this must be reflected before closing the application/script
        /// </summary>
        void FinalizeDiagnosticsPhone();

        void SetUserInteraction(IUICallback ui);

        /// <summary>
        /// Set Diagnostics callback
        /// </summary>
        /// <param name="diagCallback"></param>
        void SetDiagCallback(IDiagCallback diagCallback);

        bool FinalizeNeed();
        BPNodeResultStatusEnum Execute(List<AtomicAction> currentlyProcessedActions, List<AtomicActionResult> results);
        HelpProvider GetFailHelp(BPNodeResultStatusEnum result);
        HelpProvider GetSuccessHelp();
    }
}
