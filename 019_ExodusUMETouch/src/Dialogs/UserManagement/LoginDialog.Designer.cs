namespace Exodus.UMETouch.Dialogs.UserManagement
{
    partial class LoginDialog
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LoginDialog));
            this.roundedDialogLogin = new Zalvetor.Exodus.UI.Controls.RoundedDialog();
            this.labelLoginCaption = new Zalvetor.Exodus.UI.Controls.SmoothLabel();
            this.yesNoKeyboardButtonsPanel1 = new Exodus.UMETouch.Controls.YesNoKeyboardButtonsPanel();
            this.panelTextFields = new Exodus.UMETouch.DoubleBufferedPanel();
            this.labelInstructions = new Zalvetor.Exodus.UI.Controls.SmoothLabel();
            this.panelMessage = new Exodus.UMETouch.DoubleBufferedPanel();
            this.labelMessage = new System.Windows.Forms.Label();
            this.propUsername = new Zalvetor.Exodus.UI.Controls.PropertyEditor_TextBox();
            this.propPassword = new Zalvetor.Exodus.UI.Controls.PropertyEditor_TextBox();
            this.roundedDialogLogin.SuspendLayout();
            this.panelTextFields.SuspendLayout();
            this.panelMessage.SuspendLayout();
            this.SuspendLayout();
            // 
            // roundedDialogLogin
            // 
            this.roundedDialogLogin.ContentBackColor = System.Drawing.Color.White;
            this.roundedDialogLogin.Controls.Add(this.labelLoginCaption);
            this.roundedDialogLogin.Controls.Add(this.yesNoKeyboardButtonsPanel1);
            this.roundedDialogLogin.Controls.Add(this.panelTextFields);
            resources.ApplyResources(this.roundedDialogLogin, "roundedDialogLogin");
            this.roundedDialogLogin.Name = "roundedDialogLogin";
            this.roundedDialogLogin.RoundedCornerRadius = 25;
            this.roundedDialogLogin.TitleBackColor = System.Drawing.Color.LightGray;
            this.roundedDialogLogin.TitleHeight = 30;
            // 
            // labelLoginCaption
            // 
            resources.ApplyResources(this.labelLoginCaption, "labelLoginCaption");
            this.labelLoginCaption.Font = global::Exodus.UMETouch.TouchUI.Default.Titles;
            this.labelLoginCaption.Name = "labelLoginCaption";
            this.labelLoginCaption.UseCompatibleTextRendering = true;
            // 
            // yesNoKeyboardButtonsPanel1
            // 
            resources.ApplyResources(this.yesNoKeyboardButtonsPanel1, "yesNoKeyboardButtonsPanel1");
            this.yesNoKeyboardButtonsPanel1.ButtonKeyboardVisible = true;
            this.yesNoKeyboardButtonsPanel1.ButtonNoEnabled = false;
            this.yesNoKeyboardButtonsPanel1.ButtonNoVisible = true;
            this.yesNoKeyboardButtonsPanel1.ButtonYesEnabled = true;
            this.yesNoKeyboardButtonsPanel1.Name = "yesNoKeyboardButtonsPanel1";
            this.yesNoKeyboardButtonsPanel1.ButtonYesClicked += new System.EventHandler(this.ButtonExitClicked);
            this.yesNoKeyboardButtonsPanel1.ButtonNoClicked += new System.EventHandler(this.ButtonLoginClicked);
            // 
            // panelTextFields
            // 
            this.panelTextFields.Controls.Add(this.labelInstructions);
            this.panelTextFields.Controls.Add(this.panelMessage);
            this.panelTextFields.Controls.Add(this.propUsername);
            this.panelTextFields.Controls.Add(this.propPassword);
            resources.ApplyResources(this.panelTextFields, "panelTextFields");
            this.panelTextFields.Name = "panelTextFields";
            // 
            // labelInstructions
            // 
            resources.ApplyResources(this.labelInstructions, "labelInstructions");
            this.labelInstructions.Font = global::Exodus.UMETouch.TouchUI.Default.MessageText;
            this.labelInstructions.Name = "labelInstructions";
            // 
            // panelMessage
            // 
            this.panelMessage.Controls.Add(this.labelMessage);
            resources.ApplyResources(this.panelMessage, "panelMessage");
            this.panelMessage.Name = "panelMessage";
            // 
            // labelMessage
            // 
            resources.ApplyResources(this.labelMessage, "labelMessage");
            this.labelMessage.ForeColor = System.Drawing.Color.Black;
            this.labelMessage.Name = "labelMessage";
            // 
            // propUsername
            // 
            resources.ApplyResources(this.propUsername, "propUsername");
            this.propUsername.InputText = "";
            this.propUsername.IsAsteriskMode = false;
            this.propUsername.MaxLength = 0;
            this.propUsername.MaxLenthError = null;
            this.propUsername.MinLength = 2;
            this.propUsername.MinLengthError = null;
            this.propUsername.Name = "propUsername";
            this.propUsername.PropNameSingleLine = false;
            this.propUsername.ReadOnly = false;
            this.propUsername.TextFont = new System.Drawing.Font("Tahoma", 12F);
            // 
            // propPassword
            // 
            resources.ApplyResources(this.propPassword, "propPassword");
            this.propPassword.InputText = "";
            this.propPassword.IsAsteriskMode = true;
            this.propPassword.MaxLength = 0;
            this.propPassword.MaxLenthError = null;
            this.propPassword.MinLength = 0;
            this.propPassword.MinLengthError = null;
            this.propPassword.Name = "propPassword";
            this.propPassword.PropNameSingleLine = false;
            this.propPassword.ReadOnly = false;
            this.propPassword.TextFont = new System.Drawing.Font("Tahoma", 12F);
            // 
            // LoginDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.roundedDialogLogin);
            this.Name = "LoginDialog";
            this.Enter += new System.EventHandler(this.LoginDialog_OnEnter);
            this.roundedDialogLogin.ResumeLayout(false);
            this.roundedDialogLogin.PerformLayout();
            this.panelTextFields.ResumeLayout(false);
            this.panelMessage.ResumeLayout(false);
            this.panelMessage.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private Zalvetor.Exodus.UI.Controls.RoundedDialog roundedDialogLogin;
        private Zalvetor.Exodus.UI.Controls.SmoothLabel labelLoginCaption;
        private DoubleBufferedPanel panelTextFields;
        private Zalvetor.Exodus.UI.Controls.PropertyEditor_TextBox propUsername;
        private Zalvetor.Exodus.UI.Controls.PropertyEditor_TextBox propPassword;
        private Exodus.UMETouch.Controls.YesNoKeyboardButtonsPanel yesNoKeyboardButtonsPanel1;
        private DoubleBufferedPanel panelMessage;
        private System.Windows.Forms.Label labelMessage;
        private Zalvetor.Exodus.UI.Controls.SmoothLabel labelInstructions;
    }
}
