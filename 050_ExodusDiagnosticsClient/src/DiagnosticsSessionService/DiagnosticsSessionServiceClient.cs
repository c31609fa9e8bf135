/*
 * The diagnostics server's session service: opens a session for a unit and a phone model, and
 * ends it. The client's endpoint comes from the application's configuration (contract
 * "DiagnosticsSessionService.IDiagnosticsSessionService").
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;
using Exodus.DiagnosticsClient.DiagnosticsService;

namespace Exodus.DiagnosticsClient.DiagnosticsSessionService
{
    internal static class Contract
    {
        public const string Namespace = "urn:exodus:diagnostics:session";
    }

    public enum SessionNotStartedReason
    {
        General = 0,
        /// <summary>Another session holds the unit.</summary>
        Locked = 1
    }

    [DataContract(Namespace = Contract.Namespace)]
    public class StartSessionRequest
    {
        [DataMember]
        public string Module { get; set; }

        [DataMember]
        public string AutoPK { get; set; }

        [DataMember]
        public string FamilyId { get; set; }

        [DataMember]
        public string UnitSerial { get; set; }

        [DataMember]
        public string Culture { get; set; }

        [DataMember]
        public string TouchVersion { get; set; }
    }

    [DataContract(Namespace = Contract.Namespace)]
    public class StartSessionResponse
    {
        [DataMember]
        public bool Started { get; set; }

        [DataMember]
        public SessionNotStartedReason Reason { get; set; }

        [DataMember]
        public Guid SessionId { get; set; }
    }

    [ServiceContract(Namespace = Contract.Namespace, ConfigurationName = "DiagnosticsSessionService.IDiagnosticsSessionService")]
    public interface IDiagnosticsSessionService
    {
        [OperationContract]
        StartSessionResponse StartSession(StartSessionRequest request);

        /// <returns>SessionEnd.</returns>
        [OperationContract]
        ResponseBase EndSession(Guid sessionId);
    }

    public class DiagnosticsSessionServiceClient : ClientBase<IDiagnosticsSessionService>, IDiagnosticsSessionService
    {
        public DiagnosticsSessionServiceClient()
        {
        }

        public StartSessionResponse StartSession(StartSessionRequest request)
        {
            return Channel.StartSession(request);
        }

        public ResponseBase EndSession(Guid sessionId)
        {
            return Channel.EndSession(sessionId);
        }
    }
}
