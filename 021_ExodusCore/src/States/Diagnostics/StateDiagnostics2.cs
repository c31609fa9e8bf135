/*
 * Runs a diagnostics session as a superstate: it builds the child states, picks an entry point by
 * transfer type, and wires a loop. In that loop GetRequest fetches the next batch of actions, and
 * each action goes through prologue, action and epilogue before control returns to GetRequest; the
 * loop ends when GetRequest reports Done and Finalize runs. Failures and aborts pass through join
 * states that set flags on the request state before looping back to it. Service clients are
 * created in OnStateExit's counterpart OnStateEntry and closed in OnStateExit. Child states reach
 * the services server and the current batch only through delegates, so they read these values at
 * call time.
 */
using System;
using System.ServiceModel;
using System.Linq;
using Exodus.Core.Configuration;
using Exodus.Core.Helpers;
using Exodus.Core.States.Operations;
using Exodus.Core.States.Ume.SelectDevice;
using Exodus.Connector;
using Exodus.DiagnosticsClient.DiagnosticsLogsService;
using Exodus.DiagnosticsClient.DiagnosticsService;
using Exodus.DiagnosticsClient.DiagnosticsSessionService;
using Exodus.Types;

namespace Exodus.Core.States.Diagnostics
{
    /// <summary>
    /// Carries the culture, touch version, module getter, device side and phone manager that
    /// StateDiagnostics2 and its child states are built from.
    /// </summary>
    public class StateDiagnostics2CreationData : SuperStateConstructionData
    {
        public const string MODULE_DIAGNOSTICS = "Diagnostics";
        public const string MODULE_BUYBACK = "Buyback";
        public const string MODULE_BUYBACK_AFTER_TRANSFER = "BuyBackTBR";

        public readonly string Culture;
        public readonly string TouchVersion;
        public readonly Func<string> GetModule;
        public readonly Side Side;
        public readonly IDiagnosticsPhoneManager DiagnosticsPhoneManager;
        public StateDiagnostics2CreationData(SuperStateConstructionData baseCreationData, string culture, string touchVersion, Func<string> getModule, Side side, IDiagnosticsPhoneManager diagnosticsPhoneManager)
            : base(baseCreationData)
        {
            Culture = culture;
            TouchVersion = touchVersion;
            GetModule = getModule;
            Side = side;
            DiagnosticsPhoneManager = diagnosticsPhoneManager;
        }
    }

    public class StateDiagnostics2 : SuperStateStalessImplementation<StateDiagnostics2States, StateDiagnostics2CreationData>
    {
        public static readonly Trigger DiagnosticsCompleted = StateCleanDiagnostics.DiagCleanupDone;

        /// <summary>
        /// Each join state below is given one of these trigger instances, and ConfigureStates
        /// permits exactly that instance to lead on to GetRequest.
        /// </summary>
        private readonly Trigger beforeAbortTrigger = new Trigger(String.Empty);
        private readonly Trigger beforeFailedTrigger = new Trigger(String.Empty);
        private readonly Trigger beforeSessionTrigger = new Trigger(String.Empty);

        private readonly String _culture;
        private readonly String _touchVersion;
        /// <summary>
        /// Defaults to Target until InitializeStates copies the side from the creation data.
        /// </summary>
        private Side _side = Side.Target;
        private DiagnosticsSessionServiceClient _sessionServiceClient;
        private DiagnosticsLogsServiceClient _logsServiceClient;
        private DiagnosticsServiceClient _serviceClient;
        private IServicesServer _servicesServer;
        private StateDiagnosticsGetRequest2 _stateGetRequest;
        private StateCleanDiagnostics _stateFinalize;
        private StateDiagnosticsProcessAction _stateProcessAction;

        public StateDiagnostics2(StateDiagnostics2CreationData creationData)
            : base(creationData)
        {
            _culture = creationData.Culture;
            _touchVersion = creationData.TouchVersion;
        }

