/*
 * Guides one side of a phone connection through automatic detection. It subscribes to the state's
 * detection events, drops repeated events with two flags, and queues the matching virtual On*
 * method on a callback queue so that subclasses can drive their UI from it. It also lights the
 * port LEDs through the dispatcher, and it shows and closes two modal result dialogs on the
 * owner's GUI thread. The expected order of calls is: the constructor builds the queue,
 * ConnectToState lights the port and subscribes, StartHandlingEvents starts the queue, and
 * DisconnectFromState unsubscribes, stops the queue and closes the dialogs.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Forms;
using Zalvetor.Exodus.Devices;
using Zalvetor.Exodus.UI.Controls;
using Zalvetor.Exodus.Utilities;
using Exodus.Controls.Dialogs;
using Exodus.Core;
using Exodus.Core.Helpers;
using Exodus.Core.PortIndication;
using Exodus.Core.States;
using Exodus.Types;
using log4net;
using Utilities.DorveTo;

namespace Exodus.UMETouch.Helpers.AutoDetectGuiProvider {
    /// <summary>
    /// Subclasses override the On* methods to react to detection, and they must call the base
    /// versions so that FoundFit stays correct.
    /// </summary>
    public abstract class BaseAutoDetectGuiProvider : IAutoDetectGuiProvider {
        protected Control Owner;
        private readonly ILog _log;
        // @ note: we need to hold the async result that was returned from the BeginGUI method.
        // In order to call the matching EndGUI function, in case we need to call Close on the Dialog from another context.
        // See the following ISSUE for a possible explanation for the problem we encountered. 
        // http://stackoverflow.com/questions/367320/beginnvoke-without-calling-endinvoke
        IAsyncResult _asyncResult_AutodetectFailMessage;
        /// <summary>
        /// Each of these is set when its dialog is shown and cleared after EndGUI in the matching
        /// close method.
        /// </summary>
        IAsyncResult _asyncResult_AutodetectSuccessMessage;

        /// <summary>
        /// A non-null value means the dialog was created and has not yet gone through its close
        /// method. A window that the user closes keeps its field set, so a second show request is
        /// skipped until CloseMessageDialogs clears it.
        /// </summary>
        RoundedMessageBox _autodetectFailMessage;
        PhonesMatchesDialog _autodetectSuccessMessage;

        protected BasePortIndicator PortIndicator;
        protected SelectDeviceSubstateBase State;

        // Members for handling event once:
        volatile bool _handledBeforeAutodetectStarted;
        /// <summary>
        /// These are set by the first start event and the first fit or unfit event of a detection
        /// cycle. Only a handled disconnect clears them again, and all access goes through the
        /// locked helpers at the end of the class.
        /// </summary>
        volatile bool _handledAutodetectFit;

        // Handlers queue
        CallbackQueue<ICallbackQueueMessage> _eventsHandlersQueue;

        /// <summary>
        /// Only OnDetectSuccess sets this to true; every other On* callback resets it. A subclass
        /// can poll it from a timer to learn that a match arrived.
        /// </summary>
        protected bool FoundFit { get; private set; }

        protected BaseAutoDetectGuiProvider(Control owner, SelectDeviceSubstateBase state) {
            _log = LogManager.GetLogger(GetType());

            FoundFit = false;

            _handledBeforeAutodetectStarted = false;
            _handledAutodetectFit = false;

            // The queue is created here but not started; StartHandlingEvents starts it.
            CreateAutodetectEventsHandlersQueue();

            State = state;
            Owner = owner;
            PortIndicator = PortIndicatorFactory.GetDefaultPortIndicator();
        }

        private void CreateAutodetectEventsHandlersQueue() {
            // Events are enqueued here instead of being handled on the thread that raised them, so
            // the On* callbacks run through this one queue in arrival order.
            _eventsHandlersQueue = new CallbackQueue<ICallbackQueueMessage>(1, 1000, 180000, new CallbackQueueMessageProcessor(), System.Threading.ThreadPriority.Normal, "Autodetect events handlers queue",
                false, "Autodetect thread", true);
        }

        /// <summary>
        /// The port is lit before subscribing, so the connect indication is already in place when
        /// the first detection event arrives.
        /// </summary>
        public virtual void ConnectToState() {
            IndicatePortToConnect();
            RegisterToAutodetectEvents();
        }

        /// <summary>
        /// Unsubscribing first stops new messages from arriving while the queue shuts down. An
        /// error from Stop only goes to debug output, so the dialogs are still closed.
        /// </summary>
        public virtual void DisconnectFromState() {
            UnRegisterFromAutodetectEvents();

            try {
                _eventsHandlersQueue.Stop();
            } catch (Exception ex) {
                System.Diagnostics.Debug.WriteLine("Could not close events handling queue: {0}", ex.Message);
            }

            CloseMessageDialogs();
        }

        public virtual void OnBeforeAutodetectStarted() {
            FoundFit = false;
        }

        public virtual void OnDetectDisconnect() {
            FoundFit = false;
        }

        public virtual void OnDetectSuccess(IList<IPhoneModelsContainer> modelsContainers) {
            FoundFit = true;
        }

        public virtual void OnDetectFailure() {
            FoundFit = false;
        }

        /// <summary>
        /// Create the success message.
        /// </summary>
        protected void CreateAndShowSuccessMessage(IList<IPhoneModelsContainer> modelsContainers) {
            // Count is read here on the calling thread, before the GUI call is posted.
            _log.DebugFormat("CreateAndShowSuccessMessage() - numOfContainers: {0}", modelsContainers.Count);

            // BeginGUI returns at once, while ShowDialog inside the lambda blocks the GUI call
            // until the dialog closes. The returned result is kept so that CloseSuccessMessage can
            // end that call.
            _asyncResult_AutodetectSuccessMessage = Owner.BeginGUI(() => {
                if (_autodetectSuccessMessage != null) {
                    _log.Debug("CreateAndShowSuccessMessage() - was already created.");
                    return;
                }

                // A count of 1 (or 0) picks the One title and messages; a count of 2 or more picks
                // the Many variants. Matches holds the list the user chooses from.
                _autodetectSuccessMessage = new PhonesMatchesDialog {
                    MaxWidth = 700,
                    MaxHeight = 440,
                    Topmost = true,
                    Header = GetStringForPhonesMatchesDialog(modelsContainers.Count,
                                                             Strings.Autodetect_Match_Many_Title,
                                                             Strings.Autodetect_Match_One_Title),
                    Message1 = GetStringForPhonesMatchesDialog(modelsContainers.Count,
                                                              Strings.Autodetect_Match_Many_Message1,
                                                              Strings.Autodetect_Match_One_Message1),
                    Message2 = Build_Autodetect_Match_Message2(modelsContainers.Count),
                    ButtonCaption = Strings.UIPageBase_Close,
                    Matches = modelsContainers
                };

                // In the base class this adds a null handler, which leaves the event unchanged; a
                // subclass can supply a real handler.
                _autodetectSuccessMessage.Activated += Get_AutodetectMessage_Activated_Handler();
                // Closing by the user reaches AutodetectSuccessMessage_Closed, which passes the
                // selected model to the state.
                _autodetectSuccessMessage.Closed += AutodetectSuccessMessage_Closed;
                _autodetectSuccessMessage.ShowDialog();
            });
        }

        private void CloseSuccessMessage() {
            _log.Debug("CloseSuccessMessage()");

            // The dialog is closed inside Owner.GUI, and only afterwards is EndGUI called on the
            // stored result, which completes the pending BeginGUI call whose ShowDialog has just
            // returned.
            Owner.GUI(() => {
                if (_autodetectSuccessMessage == null) {
                    _log.Debug("CloseSuccessMessage() - was already closed.");
                    return;
                }

                // Closed is detached before Close, so a dialog closed by the program never reports
                // its current selection to the state as a user choice.
                _autodetectSuccessMessage.Activated -= Get_AutodetectMessage_Activated_Handler();
                _autodetectSuccessMessage.Closed -= AutodetectSuccessMessage_Closed;

                _autodetectSuccessMessage.Close();
                _autodetectSuccessMessage = null;

                _log.Debug("CloseSuccessMessage() - _autodetectSuccessMessage.Close() has returned");
            });

            Owner.EndGUI(_asyncResult_AutodetectSuccessMessage);
            _asyncResult_AutodetectSuccessMessage = null;
        }

        /// <summary>
        /// Create the fail message.
        /// </summary>
        protected void CreateAndShowFailMessage() {
            _log.Debug("CreateAndShowFailMessage()");

            // This follows the same pattern as the success dialog: an asynchronous GUI call blocks
            // in ShowDialog, and its result is kept for CloseFailMessage.
            _asyncResult_AutodetectFailMessage = Owner.BeginGUI(() => {
                if (_autodetectFailMessage != null) {
                    _log.Debug("CreateAndShowFailMessage() - was already created.");
                    return;
                }

                _autodetectFailMessage = new RoundedMessageBox { Topmost = true };

                _autodetectFailMessage.Activated += Get_AutodetectMessage_Activated_Handler();

                // No Closed handler is attached and the button result is ignored, so closing this
                // box only dismisses it.
                _autodetectFailMessage.ShowDialog(Strings.Autodetect_Failure_Title, Strings.Autodetect_Failure_Message,
                    MessageBoxButton.OK, Strings.UIPageBase_Close);
            });
        }
        
        private void CloseFailMessage() {
            _log.Debug("CloseFailMessage()");

            Owner.GUI(() => {
                if (_autodetectFailMessage == null) {
                    _log.Debug("CloseFailMessage() - was already closed.");
                    return;
                }

                _autodetectFailMessage.Activated -= Get_AutodetectMessage_Activated_Handler();

                _autodetectFailMessage.Close();
                _autodetectFailMessage = null;

                _log.Debug("CloseFailMessage() - _autodetectFailMessage.Close() has returned");
            });

            Owner.EndGUI(_asyncResult_AutodetectFailMessage);
            _asyncResult_AutodetectFailMessage = null;
        }

        /// <summary>
        /// This hook lets subclasses react when a result dialog is activated; the base returns
        /// null, which attaches nothing.
        /// </summary>
        protected virtual EventHandler Get_AutodetectMessage_Activated_Handler() {
            return null;
        }

        /// <summary>
        /// Each close method returns early inside its GUI call when its dialog is already null, so
        /// repeated calls only log.
        /// </summary>
        protected void CloseMessageDialogs() {
            CloseFailMessage();
            CloseSuccessMessage();
        }

        /// <summary>
        /// Handles events from the success message.
        /// </summary>
        private void AutodetectSuccessMessage_Closed(object sender, EventArgs eventArgs) {
            try {
                _log.Debug("AutodetectSuccessMessage_Closed() - ");
                // Selected is null, or not an IPhoneModelsContainer, when nothing was chosen; in
                // that case the state is not told anything. Any error is logged, not rethrown into
                // the window's Closed event.
                var phoneModelsContainer = _autodetectSuccessMessage.Selected as IPhoneModelsContainer;
                if (phoneModelsContainer != null) {
                    _log.DebugFormat("Calling AutodetectPhone({0})", phoneModelsContainer.Name);
                    State.AutodetectPhone(phoneModelsContainer);
                }
            } catch (Exception ex) {
                _log.Error(ExceptionHelper.GetExceptionMessage("AutodetectSuccessMessage_Closed - Error.", ex));
            }
        }
        
        #region Message Building

        /// <summary>
        /// The chosen template is formatted with the close-button caption as its first argument.
        /// For example, a count of 3 picks Autodetect_Match_Many_Message2 with
        /// Strings.UIPageBase_Close inserted.
        /// </summary>
        private string Build_Autodetect_Match_Message2(int numOfContainers) {
            return string.Format(GetStringForPhonesMatchesDialog(numOfContainers,
                                                                 Strings.Autodetect_Match_Many_Message2,
                                                                 Strings.Autodetect_Match_One_Message2),
                                                                 Strings.UIPageBase_Close);
        }

        /// <summary>
        /// The multiple text is used only for a count above 1, so both 0 and 1 give the single
        /// text.
        /// </summary>
        private string GetStringForPhonesMatchesDialog(int numOfContainers, string multiple, string single) {
            return numOfContainers > 1 ? multiple : single;
        }

        #endregion

        #region Port Indication

        IndicatedPort[] AutoDetectPortsForSide {
            get {
                // This is a one-element array holding the auto-detect LED port for the state's
                // side, in the shape SetPortIndicationStatus takes.
                var ret = new[] { State.Side == Side.Source ? PortsIndication.SourceAutoDetectLedPort : PortsIndication.TargetAutoDetectLedPort };
                _log.DebugFormat("AutoDetectPortsForSide - {0}", ret[0]);
                return ret;
            }
        }

        IndicatedPort[] PortsForSide {
            get {
                var ret = new[] { State.Side == Side.Source ? PortsIndication.SourceConnPort : PortsIndication.TargetConnPort };
                _log.DebugFormat("PortsForSide - {0}", ret[0]);
                return ret;
            }
        }

        protected void IndicatePortToConnect() {
            // Dispatcher.Invoke runs the LED update synchronously on the WPF application's
            // dispatcher thread. This lets callers on the queue thread or a timer thread use it.
            System.Windows.Application.Current.Dispatcher.Invoke((System.Threading.ThreadStart) delegate() {
                // A state that supports auto-detect lights the auto-detect LED port; otherwise the
                // plain connection port for the side is lit.
                PortIndicator.SetPortIndicationStatus(PortIndicationStatus.Connect,
                    PnpManager.Instance.IsPortsAreSwapped,
                    State.SupportAutodetect ? AutoDetectPortsForSide : PortsForSide);
            });
        }

        /// <summary>
        /// Success always marks the plain connection port, even when the connect prompt used the
        /// auto-detect LED port.
        /// </summary>
        protected void IndicatePortConnected() {
            System.Windows.Application.Current.Dispatcher.Invoke((System.Threading.ThreadStart)delegate()
            {
                PortIndicator.SetPortIndicationStatus(PortIndicationStatus.Success,
                PnpManager.Instance.IsPortsAreSwapped, PortsForSide);
            });
        }

        protected void StopPortIndication() {
            System.Windows.Application.Current.Dispatcher.Invoke((System.Threading.ThreadStart) delegate() {
                PortIndicator.SetPortIndicationStatus(PortIndicationStatus.None, PnpManager.Instance.IsPortsAreSwapped, PortsForSide);
            });
        }

        #endregion

        #region HelperFunctions

        protected int CountDownTime {
            // This is the countdown length in seconds: 30 when HandsetRecognizedAsCdrom is true,
            // 15 otherwise. With the getter below returning false, the value is 15.
            get { return HandsetRecognizedAsCdrom ? 30 : 15; }
        }

        bool HandsetRecognizedAsCdrom {
            get {
                return false;
            }
        }

        #endregion

        #region Queue Handling

        /// <summary>
        /// Start Autodetect events handling queue.
        /// </summary>
        public void StartHandlingEvents() {
            // Call this after ConnectToState; DisconnectFromState stops the queue again.
            _eventsHandlersQueue.Start();
        }

        #endregion

        public virtual void ShowUIPrompt() { }

        #region Register\unregister from state events

        /// <summary>
        /// Register to autodetect events from the current state.
        /// </summary>
        public void RegisterToAutodetectEvents() {
            _log.Debug("RegisterToAutodetectEvents()");

            // Every handler added here must be removed in UnRegisterFromAutodetectEvents with the
            // same method, or the state would keep calling this provider after disconnect.
            State.AutodetectProcessSubscriber.DetectingConnectedDevice += AutodetectProcessSubscriber_DetectingConnectedDevice;
            State.AutodetectProcessSubscriber.BeforeAutodetectStarted += AutodetectProcessSubscriber_BeforeAutodetectStarted;
            State.AutodetectProcessSubscriber.AutodetectDeviceDisconnected += AutodetectProcessSubscriber_AutodetectDeviceDisconnected;
            State.AutodetectProcessSubscriber.SingleAutodetectFit += AutodetectProcessSubscriber_SingleAutodetectFit;
            State.AutodetectProcessSubscriber.MultipleAutodetectFit += AutodetectProcessSubscriber_MultipleAutodetectFit;
            State.AutodetectProcessSubscriber.SingleAutodetectUnfit += AutodetectProcessSubscriber_SingleAutodetectUnfit;
            State.AutodetectProcessSubscriber.MultipleAutodetectUnfit += AutodetectProcessSubscriber_MultipleAutodetectUnfit;
        }

        /// <summary>
        /// Un-register from autodetect events from the current state.
        /// </summary>
        public void UnRegisterFromAutodetectEvents() {
            _log.Debug("UnRegisterFromAutodetectEvents()");

            // The removal order does not matter; each line pairs with one subscription above.
            State.AutodetectProcessSubscriber.BeforeAutodetectStarted -= AutodetectProcessSubscriber_BeforeAutodetectStarted;
            State.AutodetectProcessSubscriber.DetectingConnectedDevice -= AutodetectProcessSubscriber_DetectingConnectedDevice;
            State.AutodetectProcessSubscriber.AutodetectDeviceDisconnected -= AutodetectProcessSubscriber_AutodetectDeviceDisconnected;
            State.AutodetectProcessSubscriber.MultipleAutodetectFit -= AutodetectProcessSubscriber_MultipleAutodetectFit;
            State.AutodetectProcessSubscriber.MultipleAutodetectUnfit -= AutodetectProcessSubscriber_MultipleAutodetectUnfit;
            State.AutodetectProcessSubscriber.SingleAutodetectFit -= AutodetectProcessSubscriber_SingleAutodetectFit;
            State.AutodetectProcessSubscriber.SingleAutodetectUnfit -= AutodetectProcessSubscriber_SingleAutodetectUnfit;
        }

        /// <summary>
        /// Handles events from the current state.
        /// </summary>
        private void AutodetectProcessSubscriber_DetectingConnectedDevice() {
            // This only logs and neither queues work nor touches the flags.
            try {
                _log.Debug("AutodetectProcessSubscriber_DetectingConnectedDevice");
            } catch (Exception ex) {
                _log.Error(ExceptionHelper.GetExceptionMessage("AutodetectProcessSubscriber_DetectingConnectedDevice - Error.", ex));
            }
        }

        /// <summary>
        /// Handles events from the current state.
        /// To be called when detecting connected phone.
        /// (Integrating this function is optional).
        /// </summary>
        private void AutodetectProcessSubscriber_BeforeAutodetectStarted() {
            try {
                // Only the first start event of a cycle queues OnBeforeAutodetectStarted; repeats
                // are logged and dropped until a disconnect clears the flag.
                if (Locked_TestIfSetAndSet(ref _handledBeforeAutodetectStarted)) {
                    _log.Debug("AutodetectProcessSubscriber_BeforeAutodetectStarted - has already been handled");
                    return;
                }
                _log.Debug("AutodetectProcessSubscriber_BeforeAutodetectStarted - handling");
                _eventsHandlersQueue.Enqueue(new CallbackQueueMessage(OnBeforeAutodetectStarted));
            } catch (Exception ex) {
                _log.Error(ExceptionHelper.GetExceptionMessage("AutodetectProcessSubscriber_BeforeAutodetectStarted - Error.", ex));
            }
        }

        /// <summary>
        /// Handles events from the current state.
        /// To be called when a connected phone has disconnected.
        /// </summary>
        private void AutodetectProcessSubscriber_AutodetectDeviceDisconnected() {
            try {
                // A disconnect is handled only when a start or a fit/unfit was handled since the
                // last reset. For example, start, then fit, then disconnect gives flags (true,
                // true), so both are reset and OnDetectDisconnect is queued; a second disconnect
                // sees (false, false) and is dropped.
                if (Locked_TestIfResetAndReset()) {
                    _log.Debug("AutodetectProcessSubscriber_AutodetectDeviceDisconnected - has already been handled");
                    return;                    
                }
                _log.Debug("AutodetectProcessSubscriber_AutodetectDeviceDisconnected - handling");
                _eventsHandlersQueue.Enqueue(new CallbackQueueMessage(OnDetectDisconnect));   
            } catch (Exception ex) {
                _log.Error(ExceptionHelper.GetExceptionMessage("AutodetectProcessSubscriber_AutodetectDeviceDisconnected - Error.", ex));
            }
        }

        /// <summary>
        /// Handles events from the current state.
        /// To be called when a model has been identified (single match).
        /// </summary>
        private void AutodetectProcessSubscriber_SingleAutodetectFit(IPhoneModelsContainer modelsContainer) {
            try {
                // Both fit events and both unfit events share _handledAutodetectFit, so only the
                // first result of a cycle, success or failure, is queued.
                if (Locked_TestIfSetAndSet(ref _handledAutodetectFit)) {
                    _log.Debug("AutodetectProcessSubscriber_SingleAutodetectFit - has already been handled");
                    return;
                }
                _log.Debug("AutodetectProcessSubscriber_SingleAutodetectFit - handling");
                // A single match is wrapped in a one-item list so that both fit paths reach the
                // same OnDetectSuccess signature.
                _eventsHandlersQueue.Enqueue(new CallbackQueueMessageWithParameter<IList<IPhoneModelsContainer>>(OnDetectSuccess, new List<IPhoneModelsContainer> { modelsContainer }));
            } catch (Exception ex) {
                _log.Error(ExceptionHelper.GetExceptionMessage("AutodetectProcessSubscriber_SingleAutodetectFit - Error.", ex));
            }
        }

        /// <summary>
        /// Handles events from the current state.
        /// To be called when a model has been identified (multiple matches).
        /// </summary>
        private void AutodetectProcessSubscriber_MultipleAutodetectFit(IList<IPhoneModelsContainer> modelsContainers) {
            try {
                if (Locked_TestIfSetAndSet(ref _handledAutodetectFit)) {
                    _log.Debug("AutodetectProcessSubscriber_MultipleAutodetectFit - has already been handled");
                    return;                    
                }
                _log.Debug("AutodetectProcessSubscriber_MultipleAutodetectFit - handling");
                _eventsHandlersQueue.Enqueue(new CallbackQueueMessageWithParameter<IList<IPhoneModelsContainer>>(OnDetectSuccess, modelsContainers));    
            } catch (Exception ex) {
                _log.Error(ExceptionHelper.GetExceptionMessage("AutodetectProcessSubscriber_MultipleAutodetectFit - Error.", ex));
            }
        }

        /// <summary>
        /// Handles events from the current state.
        /// To be called when detection has failed (unknown phone or no matches).
        /// </summary>
        private void AutodetectProcessSubscriber_SingleAutodetectUnfit(UnfitReason reason, IPhoneModelsContainer unfitModelsContainer) {
            try {
                // The reason and the unfit model are not used; every unfit result becomes a plain
                // OnDetectFailure.
                if (Locked_TestIfSetAndSet(ref _handledAutodetectFit)) {
                    _log.Debug("AutodetectProcessSubscriber_SingleAutodetectUnfit - has already been handled");
                    return;                    
                }
                _log.Debug("AutodetectProcessSubscriber_SingleAutodetectUnfit - handling");
                _eventsHandlersQueue.Enqueue(new CallbackQueueMessage(OnDetectFailure));
            } catch (Exception ex) {
                _log.Error(ExceptionHelper.GetExceptionMessage("AutodetectProcessSubscriber_SingleAutodetectUnfit - Error.", ex));
            }
        }

        /// <summary>
        /// Handles events from the current state.
        /// To be called when detection has failed (unknown phone or no matches).
        /// </summary>
        private void AutodetectProcessSubscriber_MultipleAutodetectUnfit(UnfitReason reason,
            IList<IPhoneModelsContainer> unfitModelsContainer) {
            try {
                if (Locked_TestIfSetAndSet(ref _handledAutodetectFit)) {
                    _log.Debug("AutodetectProcessSubscriber_MultipleAutodetectUnfit - has already been handled");
                    return;                    
                }
                _log.Debug("AutodetectProcessSubscriber_MultipleAutodetectUnfit - handling");
                _eventsHandlersQueue.Enqueue(new CallbackQueueMessage(OnDetectFailure));
            } catch (Exception ex) {
                _log.Error(ExceptionHelper.GetExceptionMessage("AutodetectProcessSubscriber_MultipleAutodetectUnfit - Error.", ex));
            }
        }

        /// <summary>
        /// This returns false, meaning handle it, after clearing both flags when either was set,
        /// and returns true, meaning skip, when neither was set. Test and reset happen under one
        /// lock, so two racing disconnects cannot both be handled.
        /// </summary>
        private bool Locked_TestIfResetAndReset() {
            lock(this)
            {
                if (_handledBeforeAutodetectStarted || _handledAutodetectFit)
                {
                    _handledBeforeAutodetectStarted = false;
                    _handledAutodetectFit = false;
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// This returns true when the flag was already set; otherwise it sets the flag under the
        /// lock and returns false, so exactly one caller per cycle gets false.
        /// </summary>
        private bool Locked_TestIfSetAndSet(ref bool handled)
        {
            lock(this)
            {
                if (handled) {
                    return true;
                } 
                handled = true;
            }
            // This is reached only on the path that has just set the flag.
            return false;
        }

        #endregion
    }
}
