/*
 * Shows a busy indicator by passing its title and message to one presenter control that fills the
 * whole dialog. Text set on Title or Message goes through Ume36ToUmeTouch before it reaches the
 * presenter. Showing and hiding are handed to whatever Owner holds at the time of the call.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Exodus.Types;
using Exodus.UMETouch.Controls;

namespace Exodus.UMETouch.Dialogs.UserInteraction
{
    [DesignTimeVisible(false)]
    [ToolboxItem(false)]
    public class AsyncDialog : UserControl, IAsyncIndicationDialog, IBaseDialog
    {
        private IContainer components;
        private AsyncActionPresenter asyncActionPresenter1;

        #region Init

        public AsyncDialog()
        {
            DoubleBuffered = true;
            InitializeComponent();
        }

        #endregion

        #region Events

        /// <summary>
        /// Copies the dialog's own visibility onto the presenter, so the presenter appears and
        /// disappears each time the owner shows or hides this dialog.
        /// </summary>
        private void AsyncDialog_VisibleChanged(object sender, System.EventArgs e)
        {
            asyncActionPresenter1.Visible = Visible;
        }

        #endregion

        #region Implementation of IAsyncIndicationDialog

        public string Message
        {
            set
            {
                asyncActionPresenter1.Message = value.Ume36ToUmeTouch();
            }
        }

        public string Title
        {
            set
            {
                asyncActionPresenter1.Title = value.Ume36ToUmeTouch();
            }
        }

        #endregion

        #region Implementation of IBaseDialog

        /// <summary>
        /// Must be set before ShowDialog or HideDialog is called, because while it is null those
        /// calls throw NullReferenceException.
        /// </summary>
        public IDialogOwner Owner { get; set; }

        public void ShowDialog()
        {
            Owner.Show(this);
        }

        public void HideDialog()
        {
            Owner.Hide(this);
        }

        #endregion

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
            this.asyncActionPresenter1 = new AsyncActionPresenter();
            this.SuspendLayout();
            // 
            // asyncActionPresenter1
            // 
            this.asyncActionPresenter1.BackColor = Color.Transparent;
            this.asyncActionPresenter1.Dock = DockStyle.Fill;
            this.asyncActionPresenter1.Font = new Font("Arial", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(177)));
            this.asyncActionPresenter1.Location = new Point(0, 0);
            this.asyncActionPresenter1.Margin = new Padding(4);
            this.asyncActionPresenter1.Name = "asyncActionPresenter1";
            this.asyncActionPresenter1.Size = new Size(340, 150);
            this.asyncActionPresenter1.TabIndex = 0;
            // 
            // AsyncDialog
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = Color.Transparent;
            this.Controls.Add(this.asyncActionPresenter1);
            this.Font = new Font("Arial", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(177)));
            this.Margin = new Padding(0);
            this.Name = "AsyncDialog";
            this.Size = new Size(340, 150);
            this.VisibleChanged += new System.EventHandler(this.AsyncDialog_VisibleChanged);
            this.ResumeLayout(false);
        }
    }
}
