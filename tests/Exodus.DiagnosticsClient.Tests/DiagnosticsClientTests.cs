using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using Exodus.DiagnosticsClient.DiagnosticsLogsService;
using Exodus.DiagnosticsClient.DiagnosticsService;
using Exodus.DiagnosticsClient.DiagnosticsSessionService;
using Xunit;

namespace Exodus.DiagnosticsClient.Tests
{
    public class DiagnosticsClientTests : IDisposable
    {
        private readonly ServiceHost _server;
        private readonly string _logs = Path.Combine(Path.GetTempPath(), "diag-tests-" + Guid.NewGuid());
        private readonly DiagnosticsSessionServiceClient _session = new DiagnosticsSessionServiceClient();
        private readonly DiagnosticsServiceClient _actions = new DiagnosticsServiceClient();

        static DiagnosticsClientTests()
        {
            // The runner (-noappdomain) reads its own configuration file; the clients read this one.
            AppDomain.CurrentDomain.SetData("APP_CONFIG_FILE", typeof(DiagnosticsClientTests).Assembly.Location + ".config");
        }

        public DiagnosticsClientTests()
        {
            // The stand-in listens where the configured endpoints point.
            var sessionUri = _session.Endpoint.Address.Uri;
            _server = global::DiagnosticsServer.DiagnosticsServer.Open(new Uri(sessionUri, "."), _logs);
        }

        public void Dispose()
        {
            _session.Close();
            _actions.Close();
            _server.Close();
        }

        private StartSessionResponse Start(string serial)
        {
            return _session.StartSession(new StartSessionRequest { Module = "Diagnostics", AutoPK = "1", FamilyId = "2", UnitSerial = serial, Culture = "en-US", TouchVersion = "1.0" });
        }

        [Fact]
        public void SessionRunsActionsSentThroughTheProxies()
        {
            var started = Start("unit-1");
            Assert.True(started.Started);

            var node = Assert.IsType<BPNode>(_actions.GetActions(started.SessionId, null));
            var action = Assert.Single(node.Actions);
            Assert.Equal(1060L, action.Operation.OperationCode);

            var result = new AtomicActionResult
            {
                CorrelationId = action.CorrelationId,
                Status = AtomicActionResultStatus.Success,
                OperationResult = new OperationResult
                {
                    Parameters = new Dictionary<int, ParameterResult>
                    {
                        { 10600, new ParameterResult { ResultStatus = ResultStatusEnum.Success, Value = "True" } },
                        { 10602, new ParameterResult { ResultStatus = ResultStatusEnum.Success, Value = "False" } }
                    }
                }
            };
            var next = Assert.IsType<BPNode>(_actions.GetActions(started.SessionId,
                new BPNodeResult { Status = new ResultStatus { StatusCode = BPNodeResultStatusEnum.Pass }, Results = new[] { result } }));

            var message = Assert.IsType<DisplayMessageInteraction>(next.Actions.Single().Prolouge);
            Assert.Null(next.Actions.Single().Operation);
            Assert.Contains("no phone", message.Message);
            Assert.Contains("10600=True, 10602=False", message.Message);

            Assert.IsType<SessionEnd>(_actions.GetActions(started.SessionId,
                new BPNodeResult { Status = new ResultStatus { StatusCode = BPNodeResultStatusEnum.Done }, Results = new AtomicActionResult[0] }));
        }

        [Fact]
        public void FailedNodeEndsTheSessionAndFreesTheUnit()
        {
            var started = Start("unit-2");
            Assert.Equal(SessionNotStartedReason.Locked, Start("unit-2").Reason);

            _actions.GetActions(started.SessionId, null);
            var end = _actions.GetActions(started.SessionId,
                new BPNodeResult { Status = new ResultStatus { StatusCode = BPNodeResultStatusEnum.ConnectionError }, Results = new AtomicActionResult[0] });

            Assert.IsType<SessionEnd>(end);
            Assert.True(Start("unit-2").Started);
        }

        [Fact]
        public void LogsUploadedThroughTheProxyReachTheServer()
        {
            var started = Start("unit-3");
            using (var logs = new DiagnosticsLogsServiceClient())
            {
                logs.UploadLogs(started.SessionId, "g1", @"C:\logs\phone.zip", new byte[] { 1, 2, 3 }, 1);
            }
            Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(Path.Combine(_logs, "g1_phone.zip")));
        }
    }
}