        protected override StateDiagnostics2States InitializeStates(StateDiagnostics2CreationData creationData)
        {
            // The side must be set before the device-selection data and the phone-model delegate
            // are built, since both read it.
            _side = creationData.Side;

            _stateFinalize = new StateCleanDiagnostics(creationData, creationData.DiagnosticsPhoneManager);

            //get operators
            var predefinedParams = new PredefinedParams(Configuration.PredefinedParams.Instance.AreUsed);
            var convA = new CopyMemoryMaskToLocalizedStringConverter();
            var convB = new CopyMemoryMaskToLocalizedStringConverter2();
            var d = new StateSelectDeviceCreationData(creationData,
                predefinedParams,
                convA.Convert,
                convB.Convert,
                DataSource.GetDisabledContentMask,
                _side,
                LicenseHandler.Instance.Valid,
                _side == Side.Source ? GenesisIni.OperatorSelection.SourceOperators : GenesisIni.OperatorSelection.TargetOperators,
                new PhoneFamilyRepository(), new PhoneModelRepository(),
                new PhoneModelsContainerRepository()
                );

            // Reads the current model on each call, so it follows whatever device selection has
            // stored by then.
            Func<IPhoneModel> getPhoneModel = () => Context.TransferSetup.GetCurrentModel(_side);
            // The server is passed as a delegate reading the field, so the request state sees the
            // server made in OnStateEntry and null after OnStateExit.
            _stateGetRequest = new StateDiagnosticsGetRequest2(creationData, creationData.GetModule,
                () => _servicesServer, getPhoneModel, DeviceIdProvider.Instance);

            var creationDataAction = new StateDiagnosticsProcessActionCreationData(creationData,
                () => _stateGetRequest.CurrentActionsBatch,
                status => _stateGetRequest.SetBpNodeResultStatus(status),
                creationData.DiagnosticsPhoneManager,
                _stateGetRequest, _side);

            _stateProcessAction = new StateDiagnosticsProcessAction(creationDataAction);

            // Returns the first entry of whatever batch the request state holds at call time, so
            // prologue and epilogue work on the action currently in progress.
            Func<Tuple<AtomicAction, AtomicActionResult>> getCurrentAction 
                = () => _stateGetRequest.CurrentActionsBatch.First();

            // Prologue and epilogue share one state type and differ only in their delegates, which
            // read and store the action's prologue or epilogue and its result. The third delegate
            // is constant false for the prologue. For the epilogue it is true when the result
            // reports a logical failure and the action does not ask to always show its epilogue.
            return new StateDiagnostics2States
            {
                SelectDevice = new StateSelectDevice(d),
                GetRequest = _stateGetRequest,
                ProcessPrologue = new StateDiagnosticsUserInteraction(creationData,
                    () => getCurrentAction().Item1.Prolouge,
                    result => getCurrentAction().Item2.ProlougeResult = result,
                    () => false,
                    status => _stateGetRequest.SetBpNodeResultStatus(status)),

                ProcessAction = _stateProcessAction,

                ProcessEpilogue = new StateDiagnosticsUserInteraction(creationData,
                    () => getCurrentAction().Item1.Epilouge,
                    result => getCurrentAction().Item2.EpilougeResult = result,
                    () => getCurrentAction().Item2.LogicalFailure && !getCurrentAction().Item1.AlwaysShowEpiloge,
                    status => _stateGetRequest.SetBpNodeResultStatus(status)),

                BeforeAbort = new StateJoin(creationData, beforeAbortTrigger),
                BeforeFailed = new StateJoin(creationData, beforeFailedTrigger),
                BeforeSession = new StateJoin(creationData, beforeSessionTrigger),
                Finalize = _stateFinalize,
                CheckIfPackageUpdated = new StateCheckIfPackageUpdated(creationData)
            };
        }

        protected override Func<IState> GetInitialState(StateDiagnostics2States states)
        {
            // Buyback receives start at the package check and then device selection. An Extract
            // transfer is switched to the TBR buyback type and, like every other type, starts
            // directly at GetRequest without device selection.
            return () =>
            {
                if (Context.TransferSetup.TransferType == TransferType.ReceiveBuyBack ||
                    Context.TransferSetup.TransferType == TransferType.ReceiveBuyBackTBR)
                {
                    return states.CheckIfPackageUpdated;
                }

                if (Context.TransferSetup.TransferType == TransferType.Extract)
                {
                    Context.TransferSetup.TransferType = TransferType.ReceiveBuyBackTBR;
                }

                return states.GetRequest;
            };
        }

        public override void OnStateEntry()
        {
            base.OnStateEntry();

            // New clients are created on every entry and handed to a fresh services server;
            // OnStateExit closes them again.
            _sessionServiceClient = new DiagnosticsSessionServiceClient();
            _logsServiceClient = new DiagnosticsLogsServiceClient();
            _serviceClient = new DiagnosticsServiceClient();

            _servicesServer = new Helpers.ServicesServer(
                _culture,
                _touchVersion,
                _sessionServiceClient,
                _logsServiceClient,
                _serviceClient);

            // The flags are OR-ed in, so features already set for this side are kept; other
            // transfer types add nothing.
            switch (Context.TransferSetup.TransferType)
            {
                case TransferType.ReceiveBuyBack:

                    Context.TransferSetup.GetSide(_side).PhoneFeatures |= PhoneFeatures.KeepFilesOnFailure;

                    break;

                case TransferType.ReceiveBuyBackTBR:
                    Context.TransferSetup.GetSide(_side).PhoneFeatures |= PhoneFeatures.TBRUseGenkisEpiloge;

                    break;
            }

            // Set for every transfer type on entry.
            Context.TransferSetup.SkipImeiExtraction = true;
        }

