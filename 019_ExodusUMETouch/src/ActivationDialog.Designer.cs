namespace Exodus.UMETouch
{
    partial class ActivationDialog
    {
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ActivationDialog));
            this.labelChallengeCode = new System.Windows.Forms.Label();
            this.labelActivationCode = new System.Windows.Forms.Label();
            this.textBoxChallengeCode = new System.Windows.Forms.MaskedTextBox();
            this.textBoxActivationCode = new System.Windows.Forms.MaskedTextBox();
            this.buttonActivate = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.labelInstruction = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.toolTipError = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // labelChallengeCode
            // 
            this.labelChallengeCode.AccessibleDescription = null;
            this.labelChallengeCode.AccessibleName = null;
            resources.ApplyResources(this.labelChallengeCode, "labelChallengeCode");
            this.labelChallengeCode.Font = null;
            this.labelChallengeCode.Name = "labelChallengeCode";
            this.toolTipError.SetToolTip(this.labelChallengeCode, resources.GetString("labelChallengeCode.ToolTip"));
            // 
            // labelActivationCode
            // 
            this.labelActivationCode.AccessibleDescription = null;
            this.labelActivationCode.AccessibleName = null;
            resources.ApplyResources(this.labelActivationCode, "labelActivationCode");
            this.labelActivationCode.Font = null;
            this.labelActivationCode.Name = "labelActivationCode";
            this.toolTipError.SetToolTip(this.labelActivationCode, resources.GetString("labelActivationCode.ToolTip"));
            // 
            // textBoxChallengeCode
            // 
            this.textBoxChallengeCode.AccessibleDescription = null;
            this.textBoxChallengeCode.AccessibleName = null;
            resources.ApplyResources(this.textBoxChallengeCode, "textBoxChallengeCode");
            this.textBoxChallengeCode.BackgroundImage = null;
            this.textBoxChallengeCode.Name = "textBoxChallengeCode";
            this.textBoxChallengeCode.ReadOnly = true;
            this.toolTipError.SetToolTip(this.textBoxChallengeCode, resources.GetString("textBoxChallengeCode.ToolTip"));
            // 
            // textBoxActivationCode
            // 
            this.textBoxActivationCode.AccessibleDescription = null;
            this.textBoxActivationCode.AccessibleName = null;
            resources.ApplyResources(this.textBoxActivationCode, "textBoxActivationCode");
            this.textBoxActivationCode.BackgroundImage = null;
            this.textBoxActivationCode.Name = "textBoxActivationCode";
            this.textBoxActivationCode.TextMaskFormat = System.Windows.Forms.MaskFormat.ExcludePromptAndLiterals;
            this.toolTipError.SetToolTip(this.textBoxActivationCode, resources.GetString("textBoxActivationCode.ToolTip"));
            this.textBoxActivationCode.TextChanged += new System.EventHandler(this.textBoxActivationCode_TextChanged);
            // 
            // buttonActivate
            // 
            this.buttonActivate.AccessibleDescription = null;
            this.buttonActivate.AccessibleName = null;
            resources.ApplyResources(this.buttonActivate, "buttonActivate");
            this.buttonActivate.BackgroundImage = null;
            this.buttonActivate.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonActivate.Font = null;
            this.buttonActivate.Name = "buttonActivate";
            this.toolTipError.SetToolTip(this.buttonActivate, resources.GetString("buttonActivate.ToolTip"));
            this.buttonActivate.UseVisualStyleBackColor = true;
            // 
            // buttonCancel
            // 
            this.buttonCancel.AccessibleDescription = null;
            this.buttonCancel.AccessibleName = null;
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.BackgroundImage = null;
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Font = null;
            this.buttonCancel.Name = "buttonCancel";
            this.toolTipError.SetToolTip(this.buttonCancel, resources.GetString("buttonCancel.ToolTip"));
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // labelInstruction
            // 
            this.labelInstruction.AccessibleDescription = null;
            this.labelInstruction.AccessibleName = null;
            resources.ApplyResources(this.labelInstruction, "labelInstruction");
            this.labelInstruction.Font = null;
            this.labelInstruction.Name = "labelInstruction";
            this.toolTipError.SetToolTip(this.labelInstruction, resources.GetString("labelInstruction.ToolTip"));
            this.labelInstruction.UseMnemonic = false;
            // 
            // pictureBox1
            // 
            this.pictureBox1.AccessibleDescription = null;
            this.pictureBox1.AccessibleName = null;
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.BackgroundImage = null;
            this.pictureBox1.Font = null;
            this.pictureBox1.Image = global::Exodus.UMETouch.Properties.Resources.icon_activation;
            this.pictureBox1.ImageLocation = null;
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            this.toolTipError.SetToolTip(this.pictureBox1, resources.GetString("pictureBox1.ToolTip"));
            // 
            // toolTipError
            // 
            this.toolTipError.IsBalloon = true;
            // 
            // ActivationDialog
            // 
            this.AcceptButton = this.buttonActivate;
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackgroundImage = null;
            this.CancelButton = this.buttonCancel;
            this.ControlBox = false;
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.labelInstruction);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonActivate);
            this.Controls.Add(this.textBoxActivationCode);
            this.Controls.Add(this.textBoxChallengeCode);
            this.Controls.Add(this.labelActivationCode);
            this.Controls.Add(this.labelChallengeCode);
            this.Font = null;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = null;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ActivationDialog";
            this.toolTipError.SetToolTip(this, resources.GetString("$this.ToolTip"));
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label labelChallengeCode;
        private System.Windows.Forms.Label labelActivationCode;
        private System.Windows.Forms.MaskedTextBox textBoxChallengeCode;
        private System.Windows.Forms.MaskedTextBox textBoxActivationCode;
        private System.Windows.Forms.Button buttonActivate;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Label labelInstruction;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.ToolTip toolTipError;
    }
}
