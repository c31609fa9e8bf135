using Zalvetor.Exodus.UI.Controls;

namespace Exodus.UMETouch
{
    partial class SerialAuthenticationDialog
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReconnectPcBoxDialog));
            roundedDialog = new RoundedDialog();
            labelMessage = new System.Windows.Forms.Label();
            labelCaption = new System.Windows.Forms.Label();
            roundedDialog.SuspendLayout();
            SuspendLayout();
            // 
            // roundedDialog
            // 
            roundedDialog.ContentBackColor = System.Drawing.Color.White;
            roundedDialog.Controls.Add(labelMessage);
            roundedDialog.Controls.Add(labelCaption);
            resources.ApplyResources(roundedDialog, "roundedDialog");
            roundedDialog.Name = "roundedDialog";
            roundedDialog.RoundedCornerRadius = 20;
            roundedDialog.TitleBackColor = System.Drawing.Color.WhiteSmoke;
            roundedDialog.TitleHeight = 40;
            // 
            // labelMessage
            // 
            resources.ApplyResources(labelMessage, "labelMessage");
            labelMessage.Name = "labelMessage";
            labelMessage.UseMnemonic = false;
            // 
            // labelCaption
            // 
            resources.ApplyResources(labelCaption, "labelCaption");
            labelCaption.Name = "labelCaption";
            labelCaption.UseMnemonic = false;
            // 
            // SerialAuthenticationDialog
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            Controls.Add(roundedDialog);
            Name = "ReconnectPcBoxDialog";
            roundedDialog.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion

        private RoundedDialog roundedDialog;
        private System.Windows.Forms.Label labelCaption;
        private System.Windows.Forms.Label labelMessage;
    }
}
