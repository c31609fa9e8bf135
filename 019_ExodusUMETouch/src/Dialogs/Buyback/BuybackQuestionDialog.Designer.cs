namespace Exodus.UMETouch.Dialogs.Buyback
{
    partial class BuybackQuestionDialog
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

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BuybackQuestionDialog));
            this.roundedDialog1 = new Zalvetor.Exodus.UI.Controls.RoundedDialog();
            this.buttonsBoard_Answers = new Zalvetor.Exodus.UI.Controls.DoubleImageButtonsBoard();
            this.flowLayoutPanel_Buttons = new System.Windows.Forms.FlowLayoutPanel();
            this.exodusButton_Cancel = new Zalvetor.Exodus.UI.Controls.ExodusButton();
            this.textBox_Question = new System.Windows.Forms.Label();
            this.labelTitle = new System.Windows.Forms.Label();
            this.roundedDialog1.SuspendLayout();
            this.flowLayoutPanel_Buttons.SuspendLayout();
            this.SuspendLayout();
            // 
            // roundedDialog1
            // 
            this.roundedDialog1.ContentBackColor = System.Drawing.Color.White;
            this.roundedDialog1.Controls.Add(this.buttonsBoard_Answers);
            this.roundedDialog1.Controls.Add(this.flowLayoutPanel_Buttons);
            this.roundedDialog1.Controls.Add(this.textBox_Question);
            this.roundedDialog1.Controls.Add(this.labelTitle);
            resources.ApplyResources(this.roundedDialog1, "roundedDialog1");
            this.roundedDialog1.Name = "roundedDialog1";
            this.roundedDialog1.RoundedCornerRadius = 20;
            this.roundedDialog1.TitleBackColor = System.Drawing.Color.WhiteSmoke;
            this.roundedDialog1.TitleHeight = 40;
            // 
            // buttonsBoard_Answers
            // 
            resources.ApplyResources(this.buttonsBoard_Answers, "buttonsBoard_Answers");
            this.buttonsBoard_Answers.BackColor = System.Drawing.Color.Transparent;
            this.buttonsBoard_Answers.Name = "buttonsBoard_Answers";
            // 
            // flowLayoutPanel_Buttons
            // 
            resources.ApplyResources(this.flowLayoutPanel_Buttons, "flowLayoutPanel_Buttons");
            this.flowLayoutPanel_Buttons.Controls.Add(this.exodusButton_Cancel);
            this.flowLayoutPanel_Buttons.Name = "flowLayoutPanel_Buttons";
            // 
            // exodusButton_Cancel
            // 
            resources.ApplyResources(this.exodusButton_Cancel, "exodusButton_Cancel");
            this.exodusButton_Cancel.Name = "exodusButton_Cancel";
            this.exodusButton_Cancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // textBox_Question
            // 
            resources.ApplyResources(this.textBox_Question, "textBox_Question");
            this.textBox_Question.BackColor = System.Drawing.SystemColors.Window;
            this.textBox_Question.Font = global::Exodus.UMETouch.TouchUI.Default.MessageText;
            this.textBox_Question.Name = "textBox_Question";
            // 
            // labelTitle
            // 
            resources.ApplyResources(this.labelTitle, "labelTitle");
            this.labelTitle.Font = global::Exodus.UMETouch.TouchUI.Default.Titles;
            this.labelTitle.Name = "labelTitle";
            // 
            // BuybackQuestionDialog
            // 
            this.Controls.Add(this.roundedDialog1);
            resources.ApplyResources(this, "$this");
            this.Name = "BuybackQuestionDialog";
            this.roundedDialog1.ResumeLayout(false);
            this.roundedDialog1.PerformLayout();
            this.flowLayoutPanel_Buttons.ResumeLayout(false);
            this.flowLayoutPanel_Buttons.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private Zalvetor.Exodus.UI.Controls.RoundedDialog roundedDialog1;
        private System.Windows.Forms.Label labelTitle;
        private Zalvetor.Exodus.UI.Controls.ExodusButton exodusButton_Cancel;
        private System.Windows.Forms.Label textBox_Question;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel_Buttons;
        private Zalvetor.Exodus.UI.Controls.DoubleImageButtonsBoard buttonsBoard_Answers;
    }
}
