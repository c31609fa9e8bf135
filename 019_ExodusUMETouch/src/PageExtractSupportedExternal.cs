/*
 * Shows the state's message in an error box as soon as the page connects to its state, then sends
 * the flow home when the box closes. The page has no controls of its own, and the box is hosted in
 * the owner's dialog container.
 */
using Zalvetor.Exodus.UI.Controls;
using Exodus.Connector;
using Exodus.Core.States;
using Exodus.Core.States.Ufed;
using Exodus.Types;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace Exodus.UMETouch
{
    public class PageExtractSupportedExternal : UIPageBase
    {
        /// <summary>
        /// The state that supplies the message text and receives the GoHome call when the box is
        /// closed.
        /// </summary>
        private readonly StateExtractSupportedExternal m_baseState;
        private IContainer components;

        public PageExtractSupportedExternal(MainWindow owner, StateExtractSupportedExternal state)
          : base(owner, state)
        {
            this.InitializeComponent();
            this.m_baseState = state;
        }

        public override void ConnectToState()
        {
            base.ConnectToState();
            MessageBoxDialog messageBoxDialog = new MessageBoxDialog();
            messageBoxDialog.Caption = DataSource.GetString(StringId.CAPTION_ERROR);
            messageBoxDialog.Message = this.m_baseState.Message;
            // The handler ignores the dialog result, so every way of dismissing the box leads to
            // GoHome.
            messageBoxDialog.Closed += (d, r) => this.m_baseState.GoHome();
            messageBoxDialog.ShowDialog(this._owner.DialogContainer);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
                this.components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.None;
            this.Name = "PageSelectMaintenanceType";
            this.Size = new Size(832, 451);
            this.ResumeLayout(false);
        }
    }
}
