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
    /// <summary>
    /// The clients take their endpoints from the application configuration (this assembly's App.config, pointing at
    /// 127.0.0.1). The runner runs with -noappdomain and reads its own configuration file, so the scenarios run in a
    /// domain set up with this assembly's.
    /// </summary>
    public class DiagnosticsClientTests : IDisposable
    {
        // One domain for all the tests: unloading a domain that ran HTTP listeners crashes Mono 6.8.
        private static readonly Lazy<AppDomain> Domain = new Lazy<AppDomain>(() =>
        {
            var assembly = typeof(DiagnosticsScenarios).Assembly;
            var setup = new AppDomainSetup
            {
                ApplicationBase = Path.GetDirectoryName(assembly.Location),
                ConfigurationFile = assembly.Location + ".config"
            };
            return AppDomain.CreateDomain("diagnostics clients", null, setup);
        });

        private readonly DiagnosticsScenarios _scenarios = (DiagnosticsScenarios)Domain.Value.CreateInstanceAndUnwrap(
            typeof(DiagnosticsScenarios).Assembly.FullName, typeof(DiagnosticsScenarios).FullName);

        public void Dispose()
        {
            _scenarios.Dispose();
        }

        [Fact]
        public void SessionRunsActionsSentThroughTheProxies()
        {
            _scenarios.SessionRunsActionsSentThroughTheProxies();
        }

        [Fact]
        public void LogsUploadedThroughTheProxyReachTheServer()
        {
            _scenarios.LogsUploadedThroughTheProxyReachTheServer();
        }
    }

    public class DiagnosticsScenarios : MarshalByRefObject, IDisposable
    {
        private readonly ServiceHost _server;
        private readonly string _logs = Path.Combine(Path.GetTempPath(), "diag-tests-" + Guid.NewGuid());
        private readonly DiagnosticsSessionServiceClient _session = new DiagnosticsSessionServiceClient();
        private readonly DiagnosticsServiceClient _actions = new DiagnosticsServiceClient();

        public DiagnosticsScenarios()
        {
            // The stand-in listens where the configured endpoints point.
            _server = global::DiagnosticsServer.DiagnosticsServer.Open(new Uri(_session.Endpoint.Address.Uri, "."), _logs);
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
