/*
 * Stand-in for the remote diagnostics server, which in the product drives the phone tests of a
 * diagnostics or buyback session. It hosts the client's three contracts (session, actions, logs)
 * over BasicHttpBinding on the address it is given (127.0.0.1 by default) and answers from the
 * requests it gets. It drives no phone: a session asks the kiosk for its diagnostics
 * capabilities (operation 1060, which needs no phone), then shows the operator a message that
 * repeats what the kiosk reported and says that no phone test was run, then ends.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using Exodus.DiagnosticsClient.DiagnosticsLogsService;
using Exodus.DiagnosticsClient.DiagnosticsService;
using Exodus.DiagnosticsClient.DiagnosticsSessionService;

namespace DiagnosticsServer
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class DiagnosticsServer : IDiagnosticsSessionService, IDiagnosticsService, IDiagnosticsLogsService
    {
        public const long DiagnosticsInfoOperation = 1060;

        private class Session
        {
            public StartSessionRequest Request;
            public int Step;
        }

        private readonly Dictionary<Guid, Session> _sessions = new Dictionary<Guid, Session>();
        private readonly string _logsFolder;

        public DiagnosticsServer(string logsFolder)
        {
            _logsFolder = logsFolder;
        }

        public StartSessionResponse StartSession(StartSessionRequest request)
        {
            lock (_sessions)
            {
                if (string.IsNullOrEmpty(request.Module) || string.IsNullOrEmpty(request.UnitSerial))
                {
                    return new StartSessionResponse { Started = false, Reason = SessionNotStartedReason.General };
                }

                if (_sessions.Values.Any(s => s.Request.UnitSerial == request.UnitSerial))
                {
                    return new StartSessionResponse { Started = false, Reason = SessionNotStartedReason.Locked };
                }

                var id = Guid.NewGuid();
                _sessions[id] = new Session { Request = request };
                return new StartSessionResponse { Started = true, SessionId = id };
            }
        }

        public ResponseBase EndSession(Guid sessionId)
        {
            lock (_sessions)
            {
                _sessions.Remove(sessionId);
            }
            return new SessionEnd();
        }

        public ResponseBase GetActions(Guid sessionId, RequestBase request)
        {
            Session session;
            lock (_sessions)
            {
                if (!_sessions.TryGetValue(sessionId, out session))
                {
                    throw new FaultException("No such session: " + sessionId);
                }
            }

            var results = request as BPNodeResult;
            if (results != null && results.Status != null && results.Status.StatusCode != BPNodeResultStatusEnum.Success)
            {
                return EndSession(sessionId);
            }

            switch (session.Step++)
            {
                case 0:
                    return Node(new AtomicAction
                    {
                        CorrelationId = Guid.NewGuid(),
                        Operation = new OperationInfo { OperationCode = DiagnosticsInfoOperation, Parameters = new Dictionary<int, string>() }
                    });
                case 1:
                    return Node(new AtomicAction
                    {
                        CorrelationId = Guid.NewGuid(),
                        Prolouge = new DisplayMessageInteraction
                        {
                            DialogCaption = session.Request.Module,
                            Message = "No phone test was run: this server drives no phone. The unit reported: " + Describe(results),
                            ButtonCaption = "OK"
                        }
                    });
                default:
                    return EndSession(sessionId);
            }
        }

        public void UploadLogs(Guid sessionId, string guid, string fileName, byte[] content, int isZipped)
        {
            Directory.CreateDirectory(_logsFolder);
            File.WriteAllBytes(Path.Combine(_logsFolder, guid + "_" + fileName.Split('\\', '/').Last()), content);
        }

        private static BPNode Node(AtomicAction action)
        {
            return new BPNode { Actions = new[] { action } };
        }

        private static string Describe(BPNodeResult results)
        {
            if (results == null || results.Results == null)
            {
                return "nothing";
            }

            var values = from r in results.Results
                         where r.OperationResult != null && r.OperationResult.Parameters != null
                         from p in r.OperationResult.Parameters
                         orderby p.Key
                         select p.Key + "=" + p.Value.Value;
            return string.Join(", ", values);
        }

        /// <summary>Hosts the three services under baseAddress (e.g. http://127.0.0.1:8733/Diagnostics/).</summary>
        public static ServiceHost Open(Uri baseAddress, string logsFolder)
        {
            var host = new ServiceHost(new DiagnosticsServer(logsFolder), baseAddress);
            host.AddServiceEndpoint(typeof(IDiagnosticsSessionService), new BasicHttpBinding(), "Session");
            host.AddServiceEndpoint(typeof(IDiagnosticsService), new BasicHttpBinding(), "Actions");
            host.AddServiceEndpoint(typeof(IDiagnosticsLogsService), new BasicHttpBinding(), "Logs");
            host.Open();
            return host;
        }

        public static void Main(string[] args)
        {
            var address = new Uri(args.Length > 0 ? args[0] : "http://127.0.0.1:8733/Diagnostics/");
            using (var host = Open(address, Path.Combine(Path.GetTempPath(), "DiagnosticsServerLogs")))
            {
                Console.WriteLine("Diagnostics server stand-in at {0}; press Enter to stop.", address);
                Console.ReadLine();
                host.Close();
            }
        }
    }
}
