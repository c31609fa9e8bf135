/*
 * Data contracts of the diagnostics server's messages. The server answers each request with a
 * business-process node (BPNode) of atomic actions, or with SessionEnd; the kiosk runs the actions
 * (on the phone, or locally for those that need none) and sends their results back in a
 * BPNodeResult with the next request.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Exodus.DiagnosticsClient.DiagnosticsService
{
    internal static class Contract
    {
        public const string Namespace = "urn:exodus:diagnostics";
    }

    [DataContract(Namespace = Contract.Namespace)]
    [KnownType(typeof(BPNodeResult))]
    public class RequestBase
    {
    }

    [DataContract(Namespace = Contract.Namespace)]
    [KnownType(typeof(BPNode))]
    [KnownType(typeof(SessionEnd))]
    public class ResponseBase
    {
    }

    /// <summary>The actions the server asks the kiosk to run next.</summary>
    [DataContract(Namespace = Contract.Namespace)]
    public class BPNode : ResponseBase
    {
        [DataMember]
        public AtomicAction[] Actions { get; set; }
    }

    /// <summary>The server has no more actions: the session is over.</summary>
    [DataContract(Namespace = Contract.Namespace)]
    public class SessionEnd : ResponseBase
    {
    }

    /// <summary>The results of the last BPNode's actions.</summary>
    [DataContract(Namespace = Contract.Namespace)]
    public class BPNodeResult : RequestBase
    {
        [DataMember]
        public ResultStatus Status { get; set; }

        [DataMember]
        public AtomicActionResult[] Results { get; set; }
    }

    [DataContract(Namespace = Contract.Namespace)]
    public class ResultStatus
    {
        [DataMember]
        public BPNodeResultStatusEnum StatusCode { get; set; }
    }

    /// <summary>
    /// Outcome of a node. The executors report a passed node as Pass, Succeeded or Done and the
    /// state machine tests for Success, so these names are one value.
    /// </summary>
    public enum BPNodeResultStatusEnum
    {
        Success = 0,
        StatusOk = Success,
        Pass = Success,
        Succeeded = Success,
        Done = Success,
        Error = 1,
        ConnectionError = 2,
        NoSpaceError = 3,
        MissingFilesError = 4,
        ContentMismatchError = 5,
        OtherException = 6,
        Timeout = 7
    }

    [DataContract(Namespace = Contract.Namespace)]
    public class AtomicAction
    {
        [DataMember]
        public Guid CorrelationId { get; set; }

        /// <summary>The operation to run; null for an action that only interacts with the user.</summary>
        [DataMember]
        public OperationInfo Operation { get; set; }

        [DataMember]
        public InteractionBase Prolouge { get; set; }

        [DataMember]
        public InteractionBase Epilouge { get; set; }

        [DataMember]
        public bool AlwaysShowEpiloge { get; set; }
    }

    [DataContract(Namespace = Contract.Namespace)]
    public class OperationInfo
    {
        [DataMember]
        public long OperationCode { get; set; }

        /// <summary>Input parameters by parameter id.</summary>
        [DataMember]
        public Dictionary<int, string> Parameters { get; set; }
    }

    [DataContract(Namespace = Contract.Namespace)]
    public class AtomicActionResult
    {
        [DataMember]
        public Guid CorrelationId { get; set; }

        [DataMember]
        public AtomicActionResultStatus Status { get; set; }

        [DataMember]
        public OperationResult OperationResult { get; set; }

        [DataMember]
        public bool LogicalFailure { get; set; }

        [DataMember]
        public InteractionResultBase ProlougeResult { get; set; }

        [DataMember]
        public InteractionResultBase EpilougeResult { get; set; }
    }

    public enum AtomicActionResultStatus
    {
        StatusError = 0,
        Success = 1
    }

    [DataContract(Namespace = Contract.Namespace)]
    public class OperationResult
    {
        /// <summary>Output parameters by parameter id.</summary>
        [DataMember]
        public Dictionary<int, ParameterResult> Parameters { get; set; }
    }

    [DataContract(Namespace = Contract.Namespace)]
    public class ParameterResult
    {
        [DataMember]
        public ResultStatusEnum ResultStatus { get; set; }

        [DataMember]
        public string Value { get; set; }
    }

    public enum ResultStatusEnum
    {
        Success = 0,
        Failure = 1,
        Info = 2,
        Ok = 3
    }

    /// <summary>Operation codes the kiosk answers itself.</summary>
    public enum AtomicActionId : long
    {
        TransactionAudit = 4100
    }

    /// <summary>Output parameter ids (operation code * 10 + n).</summary>
    public enum AtomicActionParameterId : uint
    {
        TransactionServer = 41000
    }
}
