/*
 * A state without UI that, on entry, asks the diagnostics phone manager to disconnect the
 * diagnostics phone and then fires DiagPhoneDisconnected. Any exception from the disconnect is
 * logged and swallowed, so the trigger fires even when disconnecting fails and the state machine
 * does not stall here.
 */
using System;
using Exodus.Core.States.Diagnostics;

namespace Exodus.Core.States.Operations
{
    public class StateDisconnectDiagPhone : StateWithoutUi
    {
        public static readonly Trigger DiagPhoneDisconnected = new Trigger("StateCleanDiagnostics.DiagPhoneDisconnected");

        private readonly IDiagnosticsPhoneManager _diagnosticsPhoneManager;

        public StateDisconnectDiagPhone(StateConstructionData stateConstrutionData, IDiagnosticsPhoneManager diagnosticsPhoneManager)
            : base(stateConstrutionData)
        {
            _diagnosticsPhoneManager = diagnosticsPhoneManager;
        }

        public override void OnStateEntry()
        {
            base.OnStateEntry();
            try
            {
                _diagnosticsPhoneManager.DisconnectDiagnosticsPhone();                
            }
            catch (Exception ex)
            {
                mLog.Error(ex);
            }

            Fire(DiagPhoneDisconnected);
        }
    }
}
