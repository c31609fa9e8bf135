/*
 * Extends the super-state construction data with a diagnostics phone manager, passing the base
 * data to the base constructor and keeping the manager reference as given.
 */
namespace Exodus.Core.States
{
    using Diagnostics;

    public class StateBackupFlashRestoreData : SuperStateConstructionData
    {
        public readonly IDiagnosticsPhoneManager DiagnosticsPhoneManager;

        public StateBackupFlashRestoreData(SuperStateConstructionData baseData, IDiagnosticsPhoneManager diagnosticsPhoneManager)
            : base(baseData)
        {
            this.DiagnosticsPhoneManager = diagnosticsPhoneManager;
        }
    }
}
