/*
 * Owns at most one CDiagnosticPhone and forwards calls to it. While no phone exists, each call
 * becomes a no-op or returns false, null or Error. EnsureInitialization creates and initializes
 * the phone once. Disconnect, finalize and release log exceptions instead of throwing them, and
 * release always clears the reference, so the next EnsureInitialization builds a new phone.
 * Executors share one manager and clear PhoneConnectionSucceeded before running, which gates
 * finalization.
 */
using System;
using System.Collections.Generic;
using Exodus.Connector;
using Exodus.DiagnosticsClient.DiagnosticsService;
using Exodus.Types;
using log4net;

namespace Exodus.Core.States.Diagnostics
{
    public class DiagnosticsPhoneManager : IDiagnosticsPhoneManager
    {
        private CDiagnosticPhone _diagnosticPhone;
        readonly ILog _log = LogManager.GetLogger(typeof(DiagnosticsPhoneManager));

        /// <summary>
        /// Reads false when no phone exists, and a value set while no phone exists is discarded.
        /// </summary>
        public bool PhoneConnectionSucceeded
        {
            get { return _diagnosticPhone != null && _diagnosticPhone.IsPhoneReady(); }
            set
            {
                if (_diagnosticPhone != null)
                {
                    _diagnosticPhone.SetPhoneReady(value);
                }
            }
        }

        /// <summary>
        /// Later calls are ignored even if they pass a different setup or side. The field is
        /// assigned before Initialize runs, so if Initialize throws, the instance is kept and later
        /// calls do not initialize it again.
        /// </summary>
        public void EnsureInitialization(TransferSetup transferSetup, Side side)
        {
            if (_diagnosticPhone != null)
            {
                return;
            }
            _diagnosticPhone = new CDiagnosticPhone();
            _diagnosticPhone.Initialize(transferSetup, side);

        }
        public void DisconnectDiagnosticsPhone()
        {
            if (_diagnosticPhone == null)
            {
                return;
            }
            try
            {
                _diagnosticPhone.Disconnect();
            }
            catch (Exception e)
            {
                _log.Error(e);
            }
        }

        public void FinalizeDiagnosticsPhone()
        {
            if (_diagnosticPhone == null)
            {
                return;
            }
            try
            {
                // Finalization runs only if the phone asks for it and the connection is still
                // flagged ready. A phone whose flag was cleared by an executor is therefore not
                // finalized.
                if (_diagnosticPhone.FinalizeNeeded() && PhoneConnectionSucceeded)
                {
                    _diagnosticPhone.ProcessFinalize();
                }
            }
            catch (Exception e)
            {
                _log.Error(e);
            }
        }

        public void ReleaseDiagnosticsPhone()
        {
            if (_diagnosticPhone == null)
            {
                return;
            }
            try
            {
                _diagnosticPhone.Dispose();
            }
            catch (Exception e)
            {
                _log.Error(e);
            }
            finally
            {
                // The reference is cleared in finally, so it is dropped even when Dispose throws.
                _diagnosticPhone = null;
            }
        }

        public void SetUserInteraction(IUICallback ui)
        {
            if (_diagnosticPhone == null)
            {
                return;
            }
            _diagnosticPhone.SetUserInteraction(ui);
        }

        public void SetDiagCallback(IDiagCallback diagCallback)
        {
            if (_diagnosticPhone == null)
            {
                return;
            }
            // The method name called on the phone is spelled as shown.
            _diagnosticPhone.SetDiagCalback(diagCallback);
        }

        public bool FinalizeNeed()
        {
            return _diagnosticPhone != null && _diagnosticPhone.FinalizeNeeded();
        }
        /// <summary>
        /// Returns Error without touching results when no phone has been initialized.
        /// </summary>
        public BPNodeResultStatusEnum Execute(List<AtomicAction> actions, List<AtomicActionResult> results)
        {
            if (_diagnosticPhone == null)
            {
                return BPNodeResultStatusEnum.Error;
            }
            return _diagnosticPhone.Execute(actions, results);
        }
        public HelpProvider GetFailHelp(BPNodeResultStatusEnum result)
        {
            if (_diagnosticPhone == null)
            {
                return null;
            }
            return _diagnosticPhone.GetFailHelp(result);
        }

        public HelpProvider GetSuccessHelp()
        {
            if (_diagnosticPhone == null)
            {
                return null;
            }
            return _diagnosticPhone.GetSuccessHelp();
        }
    }
}
