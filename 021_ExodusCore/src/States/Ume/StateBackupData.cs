/*
 * Construction data for backup super states: the base data copied through the base constructor,
 * plus a diagnostics phone manager.
 */
using Exodus.Core.States.Diagnostics;

namespace Exodus.Core.States.Ume
{
    public class StateBackupData : SuperStateConstructionData
    {
        public readonly IDiagnosticsPhoneManager DiagnosticsPhoneManager;

        public StateBackupData(SuperStateConstructionData baseData, IDiagnosticsPhoneManager diagnosticsPhoneManager)
            : base(baseData)
        {
            DiagnosticsPhoneManager = diagnosticsPhoneManager;
        }
    }
}
