/*
 * Shows one diagnostics interaction taken from the state and reports its outcome back to that
 * state. The constructor builds a tree of interaction handlers. ConnectToState sets the caption
 * and passes the state's interaction to that tree, along with the state's SetResult, the page
 * container and OnFinished as the completion callback. OnFinished sends Done and TimedOut to the
 * state and treats Cancelled as an abort request. That request may first show a yes/no
 * confirmation, and answering No shows the same interaction again. Any exception while dispatching
 * is logged and turned into a failure of the state.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Exodus.Core.States.Diagnostics;
using Exodus.DiagnosticsClient.DiagnosticsService;
using Exodus.Types;
using log4net;

// ReSharper disable InconsistentNaming
namespace Exodus.UMETouch.Pages.Diagnostics
{
    public class PageDiagnosticsUserInteraction : UIPageBase
    {
        private readonly StateDiagnosticsUserInteraction _state;
        private readonly ILog _log;
        private readonly IInteractionHandler _interactionHandler;


        public PageDiagnosticsUserInteraction(MainWindow owner, StateDiagnosticsUserInteraction state)
            : base(owner, state)
        {
            InitializeComponent();

            _state = state;
            _log = LogManager.GetLogger(GetType());
            // Each nested composite is itself a handler, so each of the three groups counts as one
            // entry in the outer list.
            _interactionHandler = new CompositeInteractionHandler(
                
                new BooleanFeedbackInteractionHandler(),
                new OptionsListInteractionHandler(),
                new RichUIOptionsListInteractionHandler(),
                new DisplayMessageInteractionHandler2(),             
                new ReportMessageInteractionHandler(),
                
                new CompositeInteractionHandler(
                    new PrintableWebViewInteractionHandler(),
                    new WebViewInteractionHandler<WebViewInteraction>()
                ),

                new CompositeInteractionHandler(
                    new PrintableBooleanWebViewInteractionHandler(),
                    new BooleanWebViewInteractionHandler()
                ),

                new CompositeInteractionHandler(
                    new MultiSelectOptionsListWithFreeTextInteractionHandler(),
                    new MultiSelectOptionsListInteractionHandler<MultiSelectOptionsListInteraction>()
                )
            );
            
        }

      public override void ConnectToState()
      {
        base.ConnectToState();
        
        _owner.Caption = FormatStandardCaption(Strings.Running_Tests, Side.IUT, false, false);
        // The caption is set first, so it is already in place when the interaction is shown.
        TryHandleGuiInteraction();
      }

      private void TryHandleGuiInteraction()
        {
            // This is also the retry entry point after a declined cancel, so failures on a re-run
            // end the same way.
            try
            {
                HandleGuiInteraction();
            }
            catch (Exception ex)
            {
                // This also catches UnsupportedInteractionException from HandleGuiInteraction, so
                // an unknown interaction type ends in OnFailed instead of escaping the page.
                _log.Error(ex);
                Failed();
            }
        }

        private void HandleGuiInteraction()
        {
            var interaction = _state.Interaction;

            if (!_interactionHandler.CanHandle(interaction))
            {
                throw new UnsupportedInteractionException(interaction);               
            }

            // Results go straight to _state.SetResult. OnFinished receives only the final status.
            _interactionHandler.Handle(interaction, _state.SetResult, _owner.PageContainer, OnFinished);
        }

        /// <summary>
        /// Any status other than these three is ignored, leaving the state where it is.
        /// </summary>
        private void OnFinished(InteractionStatus status)
        {
            if (status == InteractionStatus.Done)
            {
                _state.OnDone();
            }
            else if (status == InteractionStatus.Cancelled)
            {
                OnBeforeAbort();
            }
            else if (status == InteractionStatus.TimedOut)
            {
                _state.OnTimeout();
            }
        }

        /// <summary>
        /// If the interaction does not ask for confirmation, a cancel aborts at once and no message
        /// is shown.
        /// </summary>
        private void OnBeforeAbort()
        {
            //Cancel is enabled in diagnostics, but we should confirm with the user.
            if (!_state.Interaction.ConfirmCancel)
            {
                _state.OnAbort();
                return;
            }

            var buttons = new[]
                              {
                                  new ButtonInfo(new UIString(Strings.Yes), VirtualKey.K_EXTRA_BUTTON1),
                                  new ButtonInfo(new UIString(Strings.No), VirtualKey.K_EXTRA_BUTTON2)
                              };

            // Only TransferType.Diagnostics gets the diagnostics title and question. Every other
            // transfer type gets the buyback wording.
            ShowMessage(Side.IUT, _state.TransferType == TransferType.Diagnostics ? Strings.Diagnostics : Strings.TransferTypeName_Buyback, _state.TransferType == TransferType.Diagnostics ? Strings.DiagnosticsTerminateQuestion : Strings.BuybackTerminateQuestion, buttons, OnTerminateQuestionClosed, null, string.Empty);
        }

        /// <summary>
        /// Only the Yes key (K_EXTRA_BUTTON1) aborts. Any other key resumes the interaction.
        /// </summary>
        private void OnTerminateQuestionClosed(VirtualKey vk)
        {
            if (vk == VirtualKey.K_EXTRA_BUTTON1)
            {
                _state.OnAbort();
            }
            else
            {
                // BeginInvoke queues the retry to run after this callback returns. The interaction
                // is then dispatched again from the start through TryHandleGuiInteraction.
                BeginInvoke(new Action(TryHandleGuiInteraction));               
            }           
        }

        private void Failed()
        {
            _state.OnFailed();
        }

                #region Designer

                private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
          if (disposing && (components != null))
          {
            components.Dispose();
          }
          base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
          this.SuspendLayout();
          // 
          // PageDiagnosticsUserInteraction
          // 
          this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
          this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
          this.Name = "PageDiagnosticsUserInteraction";
          this.Size = new System.Drawing.Size(610, 377);
          this.ResumeLayout(false);

        }

        #endregion Designer

        public class UnsupportedInteractionException:Exception
        {
            private readonly InteractionBase _interaction;

            public UnsupportedInteractionException(InteractionBase interaction)
            {
                _interaction = interaction;
            }
            /// <summary>
            /// Returns the interaction's ToString text, or the literal "null" when the exception
            /// was built with no interaction.
            /// </summary>
            public override string Message
            {
                get
                {
                    if (_interaction == null)
                    {
                        return "null";
                    }

                    return _interaction.ToString();
                }
            }
        }
    }
}
