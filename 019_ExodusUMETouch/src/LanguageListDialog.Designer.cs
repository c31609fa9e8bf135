namespace Exodus.UMETouch
{
    partial class LanguageListDialog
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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LanguageListDialog));
            this.roundedDialog1 = new Zalvetor.Exodus.UI.Controls.RoundedDialog();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.tsButtonsBoardLanguages = new Zalvetor.Exodus.UI.Controls.TsButtonsBoard();
            this.panelRight = new System.Windows.Forms.FlowLayoutPanel();
            this.buttonFinish = new Zalvetor.Exodus.UI.Controls.ExodusButton();
            this.panelLeft = new System.Windows.Forms.FlowLayoutPanel();
            this.buttonCancel = new Zalvetor.Exodus.UI.Controls.ExodusButton();
            this.labelTitle = new System.Windows.Forms.Label();
            this.roundedDialog1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.panelRight.SuspendLayout();
            this.panelLeft.SuspendLayout();
            this.SuspendLayout();
            // 
            // roundedDialog1
            // 
            resources.ApplyResources(this.roundedDialog1, "roundedDialog1");
            this.roundedDialog1.ContentBackColor = System.Drawing.Color.White;
            this.roundedDialog1.Controls.Add(this.tableLayoutPanel1);
            this.roundedDialog1.Controls.Add(this.labelTitle);
            this.roundedDialog1.Name = "roundedDialog1";
            this.roundedDialog1.RoundedCornerRadius = 20;
            this.roundedDialog1.TitleBackColor = System.Drawing.Color.LightGray;
            this.roundedDialog1.TitleHeight = 40;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.panelRight, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.panelLeft, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.tsButtonsBoardLanguages, 0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // tsButtonsBoardLanguages
            // 
            resources.ApplyResources(this.tsButtonsBoardLanguages, "tsButtonsBoardLanguages");
            this.tableLayoutPanel1.SetColumnSpan(this.tsButtonsBoardLanguages, 3);
            this.tsButtonsBoardLanguages.ContrastTextColor = System.Drawing.Color.White;
            this.tsButtonsBoardLanguages.CurrentPage = 0;
            this.tsButtonsBoardLanguages.CustomFormatter = null;
            this.tsButtonsBoardLanguages.EnableEnterKeySelect = false;
            this.tsButtonsBoardLanguages.EnableRollover = true;
            this.tsButtonsBoardLanguages.HighlightFormatter = null;
            this.tsButtonsBoardLanguages.Name = "tsButtonsBoardLanguages";
            this.tsButtonsBoardLanguages.PressedButtonImage = global::Exodus.UMETouch.Properties.Resources.tsButtonOn;
            this.tsButtonsBoardLanguages.ReleasedButtonImage = global::Exodus.UMETouch.Properties.Resources.tsButtonOff;
            this.tsButtonsBoardLanguages.ItemSelected += new Zalvetor.Exodus.UI.Controls.TsButtonsBoard.ItemEventHandler(this.tsButtonsBoardModels_DataItemSelected);
            this.tsButtonsBoardLanguages.ItemDeselected += new Zalvetor.Exodus.UI.Controls.TsButtonsBoard.ItemEventHandler(this.tsButtonsBoardModels_DataItemDeselected);
            // 
            // panelRight
            // 
            resources.ApplyResources(this.panelRight, "panelRight");
            this.panelRight.Controls.Add(this.buttonFinish);
            this.panelRight.Name = "panelRight";
            // 
            // buttonFinish
            // 
            resources.ApplyResources(this.buttonFinish, "buttonFinish");
            this.buttonFinish.Name = "buttonFinish";
            this.buttonFinish.Click += new System.EventHandler(this.buttonFinish_Click);
            // 
            // panelLeft
            // 
            resources.ApplyResources(this.panelLeft, "panelLeft");
            this.panelLeft.Controls.Add(this.buttonCancel);
            this.panelLeft.Name = "panelLeft";
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // labelTitle
            // 
            resources.ApplyResources(this.labelTitle, "labelTitle");
            this.labelTitle.Font = TouchUI.Default.Titles;
            this.labelTitle.Name = "labelTitle";
            // 
            // LanguageListDialog
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.roundedDialog1);
            this.Name = "LanguageListDialog";
            resources.ApplyResources(this, "$this");
            this.roundedDialog1.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.panelRight.ResumeLayout(false);
            this.panelRight.PerformLayout();
            this.panelLeft.ResumeLayout(false);
            this.panelLeft.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private Zalvetor.Exodus.UI.Controls.RoundedDialog roundedDialog1;
        private Zalvetor.Exodus.UI.Controls.ExodusButton buttonFinish;
        private System.Windows.Forms.Label labelTitle;
        private Zalvetor.Exodus.UI.Controls.ExodusButton buttonCancel;
        private System.Windows.Forms.FlowLayoutPanel panelRight;
        private Zalvetor.Exodus.UI.Controls.TsButtonsBoard tsButtonsBoardLanguages;
        private System.Windows.Forms.FlowLayoutPanel panelLeft;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
    }
}
