/*
 * Fetches diagnostics actions from the services server and hands them out one batch at a time to
 * the states that run them. After the UI connects, Run opens a session if needed and sends the
 * accumulated BPNodeResult to GetActions, or calls EndSession when an abort was requested. Process
 * then splits the returned node into batches on _queue and prefills an error result for every
 * action. Each time the state is entered with batches still queued, the next batch is dequeued
 * into CurrentActionsBatch and ActionAvailable fires without a server round trip. Once the queue
 * is empty, entry waits for the UI and Run fetches again; Done fires when a fetch leaves nothing
 * queued, which includes SessionEnd and errors.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.ServiceModel;
using Exodus.Core.Helpers;
using Exodus.Core.TaskUtils;
using Exodus.DiagnosticsClient.DiagnosticsService;
using Exodus.DiagnosticsClient.DiagnosticsSessionService;
using Exodus.Types;
using log4net;

namespace Exodus.Core.States.Diagnostics
{
    public class StateDiagnosticsGetRequest2 : StateWithUi, IDiagCallback
    {
        public static readonly Trigger ActionAvailable = new Trigger("StateDiagnosticsGetRequest2.ActionAvailable");
        public static readonly Trigger Done = new Trigger("StateDiagnosticsGetRequest2.Done");

        /// <summary>
        /// Operations with these codes always get a batch of their own; see CanBeInBatch.
        /// </summary>
        private static readonly long[] SpecialTreatmentOpCodes = {DiagnosticsContract.BackupFlashRestore.Id, DiagnosticsContract.DiagnosticsInfo.Id, DiagnosticsContract.FactoryReset.Id, DiagnosticsContract.Flashing.Id, DiagnosticsContract.IsContentPresent.Id, DiagnosticsContract.SetPrl.Id, DiagnosticsContract.Wipe.Id, DiagnosticsContract.TransactionAuditInfo.Id};

        public class UnknownMessageTypeException : Exception
        {
            private readonly ResponseBase _message;

            public UnknownMessageTypeException(ResponseBase message)
            {
                _message = message;
            }

            public override string ToString()
            {
                // Appends the unrecognized response to the standard exception text, so logs show
                // what the server sent.
                return base.ToString() + _message;
            }
        }

        private readonly Func<string> _getModule;
        private readonly Func<IServicesServer> _getServicesServer;
        private readonly Func<IPhoneModel> _getCurrentPhoneModel;
        private readonly IDeviceIdProvider _deviceIdProvider;

        /// <summary>
        /// Holds the batches not yet handed out: Process(BPNode) fills it,
        /// PrepareForNextActionAndGetTrigger drains it, and SessionEnd, abort, stop or an error
        /// empties it.
        /// </summary>
        private readonly Queue<IList<Tuple<AtomicAction, AtomicActionResult>>> _queue;
        /// <summary>
        /// Holds the results for the node currently being worked through; they are sent with the
        /// next GetActions call, and Clean or an abort resets this to null.
        /// </summary>
        private BPNodeResult _bpNodeResult;
        private bool _sendAbortSession;
        private bool _stopProcessingAndSendResults;

        public StateDiagnosticsGetRequest2(StateConstructionData stateConstructionData,
                                          Func<string> getModule,
                                          Func<IServicesServer> getServicesServer,
                                          Func<IPhoneModel> getCurrentPhoneModel,
                                          IDeviceIdProvider deviceIdProvider)
            : base(stateConstructionData)
        {
            _getModule = getModule;
            _getServicesServer = getServicesServer;
            _getCurrentPhoneModel = getCurrentPhoneModel;
            _deviceIdProvider = deviceIdProvider;
            _queue = new Queue<IList<Tuple<AtomicAction, AtomicActionResult>>>();
        }

        public event Action<string> Error;

        /// <summary>
        /// Forwards straight to whatever server instance the getter returns at call time.
        /// </summary>
        public void SendLogs(string guid, string filePath, int isZipped)
        {
            var services = _getServicesServer();
            services.SendLogsToServer(guid, filePath, isZipped);
        }

        public override void OnStateEntry()
        {
            base.OnStateEntry();
            CanLeave = false;

            // While batches are still queued and no abort or stop is pending, the next batch is
            // served locally; otherwise the state waits for the UI so Run can talk to the server.
            if (!HasActionsToDo || _sendAbortSession || _stopProcessingAndSendResults)
                return;

            SetNotRequiresUiAndFire(PrepareForNextActionAndGetTrigger());
        }

        private Trigger PrepareForNextActionAndGetTrigger()
        {
            // Set before firing, because both the local entry path and OnFinish fire right after
            // this returns.
            CanLeave = true;

            if (!HasActionsToDo)
                return Done;

            // Publishes the batch that child states read through the creation data's batch getter.
            CurrentActionsBatch = _queue.Dequeue();
            return ActionAvailable;
        }

        public IList<Tuple<AtomicAction, AtomicActionResult>> CurrentActionsBatch { get; private set; }

        private bool HasActionsToDo
        {
            get { return _queue.Count > 0; }
        }

        public override void AfterUIConnected()
        {
            base.AfterUIConnected();

            // Run executes as a task; OnFinish fires the next trigger on success, and OnError
            // reports the failure and then also calls OnFinish.
            var t = new Task(progressPublisher => Run(), OnFinish, OnError);
            Start(t);
        }

        private void Run()
        {
            try
            {
                var servicesServer = _getServicesServer();

                // The session data is built from the module, the phone model's AutoPk and family
                // id, and the device id string; a failure surfaces as StartSessionException and is
                // mapped in NotifyError.
                if (!servicesServer.InSession)
                {
                    var model = _getCurrentPhoneModel();
                    var data = new SessionData(_getModule(), model.AutoPk.ToString(), model.Family.FamilyID.ToString(), _deviceIdProvider.AsString);
                    servicesServer.StartSession(data); // may throw StartSessionException
                }

                // Kept deferred so the abort branch can swap in EndSession before any server call
                // is made.
                var getAction = (Func<ResponseBase>)(() => servicesServer.GetActions(_bpNodeResult));

                if (_sendAbortSession)
                {
                    // Dropping pending results and batches means a SessionEnd reply leaves nothing
                    // to run, so OnFinish fires Done.
                    _bpNodeResult = null;
                    _queue.Clear();
                    getAction = servicesServer.EndSession;
                }

                Process(getAction());
            }
            finally
            {
                // Both flags are cleared even when the server call throws, so each request affects
                // only one Run.
                _sendAbortSession = false;
                _stopProcessingAndSendResults = false;
            }
        }

        private void Process(ResponseBase message)
        {
            var bpNode = message as BPNode;
            if (bpNode != null)
            {
                Process(bpNode);
                return;
            }

            var sessionEnd = message as SessionEnd;
            if (sessionEnd != null)
            {
                _queue.Clear();
                return;
            }

            // Any other response type ends up in NotifyError as a server error message.
            throw new UnknownMessageTypeException(message);
        }

        private void Process(BPNode message)
        {
            // Every result starts as StatusError with an empty parameter dictionary, so an action
            // that is never run or never updated is reported as an error.
            var results = new Collection<AtomicActionResult>();
            IList<Tuple<AtomicAction, AtomicActionResult>> batch = null;
            foreach (var action in message.Actions)
            {
                var result = new AtomicActionResult
                { 
                    CorrelationId = action.CorrelationId, 
                    Status = AtomicActionResultStatus.StatusError,
                    OperationResult = new OperationResult { Parameters = new Dictionary<int, ParameterResult>() } ,
                };
                results.Add(result);
                var tuple = new Tuple<AtomicAction, AtomicActionResult>(action, result);

                // Batchable actions all join the node's first batchable batch, while every other
                // action gets a batch of its own; for actions A (plain), B (Flashing), C (plain)
                // the queue becomes [A, C] then [B].
                var canBeInBatch = CanBeInBatch(action);
                if (batch != null && canBeInBatch)
                {
                    batch.Add(tuple);
                }
                else
                {
                    var batch1 = new List<Tuple<AtomicAction, AtomicActionResult>> { tuple };
                    _queue.Enqueue(batch1);

                    if (canBeInBatch)
                        batch = batch1;
                }
            }

            // The node status starts as StatusOk; SetBpNodeResultStatus can overwrite it before
            // the results go back with the next GetActions.
            _bpNodeResult = new BPNodeResult { Status = new ResultStatus { StatusCode = BPNodeResultStatusEnum.StatusOk }, Results = results.ToArray() };
        }

        private static bool CanBeInBatch(AtomicAction action)
        {
            // Actions with a prologue or epilogue, or with no operation, cannot share a batch.
            if ((action.Prolouge != null) || (action.Epilouge != null) || (action.Operation == null))
                return false;
            return !SpecialTreatmentOpCodes.Contains(action.Operation.OperationCode);
        }

        private void OnError(Exception ex)
        {
            mLog.Error(ex);
            NotifyError(ex);
            // Clearing the queue and results here makes the following OnFinish fire Done.
            Clean();
            OnFinish();
        }

        private void NotifyError(Exception ex)
        {
            string error = Strings.UnknownError;
            
            TransferType transferType = Context.TransferSetup.TransferType;
            var exception = ex as StartSessionException;
            if (exception != null)
            {
                // A locked session gets the "not started" text, and any other start failure points
                // the user at the network connection; Diagnostics transfers get the Diag strings
                // and every other transfer type gets the Buyback ones.
                error = (exception.Reason == SessionNotStartedReason.Locked)
                    ? (transferType == TransferType.Diagnostics) ? Strings.DiagSessionNotStarted : Strings.BuybackSessionNotStarted
                    : Strings.CheckNetworkConnection;
            }
            else if (ex is CommunicationException)
            {
                error = (transferType == TransferType.Diagnostics) 
                    ? Strings.DiagServerCommFailure
                    : Strings.BuybackServerCommFailure;
            }
            else if (ex is UnknownMessageTypeException)
            {
                error = (transferType == TransferType.Diagnostics)
                    ? Strings.DiagServerError
                    : Strings.BuybackServerError;
            }

            Error.Raise(error);
        }

        public void Clean()
        {
            _queue.Clear();
            _bpNodeResult = null;
        }

        private void OnFinish()
        {
            Fire(PrepareForNextActionAndGetTrigger());
        }

        /// <summary>
        /// Expects _bpNodeResult to be set, which holds only after a BPNode was processed and
        /// before Clean or an abort.
        /// </summary>
        public void SetBpNodeResultStatus(BPNodeResultStatusEnum status)
        {
            _bpNodeResult.Status.StatusCode = status;
        }

        /// <summary>
        /// Takes effect on the next Run, which ends the session instead of requesting more actions;
        /// it also stops OnStateEntry from serving queued batches.
        /// </summary>
        public void SetSendAbortSession()
        {
            _sendAbortSession = true;
        }

        public void SetStopProcessingAndSendResults()
        {
            // With the rest of the queue dropped, the next Run sends the current results back to
            // the server, with unrun actions still at StatusError.
            _queue.Clear();
            _stopProcessingAndSendResults = true;
        }
    }
}