        protected override void ConfigureStates(StateDiagnostics2States states)
        {
            // Only the buyback entry path reaches device selection, and it does so through the
            // package check.
            SM.Configure(states.CheckIfPackageUpdated)
                .Permit(StateCheckIfPackageUpdated.Continue, states.SelectDevice);

            //select device
            SM.Configure(states.SelectDevice)
                .Permit(StateSelectDevice.ImplementatorSelected, states.BeforeSession)
                .Permit(StateSelectDevice.MemoryTypeSelected, states.BeforeSession)
                .Permit(StateSelectDevice.ModelSelected, states.BeforeSession)
                .Permit(StateSelectDevice.ModelsContainerSelected, states.BeforeSession)
                .Permit(StateSelectDevice.SingleSimModelAutoSelected, states.BeforeSession)
                .Permit(StateSelectDevice.DeviceSelected, states.BeforeSession)
                ;

            //save session info
            this.SM.Configure(states.BeforeSession)
                .OnEntry(() =>
                {
                    // Every device-selection outcome funnels into BeforeSession, whose entry
                    // action saves the selected phone, stops the forced-update detector and raises
                    // the session-started event before moving on to GetRequest.
                    RecentlyUsed.SaveSelectedPhone(_side, Context.TransferSetup);

                    ForcedUpdateTimeEventDetectorRegistrar.Instance.Stop();

                    DiagnosticEvents.OnSessionStarted();
                })
                .Permit(this.beforeSessionTrigger, states.GetRequest)
                ;

            //get info
            SM.Configure(states.GetRequest)
                .Permit(StateDiagnosticsGetRequest2.ActionAvailable, states.ProcessPrologue)
                .Permit(StateDiagnosticsGetRequest2.Done, states.Finalize)
                ;


            //process action

            SM.Configure(states.ProcessPrologue)
                .Permit(StateDiagnosticsUserInteraction.Done, states.ProcessAction)
                .Permit(StateDiagnosticsUserInteraction.Failed, states.BeforeFailed)
                .Permit(StateDiagnosticsUserInteraction.Abort, states.BeforeAbort);

            // A failed prologue or action goes to BeforeFailed and an abort goes to BeforeAbort;
            // both lead back to GetRequest rather than ending the session.
            SM.Configure(states.ProcessAction)
                .Permit(StateDiagnosticsProcessAction.Done, states.ProcessEpilogue)
                .Permit(StateDiagnosticsProcessAction.Failed, states.BeforeFailed)
                .Permit(StateDiagnosticsProcessAction.Abort, states.BeforeAbort);

            // The epilogue has no Failed transition; Done returns to GetRequest for the next
            // batch, which closes the loop.
            SM.Configure(states.ProcessEpilogue)
                .Permit(StateDiagnosticsUserInteraction.Done, states.GetRequest)
                .Permit(StateDiagnosticsUserInteraction.Abort, states.BeforeAbort);

            // On entry, calls the request state's abort-session setter before control returns to
            // GetRequest.
            SM.Configure(states.BeforeAbort)
                .OnEntry(_stateGetRequest.SetSendAbortSession)
                .Permit(this.beforeAbortTrigger, states.GetRequest)
                ;

            // On entry, marks the request state to stop processing and send results before control
            // returns to GetRequest.
            SM.Configure(states.BeforeFailed)
                 .OnEntry(_stateGetRequest.SetStopProcessingAndSendResults)
                 .Permit(this.beforeFailedTrigger, states.GetRequest)
                 ;

            // Finalize has no outgoing transition here; leaving it raises the session-ended event,
            // which OnStateExit raises as well.
            SM.Configure(states.Finalize)
                .OnExit(DiagnosticEvents.OnSessionEnded);
        }

        public override void OnStateExit()
        {
            // Cleanup runs before the clients are closed; each client is then shut down and its
            // field cleared through Kill.
            _stateGetRequest.Clean();
            Kill(ref _serviceClient);
            Kill(ref _logsServiceClient);
            Kill(ref _sessionServiceClient);
            _servicesServer = null;
            DiagnosticEvents.OnSessionEnded();

            base.OnStateExit();
        }

        /// <summary>
        /// Shuts down a WCF client and clears the caller's reference. A faulted channel can only be
        /// aborted, and a Close that throws a communication or timeout error falls back to Abort. A
        /// null reference is left as is.
        /// </summary>
        private static void Kill<T>(ref T communicationObject) where T : class, ICommunicationObject
        {
            if (communicationObject == null) return;

            if (communicationObject.State != CommunicationState.Faulted)
            {
                try
                {
                    communicationObject.Close();
                }
                catch (CommunicationException)
                {
                    communicationObject.Abort();
                }
                catch (TimeoutException)
                {
                    communicationObject.Abort();
                }
            }
            else
            {
                communicationObject.Abort();
            }
            communicationObject = null;
        }
    }
}
