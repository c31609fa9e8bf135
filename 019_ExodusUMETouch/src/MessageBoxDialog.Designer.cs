namespace Exodus.UMETouch
{
    partial class MessageBoxDialog
    {
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Release managed resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MessageBoxDialog));
            this.roundedDialog = new Zalvetor.Exodus.UI.Controls.RoundedDialog();
            this.buttonsPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.buttonOk = new Zalvetor.Exodus.UI.Controls.ExodusButton();
            this.labelIcon = new System.Windows.Forms.Label();
            this.txtMessage = new System.Windows.Forms.Label();
            this.labelCaption = new System.Windows.Forms.Label();
            this.roundedDialog.SuspendLayout();
            this.buttonsPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // roundedDialog
            // 
            this.roundedDialog.ContentBackColor = System.Drawing.Color.White;
            this.roundedDialog.Controls.Add(this.buttonsPanel);
            this.roundedDialog.Controls.Add(this.labelIcon);
            this.roundedDialog.Controls.Add(this.txtMessage);
            this.roundedDialog.Controls.Add(this.labelCaption);
            resources.ApplyResources(this.roundedDialog, "roundedDialog");
            this.roundedDialog.Name = "roundedDialog";
            this.roundedDialog.RoundedCornerRadius = 20;
            this.roundedDialog.TitleBackColor = System.Drawing.Color.WhiteSmoke;
            this.roundedDialog.TitleHeight = 40;
            // 
            // buttonsPanel
            // 
            resources.ApplyResources(this.buttonsPanel, "buttonsPanel");
            this.buttonsPanel.Controls.Add(this.buttonOk);
            this.buttonsPanel.Name = "buttonsPanel";
            // 
            // buttonOk
            // 
            resources.ApplyResources(this.buttonOk, "buttonOk");
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // labelIcon
            // 
            this.labelIcon.Image = global::Exodus.UMETouch.Properties.Resources.icon_info;
            resources.ApplyResources(this.labelIcon, "labelIcon");
            this.labelIcon.Name = "labelIcon";
            // 
            // txtMessage
            // 
            resources.ApplyResources(this.txtMessage, "txtMessage");
            this.txtMessage.BackColor = System.Drawing.Color.White;
            this.txtMessage.Font = TouchUI.Default.MessageText;
            this.txtMessage.Name = "txtMessage";
            // 
            // labelCaption
            // 
            resources.ApplyResources(this.labelCaption, "labelCaption");
            this.labelCaption.Font = TouchUI.Default.Titles;
            this.labelCaption.Name = "labelCaption";
            this.labelCaption.UseMnemonic = false;
            // 
            // MessageBoxDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.roundedDialog);
            this.Name = "MessageBoxDialog";
            this.roundedDialog.ResumeLayout(false);
            this.roundedDialog.PerformLayout();
            this.buttonsPanel.ResumeLayout(false);
            this.buttonsPanel.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        private Zalvetor.Exodus.UI.Controls.RoundedDialog roundedDialog;
        private System.Windows.Forms.Label labelCaption;
        private System.Windows.Forms.Label txtMessage;
        private System.Windows.Forms.Label labelIcon;
        private System.Windows.Forms.FlowLayoutPanel buttonsPanel;
        private Zalvetor.Exodus.UI.Controls.ExodusButton buttonOk;
    }
}
