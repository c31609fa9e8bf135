namespace Exodus.UMETouch
{
    partial class UserTextDialog
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private Zalvetor.Exodus.UI.Controls.RoundedDialog roundedDialog1;
        private System.Windows.Forms.Label labelMessage;
        private Zalvetor.Exodus.UI.Controls.InputTextBox labelInput;
        private System.Windows.Forms.Label labelCaption;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private Exodus.UMETouch.Controls.YesNoKeyboardButtonsPanel yesNoKeyboardButtonsPanel1;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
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
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof (UserTextDialog));
      this.roundedDialog1 = new Zalvetor.Exodus.UI.Controls.RoundedDialog();
      this.yesNoKeyboardButtonsPanel1 = new Exodus.UMETouch.Controls.YesNoKeyboardButtonsPanel();
      this.labelInput = new Zalvetor.Exodus.UI.Controls.InputTextBox();
      this.labelMessage = new System.Windows.Forms.Label();
      this.labelCaption = new System.Windows.Forms.Label();
      this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
      this.roundedDialog1.SuspendLayout();
      this.tableLayoutPanel2.SuspendLayout();
      this.SuspendLayout();
      resources.ApplyResources(this.roundedDialog1, "roundedDialog1");
      this.roundedDialog1.ContentBackColor = System.Drawing.Color.White;
      this.roundedDialog1.Controls.Add((System.Windows.Forms.Control) this.yesNoKeyboardButtonsPanel1);
      this.roundedDialog1.Controls.Add((System.Windows.Forms.Control) this.labelInput);
      this.roundedDialog1.Controls.Add((System.Windows.Forms.Control) this.labelMessage);
      this.roundedDialog1.Controls.Add((System.Windows.Forms.Control) this.labelCaption);
      this.roundedDialog1.Name = "roundedDialog1";
      this.roundedDialog1.RoundedCornerRadius = 25;
      this.roundedDialog1.TitleBackColor = System.Drawing.Color.LightGray;
      this.roundedDialog1.TitleHeight = 40;
      resources.ApplyResources(this.yesNoKeyboardButtonsPanel1, "yesNoKeyboardButtonsPanel1");
      this.yesNoKeyboardButtonsPanel1.ButtonKeyboardVisible = true;
      this.yesNoKeyboardButtonsPanel1.ButtonNoEnabled = true;
      this.yesNoKeyboardButtonsPanel1.ButtonNoVisible = true;
      this.yesNoKeyboardButtonsPanel1.ButtonYesEnabled = true;
      this.yesNoKeyboardButtonsPanel1.Name = "yesNoKeyboardButtonsPanel1";
      this.yesNoKeyboardButtonsPanel1.ButtonYesClicked += new System.EventHandler(this.OnYesButtonPress);
      this.yesNoKeyboardButtonsPanel1.ButtonNoClicked += new System.EventHandler(this.OnNoButtonPress);
      this.labelInput.AllowedChars = (string) null;
      this.labelInput.BackColor = System.Drawing.SystemColors.Window;
      resources.ApplyResources(this.labelInput, "labelInput");
      this.labelInput.Font = Exodus.UMETouch.TouchUI.Default.Controls;
      this.labelInput.ForeColor = System.Drawing.SystemColors.Window;
      this.labelInput.InputText = "some text";
      this.labelInput.InvalidCharErrorFormat = (string) null;
      this.labelInput.IsAsteriskMode = false;
      this.labelInput.MaxLength = 0;
      this.labelInput.MaxLengthError = (string) null;
      this.labelInput.MinLength = 0;
      this.labelInput.MinLengthError = (string) null;
      this.labelInput.Name = "labelInput";
      this.labelInput.ReadOnly = false;
      this.labelInput.TextFont = new System.Drawing.Font("Arial", 12f);
      resources.ApplyResources(this.labelMessage, "labelMessage");
      this.labelMessage.Font = Exodus.UMETouch.TouchUI.Default.MessageText;
      this.labelMessage.Name = "labelMessage";
      resources.ApplyResources(this.labelCaption, "labelCaption");
      this.labelCaption.Font = Exodus.UMETouch.TouchUI.Default.Titles;
      this.labelCaption.Name = "labelCaption";
      resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
      this.tableLayoutPanel2.Controls.Add((System.Windows.Forms.Control) this.roundedDialog1, 0, 0);
      this.tableLayoutPanel2.Name = "tableLayoutPanel2";
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
      this.BackColor = System.Drawing.Color.Transparent;
      this.Controls.Add((System.Windows.Forms.Control) this.tableLayoutPanel2);
      this.Name = "UserTextDialog";
      resources.ApplyResources(this, "$this");
      this.roundedDialog1.ResumeLayout(false);
      this.roundedDialog1.PerformLayout();
      this.tableLayoutPanel2.ResumeLayout(false);
      this.ResumeLayout(false);
    }

        #endregion
    }
}
