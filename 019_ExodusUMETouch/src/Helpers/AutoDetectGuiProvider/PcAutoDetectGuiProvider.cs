/*
 * Puts the base detection flow on screen for the PC as two bottom-centred tooltips in the owner
 * control. The first offers auto-detection and names the side; the second shows progress with a
 * countdown. The On* overrides move between these tooltips and the base dialogs. The countdown
 * either removes the progress tooltip once FoundFit turns true or, on timeout, runs the failure
 * path. All tooltip creation and teardown runs through Owner.GUI, and a null-field check makes
 * repeated show or stop calls do nothing.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Forms;
using Zalvetor.Exodus.UI.Controls;
using Zalvetor.Exodus.Utilities;
using Exodus.Core;
using Exodus.Core.States;
using Exodus.Types;
using log4net;

namespace Exodus.UMETouch.Helpers.AutoDetectGuiProvider
{
    public class PcAutoDetectGuiProvider : BaseAutoDetectGuiProvider {
        readonly ILog _log;

        /// <summary>
        /// Each field is non-null only while its tooltip is on the owner; the stop methods dispose
        /// the tooltip and set the field back to null.
        /// </summary>
        SmartTooltip _smartTooltipOfferAutodetect;
        SmartTooltip _smartTooltipAutodetectInProgress;

        /// <summary>
        /// When true, which is the default, a disconnect offers auto-detection again. When false,
        /// OfferAutodetect rebuilds the offer tooltip from scratch instead of keeping an existing
        /// one.
        /// </summary>
        bool _renewAutodetect;

        public PcAutoDetectGuiProvider(Control owner, SelectDeviceSubstateBase state)
            : base(owner, state)
        {
				// The base logger is private, so this class keeps its own.
				_log = LogManager.GetLogger(GetType());
            _renewAutodetect = true;
        }

        public PcAutoDetectGuiProvider(Control owner, SelectDeviceSubstateBase state, bool renewAutodetect)
            : this(owner, state)
        {
            _renewAutodetect = renewAutodetect;
        }

        private string GetSideString()
        {
            return State.Side == Side.Source ? Strings.PageConnection_SourceSide : Strings.PageConnection_TargetSide; 
        }
        
        private string BuildOfferAutodetectString()
        {
            // The side name from GetSideString is inserted into the desktop prompt template.
            return string.Format(Strings.Autodetect_Desktop_Prompt, GetSideString()); 
        }
                
        protected override EventHandler Get_AutodetectMessage_Activated_Handler() {
            // The result dialogs are created Topmost; this handler clears that on activation.
            return CancelTopMost;
        }

        private void CancelTopMost(object sender, EventArgs eventArgs) {
            var mw = sender as Window;
            if (mw != null) {
                // Once the dialog has been activated it comes up above other windows but no longer
                // stays pinned above them.
                mw.Topmost = false;
            }
        }

        /// <summary>
        /// Stop OfferAutodetect SmartTooltip.
        /// </summary>
        private void StopOfferAutodetectSmartTooltip() {
            _log.Debug("StopOfferAutodetectSmartTooltip()");
            
            // Teardown order is: stop and hide the counter, detach the logging handlers, hide the
            // tooltip, remove it from the owner's controls, dispose it, and clear the field so a
            // later show creates a new one.
            Owner.GUI(() => {
                if (_smartTooltipOfferAutodetect == null) {
                    _log.Debug("StopOfferAutodetectSmartTooltip() - was already stopped.");
                    return;
                }

                _smartTooltipOfferAutodetect.Counter.Stop();
                _smartTooltipOfferAutodetect.Counter.Hide();
                
                _smartTooltipOfferAutodetect.Counter.VisibleChanged -= Control_VisibleChanged;

                _smartTooltipOfferAutodetect.Hide();
                _smartTooltipOfferAutodetect.VisibleChanged -= Control_VisibleChanged;

                Owner.Controls.Remove(_smartTooltipOfferAutodetect);
                _smartTooltipOfferAutodetect.Dispose();
                _smartTooltipOfferAutodetect = null;
            });              
        }

        /// <summary>
        /// Creates and initializes the OfferAutodetect SmartTooltip.
        /// </summary>
        private void ShowOfferAutodetectSmartTooltip()
        {
            _log.Debug("CreateAndInitializeOfferAutodetectSmartTooltip()");
                     
            Owner.GUI(() => {
                // An offer tooltip that already exists is kept as it is, text included.
                if (_smartTooltipOfferAutodetect != null) {
                    _log.Debug("CreateAndInitializeOfferAutodetectSmartTooltip() - was already started.");
                    return;
                }
                _smartTooltipOfferAutodetect = new SmartTooltip {
                    Parent = Owner,
                    Width = 500,
                    Height = 53,
                    ParentAlign = System.Drawing.ContentAlignment.BottomCenter,
                    TooltipBackColor = System.Drawing.Color.White,
                    BackColor = System.Drawing.Color.Transparent,
                    TooltipRadius = 10,
                    Visible = true,
                    IsCounterVisible = false,
                    TooltipText = BuildOfferAutodetectString()
                };
                _smartTooltipOfferAutodetect.Size = new System.Drawing.Size(500, 53);

                _smartTooltipOfferAutodetect.BringToFront();
                _smartTooltipOfferAutodetect.VisibleChanged += Control_VisibleChanged;
                // These handlers only log visibility changes, to help trace the tooltip's life.
                _smartTooltipOfferAutodetect.Counter.VisibleChanged += Control_VisibleChanged;
            });
        }
        
        /// <summary>
        /// Stop AutodetectInProgress SmartTooltip.
        /// </summary>
        private void StopAutodetectInProgressSmartTooltip()
        {
            _log.Debug("StopAutodetectInProgressSmartTooltip()");

            Owner.GUI(() => {
                if (_smartTooltipAutodetectInProgress == null) {
                    _log.Debug("StopAutodetectInProgressSmartTooltip() - was already stopped.");
                    return;
                }

                _smartTooltipAutodetectInProgress.Counter.Stop();
                _smartTooltipAutodetectInProgress.Counter.Hide();

                // Detaching Timeout here means a tooltip stopped early, for example after a fit,
                // never fires the failure path.
                _smartTooltipAutodetectInProgress.Counter.UpdateCounter -= Counter_UpdateCounter;
                _smartTooltipAutodetectInProgress.Counter.Timeout -= Counter_Timeout;

                _smartTooltipAutodetectInProgress.Counter.VisibleChanged -= Control_VisibleChanged;

                _smartTooltipAutodetectInProgress.Hide();
                _smartTooltipAutodetectInProgress.VisibleChanged -= Control_VisibleChanged;

                Owner.Controls.Remove(_smartTooltipAutodetectInProgress);
                _smartTooltipAutodetectInProgress.Dispose();
                _smartTooltipAutodetectInProgress = null;
            });
        }

        /// <summary>
        /// Creates and initializes the AutodetectInProgress SmartTooltip.
        /// </summary>
        private void ShowAutodetectInProgress()
        {
            _log.Debug("CreateAndInitializeAutodetectInProgress()");
            
            Owner.GUI(() => {
                if (_smartTooltipAutodetectInProgress != null) {
                    _log.Debug("CreateAndInitializeAutodetectInProgress() - was already started.");
                    return;
                }
                // Unlike the offer tooltip, this one shows its counter, and the counter drives the
                // success check and the timeout.
                _smartTooltipAutodetectInProgress = new SmartTooltip {
                    Parent = Owner,
                    Width = 300,
                    ParentAlign = System.Drawing.ContentAlignment.BottomCenter,
                    TooltipBackColor = System.Drawing.Color.White,
                    BackColor = System.Drawing.Color.Transparent,
                    Visible = true,
                    IsCounterVisible = true,
                    TooltipText = Strings.Autodetect_In_Progress
                };


                _smartTooltipAutodetectInProgress.BringToFront();
                _smartTooltipAutodetectInProgress.VisibleChanged += Control_VisibleChanged;

                _smartTooltipAutodetectInProgress.Counter.VisibleChanged += Control_VisibleChanged;
                _smartTooltipAutodetectInProgress.Counter.UpdateCounter += Counter_UpdateCounter;
                _smartTooltipAutodetectInProgress.Counter.Timeout += Counter_Timeout;

                _smartTooltipAutodetectInProgress.Counter.BringToFront();

                // The counter starts with CountDownTime seconds. Each tick calls
                // Counter_UpdateCounter, and the end of the countdown calls Counter_Timeout.
                _smartTooltipAutodetectInProgress.Counter.Start(CountDownTime);
            });
        }

        /// <summary>
        /// Track components VisibleChanged events.
        /// </summary>
        private void Control_VisibleChanged(object sender, EventArgs eventArgs)
        {
            var component = sender as Control;
            if (component != null)
            {
                _log.DebugFormat("Control_VisibleChanged() - {0}.Visible = {1}.",
                                 component.Name,
                                 component.Visible.ToString());
            }
        }

        // Autodetect Counter handlers

        /// <summary>
        /// Called each Second from the Counter.
        /// (Used here to stop AutodetectInProgress SmartTooltip when we found a fit).
        /// </summary>
        private void Counter_UpdateCounter(int waitingPeriod, int counter, object userData)
        {
            _log.Debug("Counter_UpdateCounter()");
            // For example, with a period of 15 and a counter of 13, 2 seconds have passed and the
            // tick is ignored; at a counter of 11, 4 seconds have passed and FoundFit is checked.
            var passed = waitingPeriod - counter;

            if (passed <= 3) { // Don't bother. 
                return;
            }

            // A fit that arrives in the first three seconds therefore keeps the progress tooltip
            // until the first later tick.
            if (FoundFit) { // Found fit - stop the otherwise inevitable waiting.
                StopAutodetectInProgressSmartTooltip();
                return;
            }
        }

        /// <summary>
        /// Called on counter timeout.
        /// </summary>
        private void Counter_Timeout(int waitingPeriod, object userData)
        {
            _log.Debug("Counter_Timeout()");
            
            // This calls OnDetectFailure directly instead of through the events queue, and it
            // leaves the handled flags unchanged. A fit event that arrives later in the same cycle
            // is therefore still handled.
            OnDetectFailure();
        }

        // Autodetect flow methods

        private void OfferAutodetect() {
            // The progress tooltip is always removed first, so only the offer tooltip remains.
            StopAutodetectInProgressSmartTooltip();
            
            // With _renewAutodetect false, any old offer tooltip is disposed so that the next call
            // builds a new one; with it true, an existing tooltip survives because the show method
            // returns early.
            if (!_renewAutodetect) {
                StopOfferAutodetectSmartTooltip();
            }
            
            ShowOfferAutodetectSmartTooltip();
        }

        // BaseAutodetectGuiProvider callbacks

        public override void ConnectToState()
        {
            // The base lights the port and subscribes to events before the offer prompt appears.
            base.ConnectToState();
            OfferAutodetect();
        }

        public override void DisconnectFromState()
        {
            // The base has already closed the dialogs; this removes the tooltips, which only this
            // class knows about.
            base.DisconnectFromState();
            StopAutodetectInProgressSmartTooltip();
            StopOfferAutodetectSmartTooltip();
            CloseMessageDialogs();
        }

        public override void OnBeforeAutodetectStarted()
        {
            // The offer is replaced by the countdown, and any dialog left from an earlier result
            // is closed.
            base.OnBeforeAutodetectStarted();
            StopOfferAutodetectSmartTooltip();
            ShowAutodetectInProgress();
            CloseMessageDialogs();
        }

        public override void OnDetectDisconnect()
        {
            base.OnDetectDisconnect();
            // With _renewAutodetect true the offer prompt returns; the connect LED is restored and
            // the dialogs closed either way.
            if (_renewAutodetect)
            {
                OfferAutodetect();
            }
            IndicatePortToConnect();
            CloseMessageDialogs();
        }

        public override void OnDetectSuccess(IList<IPhoneModelsContainer> modelsContainers) {
            base.OnDetectSuccess(modelsContainers);            
            // The progress tooltip is not removed here; the next countdown tick sees FoundFit and
            // removes it.
            IndicatePortConnected();
            StopOfferAutodetectSmartTooltip();
            CreateAndShowSuccessMessage(modelsContainers);
        }

        public override void OnDetectFailure() {
            base.OnDetectFailure();
            IndicatePortToConnect();
            // Both tooltips are removed before the failure box opens, so nothing is left counting
            // down behind it.
            StopOfferAutodetectSmartTooltip();
            StopAutodetectInProgressSmartTooltip();
            CreateAndShowFailMessage();
        }

        public override void ShowUIPrompt()
        {
            OfferAutodetect();
        }
    }
}
