/*
 * Carries what the diagnostics super state and its child states need from outside: a getter for
 * the current action batch, a setter for the node result status, the diagnostics phone manager,
 * the diagnostics callback and the side being operated on.
 */
using System;
using System.Collections.Generic;
using Exodus.DiagnosticsClient.DiagnosticsService;
using Exodus.Types;

namespace Exodus.Core.States.Diagnostics
{
    public class StateDiagnosticsProcessActionCreationData:SuperStateConstructionData
    {
        /// <summary>
        /// Child states call this each time they need the batch, so it returns the batch that is
        /// current at that moment.
        /// </summary>
        public readonly Func<IList<Tuple<AtomicAction, AtomicActionResult>>> GetCurrentActionsBatch;
        public readonly Action<BPNodeResultStatusEnum> SetBpNodeResultStatus;
        public readonly IDiagnosticsPhoneManager DiagnosticsPhoneManager;
        public readonly IDiagCallback DiagCallback;
        public readonly Side OperationSide;

        public StateDiagnosticsProcessActionCreationData(SuperStateConstructionData baseConstructionData, 
                                                       Func<IList<Tuple<AtomicAction, AtomicActionResult>>> getCurrentActionsBatch, 
                                                       Action<BPNodeResultStatusEnum> setBpNodeResultStatus, 
                                                       IDiagnosticsPhoneManager diagnosticsPhoneManager,
                                                       IDiagCallback diagCallback, Side Side)
            : base(baseConstructionData)
        {
            GetCurrentActionsBatch = getCurrentActionsBatch;
            SetBpNodeResultStatus = setBpNodeResultStatus;
            DiagnosticsPhoneManager = diagnosticsPhoneManager;
            DiagCallback = diagCallback;
            OperationSide = Side;
        }
    }
}
