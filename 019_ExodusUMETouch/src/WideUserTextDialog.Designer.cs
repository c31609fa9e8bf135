namespace Exodus.UMETouch
{
  partial class WideUserTextDialog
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
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WideUserTextDialog));
      this.centerLayoutPanel1 = new Zalvetor.Exodus.UI.Controls.CenterLayoutPanel();
      this.roundedDialog = new Zalvetor.Exodus.UI.Controls.RoundedDialog();
      this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
      this.panelMessage = new System.Windows.Forms.Panel();
      this.labelMessage = new System.Windows.Forms.Label();
      this.panelInput = new System.Windows.Forms.Panel();
      this.labelInput = new Zalvetor.Exodus.UI.Controls.WideInputTextBox();
      this.panelButtons = new System.Windows.Forms.Panel();
      this.mNoButton = new Zalvetor.Exodus.UI.Controls.ExodusButton();
      this.mYesButton = new Zalvetor.Exodus.UI.Controls.ExodusButton();
      this.btnToggleKeyboard = new Zalvetor.Exodus.UI.Controls.ExodusButton();
      this.labelCaption = new System.Windows.Forms.Label();
      this.centerLayoutPanel1.SuspendLayout();
      this.roundedDialog.SuspendLayout();
      this.flowLayoutPanel1.SuspendLayout();
      this.panelMessage.SuspendLayout();
      this.panelInput.SuspendLayout();
      this.panelButtons.SuspendLayout();
      this.SuspendLayout();
      // 
      // centerLayoutPanel1
      // 
      this.centerLayoutPanel1.BackColor = System.Drawing.Color.Transparent;
      this.centerLayoutPanel1.Controls.Add(this.roundedDialog);
      resources.ApplyResources(this.centerLayoutPanel1, "centerLayoutPanel1");
      this.centerLayoutPanel1.Name = "centerLayoutPanel1";
      // 
      // roundedDialog
      // 
      this.roundedDialog.ContentBackColor = System.Drawing.Color.White;
      this.roundedDialog.Controls.Add(this.flowLayoutPanel1);
      this.roundedDialog.Controls.Add(this.labelCaption);
      resources.ApplyResources(this.roundedDialog, "roundedDialog");
      this.roundedDialog.Name = "roundedDialog";
      this.roundedDialog.RoundedCornerRadius = 25;
      this.roundedDialog.TitleBackColor = System.Drawing.Color.WhiteSmoke;
      this.roundedDialog.TitleHeight = 40;
      // 
      // flowLayoutPanel1
      // 
      this.flowLayoutPanel1.Controls.Add(this.panelMessage);
      this.flowLayoutPanel1.Controls.Add(this.panelInput);
      this.flowLayoutPanel1.Controls.Add(this.panelButtons);
      resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
      this.flowLayoutPanel1.Name = "flowLayoutPanel1";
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
      this.labelMessage.Name = "labelMessage";
      this.labelMessage.UseMnemonic = false;
      // 
      // panelInput
      // 
      this.panelInput.Controls.Add(this.labelInput);
      resources.ApplyResources(this.panelInput, "panelInput");
      this.panelInput.Name = "panelInput";
      // 
      // labelInput
      // 
      this.labelInput.AllowedChars = null;
      this.labelInput.BackColor = System.Drawing.SystemColors.Window;
      resources.ApplyResources(this.labelInput, "labelInput");
      this.labelInput.ForeColor = System.Drawing.SystemColors.Window;
      this.labelInput.InputText = "some text";
      this.labelInput.InvalidCharErrorFormat = null;
      this.labelInput.IsAsteriskMode = false;
      this.labelInput.MaxLength = 0;
      this.labelInput.MaxLengthError = null;
      this.labelInput.MinLength = 0;
      this.labelInput.MinLengthError = null;
      this.labelInput.Name = "labelInput";
      this.labelInput.TextFont = new System.Drawing.Font("Arial", 12F);
      // 
      // panelButtons
      // 
      this.panelButtons.Controls.Add(this.mNoButton);
      this.panelButtons.Controls.Add(this.mYesButton);
      this.panelButtons.Controls.Add(this.btnToggleKeyboard);
      resources.ApplyResources(this.panelButtons, "panelButtons");
      this.panelButtons.Name = "panelButtons";
      // 
      // mNoButton
      // 
      resources.ApplyResources(this.mNoButton, "mNoButton");
      this.mNoButton.Name = "mNoButton";
      this.mNoButton.Click += new System.EventHandler(this.OnNoButtonPress);
      // 
      // mYesButton
      // 
      resources.ApplyResources(this.mYesButton, "mYesButton");
      this.mYesButton.Name = "mYesButton";
      this.mYesButton.Click += new System.EventHandler(this.OnYesButtonPress);
      // 
      // btnToggleKeyboard
      // 
      resources.ApplyResources(this.btnToggleKeyboard, "btnToggleKeyboard");
      this.btnToggleKeyboard.Name = "btnToggleKeyboard";
      this.btnToggleKeyboard.Click += new System.EventHandler(this.btnToggleKeyboard_Click);
      // 
      // labelCaption
      // 
      resources.ApplyResources(this.labelCaption, "labelCaption");
      this.labelCaption.Name = "labelCaption";
      this.labelCaption.UseMnemonic = false;
      // 
      // WideUserTextDialog
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
      this.BackColor = System.Drawing.Color.Transparent;
      this.Controls.Add(this.centerLayoutPanel1);
      this.Name = "WideUserTextDialog";
      resources.ApplyResources(this, "$this");
      this.centerLayoutPanel1.ResumeLayout(false);
      this.roundedDialog.ResumeLayout(false);
      this.flowLayoutPanel1.ResumeLayout(false);
      this.panelMessage.ResumeLayout(false);
      this.panelInput.ResumeLayout(false);
      this.panelButtons.ResumeLayout(false);
      this.ResumeLayout(false);
    }

    #endregion

    private Zalvetor.Exodus.UI.Controls.RoundedDialog roundedDialog;
    private System.Windows.Forms.Label labelCaption;
    private Zalvetor.Exodus.UI.Controls.ExodusButton btnToggleKeyboard;
    private Zalvetor.Exodus.UI.Controls.ExodusButton mYesButton;
    private Zalvetor.Exodus.UI.Controls.ExodusButton mNoButton;
    private System.Windows.Forms.Label labelMessage;
    private Zalvetor.Exodus.UI.Controls.CenterLayoutPanel centerLayoutPanel1;
    private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
    private System.Windows.Forms.Panel panelMessage;
    private System.Windows.Forms.Panel panelInput;
    private System.Windows.Forms.Panel panelButtons;
    private Zalvetor.Exodus.UI.Controls.WideInputTextBox labelInput;
  }
}
