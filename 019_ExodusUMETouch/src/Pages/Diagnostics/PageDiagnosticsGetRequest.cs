/*
 * Shows a page that waits for an analyst's diagnostics answer. On the first connection it opens a
 * non-cancelable marquee wait dialog and hides the back button. While connected, it forwards the
 * state's Error event to the page's error display. ConnectToState and DisconnectFromState must be
 * called in pairs, because each connect adds the Error handler and only a disconnect removes it.
 * Dispose closes the dialog.
 */
using System.Drawing;
using System.Windows.Forms;
using Exodus.Connector;
using Exodus.Core.States.Diagnostics;
using Exodus.Types;
using Exodus.UMETouch.Properties;

namespace Exodus.UMETouch.Pages.Diagnostics
{
    public class PageDiagnosticsGetRequest : UIPageBase
    {
        private readonly StateDiagnosticsGetRequest2 _state;
        private System.ComponentModel.IContainer components = null;
        private WaitDialog _waitDialog;

        public PageDiagnosticsGetRequest()
        {
        }

        public PageDiagnosticsGetRequest(MainWindow owner, StateDiagnosticsGetRequest2 state)
            : base(owner, state)
        {
            this.InitializeComponent();
            _state = state;
        }

        public override void ConnectToState()
        {
            base.ConnectToState();
            // The dialog is built and shown only once per page instance; later connects reuse it
            // and only resubscribe to Error.
            if (_waitDialog == null)
            {
                _waitDialog = new WaitDialog
                    {
                        ProgressBarStyle = ProgressBarStyle.Marquee,
                        ShowProgress = true,
                        Message = DataSource.GetString(StringId.WaitingForAnalyst),
                        Cancelable = false
                    };
                _waitDialog.ShowDialog(_owner.DialogContainer, 0);
                this.buttonBack.Visible = false;
            }
            _state.Error += OnError;
        }

        private void OnError(string error)
        {
            ShowErrorAndStay(error);
        }

        protected override void Dispose( bool disposing )
        {
            if ( disposing )
            {
                if ( components != null )
                {
                    components.Dispose();
                }

                // Closing before disposing takes down a dialog that is still on screen when the
                // page goes away.
                if (_waitDialog != null)
                {
                    _waitDialog.Close();
                    _waitDialog.Dispose();
                }
            }
            
            base.Dispose( disposing );
        }

        public override void DisconnectFromState()
        {
            _state.Error -= OnError;
            base.DisconnectFromState();
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            // 
            // PageDiagnosticsGetRequest
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.None;
            Name = "PageDiagnosticsGetRequest";
            Size = new Size(718, 332);
            ResumeLayout(false);
        }
    }
}
