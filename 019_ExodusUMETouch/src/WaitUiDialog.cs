/*
 * A lightbox dialog that shows a clock icon and a caller-supplied message while the program waits;
 * when its timer ticks, the timer is stopped and the dialog is shown modally inside the main
 * window's dialog container.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Zalvetor.Exodus.UI.Controls;
using Exodus.Types;

namespace Exodus.UMETouch
{
    class WaitUiDialog : LightboxDialog
    {
        private Timer waitTimer;
        private IUICallback ui;
        private Zalvetor.Exodus.UI.Controls.RoundedPanel roundedPanel;
        private System.Windows.Forms.Label labelIcon;
        private System.Windows.Forms.Label labelMessage;
        private Zalvetor.Exodus.UI.Controls.SmoothPanel panelUi;

        private WaitUiDialog()
        {
            // Used in designer
        }

        public WaitUiDialog(String message)
        {
            // Layout is suspended around InitializeComponent so the message text is already set
            // when the single layout pass runs.
            SuspendLayout();

            InitializeComponent();
            labelMessage.Text = message;

            ResumeLayout();
        }

        public IUICallback UserInteraction { get{ return ui; } }

        private void waitTimer_Tick(object sender, EventArgs e)
        {
            // Stopping first matters because ShowDialog blocks in a nested message loop, where
            // further ticks would try to show the dialog again.
            waitTimer.Stop();
            ShowDialog(App.MainWindow.DialogContainer);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (waitTimer != null))
            {
                waitTimer.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WaitUiDialog));
            this.roundedPanel = new Zalvetor.Exodus.UI.Controls.RoundedPanel();
            this.panelUi = new Zalvetor.Exodus.UI.Controls.SmoothPanel();
            this.labelIcon = new System.Windows.Forms.Label();
            this.labelMessage = new System.Windows.Forms.Label();
            this.roundedPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // roundedPanel
            // 
            this.roundedPanel.Controls.Add(this.panelUi);
            this.roundedPanel.Controls.Add(this.labelIcon);
            this.roundedPanel.Controls.Add(this.labelMessage);
            resources.ApplyResources(this.roundedPanel, "roundedPanel");
            this.roundedPanel.Name = "roundedPanel";
            this.roundedPanel.RoundedCornerBackColor = System.Drawing.Color.White;
            this.roundedPanel.RoundedCornerRadius = 20;
            // 
            // panelUi
            // 
            resources.ApplyResources(this.panelUi, "panelUi");
            this.panelUi.BackColor = System.Drawing.Color.White;
            this.panelUi.Name = "panelUi";
            // 
            // labelIcon
            // 
            this.labelIcon.Image = global::Exodus.UMETouch.Properties.Resources.clock;
            resources.ApplyResources(this.labelIcon, "labelIcon");
            this.labelIcon.Name = "labelIcon";
            // 
            // labelMessage
            // 
            resources.ApplyResources(this.labelMessage, "labelMessage");
            this.labelMessage.Font = TouchUI.Default.MessageText;
            this.labelMessage.Name = "labelMessage";
            // 
            // WaitUiDialog
            // 
            this.Controls.Add(this.roundedPanel);
            this.Name = "WaitUiDialog";
            resources.ApplyResources(this, "$this");
            this.roundedPanel.ResumeLayout(false);
            this.roundedPanel.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
