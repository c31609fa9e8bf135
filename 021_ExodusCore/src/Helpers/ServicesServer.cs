/*
 * The diagnostics server as the diagnostics states see it: a session opened through the session
 * service, the actions got through the action service and the phone's logs sent through the logs
 * service. The three clients take their endpoints from the application's configuration.
 */
using System;
using System.IO;
using System.ServiceModel;
using Exodus.DiagnosticsClient.DiagnosticsLogsService;
using Exodus.DiagnosticsClient.DiagnosticsService;
using Exodus.DiagnosticsClient.DiagnosticsSessionService;

namespace Exodus.Core.Helpers
{
    public class ServicesServer : IServicesServer
    {
        private readonly string _culture;
        private readonly string _touchVersion;
        private readonly DiagnosticsSessionServiceClient _sessionServiceClient;
        private readonly DiagnosticsLogsServiceClient _logsServiceClient;
        private readonly DiagnosticsServiceClient _serviceClient;
        private Guid? _sessionId;

        public ServicesServer(string culture, string touchVersion, DiagnosticsSessionServiceClient sessionServiceClient,
            DiagnosticsLogsServiceClient logsServiceClient, DiagnosticsServiceClient serviceClient)
        {
            _culture = culture;
            _touchVersion = touchVersion;
            _sessionServiceClient = sessionServiceClient;
            _logsServiceClient = logsServiceClient;
            _serviceClient = serviceClient;
        }

        public bool InSession
        {
            get { return _sessionId.HasValue; }
        }

        public void StartSession(SessionData sessionData)
        {
            if (InSession)
            {
                throw new InSessionException();
            }

            StartSessionResponse response;
            try
            {
                response = _sessionServiceClient.StartSession(new StartSessionRequest
                {
                    Module = sessionData.Module,
                    AutoPK = sessionData.AutoPK,
                    FamilyId = sessionData.FamilyId,
                    UnitSerial = sessionData.UnitSerial,
                    Culture = _culture,
                    TouchVersion = _touchVersion
                });
            }
            catch (CommunicationException ex)
            {
                throw new StartSessionException(ex);
            }

            if (!response.Started)
            {
                throw new StartSessionException(response.Reason);
            }
            _sessionId = response.SessionId;
        }

        public ResponseBase EndSession()
        {
            var sessionId = CurrentSession();
            _sessionId = null;
            return _sessionServiceClient.EndSession(sessionId);
        }

        public ResponseBase GetActions(RequestBase request)
        {
            var response = _serviceClient.GetActions(CurrentSession(), request);
            if (response is SessionEnd)
            {
                _sessionId = null;
            }
            return response;
        }

        public void SendLogsToServer(string guid, string filePath, int isZipped)
        {
            _logsServiceClient.UploadLogs(CurrentSession(), guid, Path.GetFileName(filePath), File.ReadAllBytes(filePath), isZipped);
        }

        private Guid CurrentSession()
        {
            if (!_sessionId.HasValue)
            {
                throw new NoSessionException();
            }
            return _sessionId.Value;
        }
    }
}
