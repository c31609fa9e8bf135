/*
 * The phone of one side in a diagnostics session: runs the atomic actions of the diagnostics
 * server's nodes on that phone through the transfer engine and gives back their results. The phone
 * is ready once the engine sees it; an operation that finds no phone ends the node with
 * ConnectionError. A phone that ran operations needs finalizing before it is released.
 */
using System;
using System.Collections.Generic;
using Exodus.DiagnosticsClient.DiagnosticsService;
using Exodus.Types;
using GenesisEngine;
using log4net;

namespace Exodus.Connector
{
    public class CDiagnosticPhone : IDisposable
    {
        private static readonly ILog _log = LogManager.GetLogger(typeof(CDiagnosticPhone));

        private Side _side;
        private bool _phoneReady;
        private bool _finalizeNeeded;

        public void Initialize(TransferSetup transferSetup, Side side)
        {
            _side = side;
            _phoneReady = TransferEngine.ConnectedPhones > 0;
            _log.InfoFormat("Diagnostics phone on {0} ({1}): ready {2}", side, transferSetup.GetSide(side).Model, _phoneReady);
        }

        public bool IsPhoneReady()
        {
            return _phoneReady;
        }

        public void SetPhoneReady(bool ready)
        {
            _phoneReady = ready;
        }

        public void Disconnect()
        {
            _phoneReady = false;
        }

        public bool FinalizeNeeded()
        {
            return _finalizeNeeded;
        }

        /// <summary>Ends the diagnostics protocol on the phone.</summary>
        public void ProcessFinalize()
        {
            TransferEngine.Run("Diagnostics.Finalize");
            _finalizeNeeded = false;
        }

        public void Dispose()
        {
            Disconnect();
        }

        /// <summary>The engine's operations ask the user nothing here (as TransferManager's).</summary>
        public void SetUserInteraction(IUICallback ui)
        {
        }

        /// <summary>The engine collects no phone logs to send here.</summary>
        public void SetDiagCalback(IDiagCallback diagCallback)
        {
        }

        /// <summary>Runs the actions' operations in order; an action without one passes. Stops at the first that fails.</summary>
        public BPNodeResultStatusEnum Execute(List<AtomicAction> actions, List<AtomicActionResult> results)
        {
            foreach (AtomicAction action in actions)
            {
                if (action.Operation != null)
                {
                    EngineResult result = TransferEngine.Run("Diagnostics." + action.Operation.OperationCode);
                    if (result != EngineResult.Success)
                    {
                        _log.WarnFormat("Diagnostics operation {0} on {1} failed: {2}", action.Operation.OperationCode, _side, result);
                        _phoneReady = false;
                        return BPNodeResultStatusEnum.ConnectionError;
                    }
                    _finalizeNeeded = true;
                }
                results.Add(new AtomicActionResult
                {
                    CorrelationId = action.CorrelationId,
                    Status = AtomicActionResultStatus.Success,
                    OperationResult = new OperationResult { Parameters = new Dictionary<int, ParameterResult>() }
                });
            }
            return BPNodeResultStatusEnum.Success;
        }

        /// <summary>Help on connecting the phone after a connection error; none for other failures.</summary>
        public HelpProvider GetFailHelp(BPNodeResultStatusEnum result)
        {
            return result == BPNodeResultStatusEnum.ConnectionError ? TransferManager.HelpProvider : null;
        }

        /// <summary>The database's help after a passed session (Help\DiagnosticsDone.txt); null when it has none.</summary>
        public HelpProvider GetSuccessHelp()
        {
            string text = HelpProvider.ReadHelp("DiagnosticsDone");
            return text == null ? null : new HelpProvider(new[] { new HelpEntry(DataSource.GetString(StringId.AransMessages_DoneTitle), text, null, _side) });
        }
    }
}
