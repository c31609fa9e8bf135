using Zalvetor.Exodus.UI.Controls;

namespace Exodus.UMETouch.Dialogs.UserInteraction
{
    partial class CheckBoxDialogRichUI
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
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
            this.components = new System.ComponentModel.Container();
            this.roundedDialog = new RoundedDialog();
            this.roundedPanelCenter = new SmoothRoundedPanel();
            this.buttonBoard = new DoubleImageButtonsBoard();
            this.labelIcon = new SmoothLabel();
            this.panelButtons = new DoubleBufferedFlowLayoutPanel(this.components);
            this.buttonAbort = new ExodusButton();
            this.buttonOk = new ExodusButton();
            this.buttonDone = new ExodusButton();
            this.labelTitle = new SmoothLabel();
            this.roundedDialog.SuspendLayout();
            this.roundedPanelCenter.SuspendLayout();
            this.panelButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // roundedDialog
            // 
            this.roundedDialog.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.roundedDialog.ContentBackColor = System.Drawing.Color.White;
            this.roundedDialog.Controls.Add(this.roundedPanelCenter);
            this.roundedDialog.Controls.Add(this.labelIcon);
            this.roundedDialog.Controls.Add(this.panelButtons);
            this.roundedDialog.Controls.Add(this.labelTitle);
            this.roundedDialog.Location = new System.Drawing.Point(2, 16);
            this.roundedDialog.Name = "roundedDialog";
            this.roundedDialog.RoundedCornerRadius = 20;
            this.roundedDialog.Size = new System.Drawing.Size(934, 486);
            this.roundedDialog.TabIndex = 1;
            this.roundedDialog.TitleBackColor = System.Drawing.Color.WhiteSmoke;
            this.roundedDialog.TitleHeight = 40;
            // 
            // roundedPanelCenter
            // 
            this.roundedPanelCenter.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.roundedPanelCenter.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.roundedPanelCenter.Controls.Add(this.buttonBoard);
            this.roundedPanelCenter.Location = new System.Drawing.Point(19, 51);
            this.roundedPanelCenter.Name = "roundedPanelCenter";
            this.roundedPanelCenter.Padding = new System.Windows.Forms.Padding(0, 3, 5, 3);
            this.roundedPanelCenter.RoundedCornerBackColor = System.Drawing.Color.Transparent;
            this.roundedPanelCenter.RoundedCornerRadius = 20;
            this.roundedPanelCenter.Size = new System.Drawing.Size(895, 338);
            this.roundedPanelCenter.TabIndex = 9;
            // 
            // buttonBoard
            // 
            this.buttonBoard.AutoSize = true;
            this.buttonBoard.BackColor = System.Drawing.Color.Transparent;
            this.buttonBoard.Dock = System.Windows.Forms.DockStyle.Fill;
            this.buttonBoard.Font = new System.Drawing.Font("Tahoma", 12F);
            this.buttonBoard.ForeColor = System.Drawing.SystemColors.ControlText;
            this.buttonBoard.Location = new System.Drawing.Point(0, 3);
            this.buttonBoard.Margin = new System.Windows.Forms.Padding(4);
            this.buttonBoard.Name = "buttonBoard";
            this.buttonBoard.Size = new System.Drawing.Size(888, 330);
            this.buttonBoard.TabIndex = 0;
            this.buttonBoard.ButtonClick += new DoubleImageButtonsBoard.ButtonClickHandler(this.buttonBoard_ItemSelected);
            // 
            // labelIcon
            // 
            this.labelIcon.Image = global::Exodus.UMETouch.Properties.Resources.icon_info;
            this.labelIcon.Location = new System.Drawing.Point(16, 15);
            this.labelIcon.Name = "labelIcon";
            this.labelIcon.Size = new System.Drawing.Size(16, 16);
            this.labelIcon.TabIndex = 8;
            // 
            // panelButtons
            // 
            this.panelButtons.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelButtons.BackColor = System.Drawing.Color.Transparent;
            this.panelButtons.Controls.Add(this.buttonAbort);
            this.panelButtons.Controls.Add(this.buttonOk);
            this.panelButtons.Controls.Add(this.buttonDone);
            this.panelButtons.Location = new System.Drawing.Point(19, 405);
            this.panelButtons.Name = "panelButtons";
            this.panelButtons.Size = new System.Drawing.Size(895, 57);
            this.panelButtons.TabIndex = 7;
            this.panelButtons.WrapContents = false;
            // 
            // buttonAbort
            // 
            this.buttonAbort.AutoSize = true;
            this.buttonAbort.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.buttonAbort.Location = new System.Drawing.Point(3, 0);
            this.buttonAbort.Name = "buttonAbort";
            this.buttonAbort.Size = new System.Drawing.Size(88, 53);
            this.buttonAbort.TabIndex = 1;
            this.buttonAbort.Text = "Abort";
            this.buttonAbort.Click += new System.EventHandler(this.buttonAbort_Click);
            // 
            // buttonOk
            // 
            this.buttonOk.AutoSize = true;
            this.buttonOk.ButtonStyle = ExodusButtonStyle.Primary;
            this.buttonOk.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.buttonOk.Location = new System.Drawing.Point(97, 0);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(63, 53);
            this.buttonOk.TabIndex = 0;
            this.buttonOk.Text = "OK";
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // buttonDone
            // 
            this.buttonDone.AutoSize = true;
            this.buttonDone.ButtonStyle = ExodusButtonStyle.Primary;
            this.buttonDone.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.buttonDone.Location = new System.Drawing.Point(166, 0);
            this.buttonDone.Name = "buttonDone";
            this.buttonDone.Size = new System.Drawing.Size(84, 53);
            this.buttonDone.TabIndex = 2;
            this.buttonDone.Text = "Done";
            this.buttonDone.Click += new System.EventHandler(this.buttonDone_Click);
            // 
            // labelTitle
            // 
            this.labelTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelTitle.Font = TouchUI.Default.Titles;
            this.labelTitle.Location = new System.Drawing.Point(39, 0);
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.Size = new System.Drawing.Size(680, 39);
            this.labelTitle.TabIndex = 0;
            this.labelTitle.Text = "abcdefghijklmnopqrstvwxyz";
            this.labelTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.labelTitle.UseMnemonic = false;
            // 
            // CheckBoxDialogRichUI
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.roundedDialog);
            this.Name = "CheckBoxDialogRichUI";
            this.Size = new System.Drawing.Size(938, 513);
            this.roundedDialog.ResumeLayout(false);
            this.roundedPanelCenter.ResumeLayout(false);
            this.roundedPanelCenter.PerformLayout();
            this.panelButtons.ResumeLayout(false);
            this.panelButtons.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private RoundedDialog roundedDialog;
        private SmoothRoundedPanel roundedPanelCenter;
        private SmoothLabel labelIcon;
        private DoubleBufferedFlowLayoutPanel panelButtons;
        private SmoothLabel labelTitle;
        private ExodusButton buttonOk;
        private ExodusButton buttonAbort;
        private DoubleImageButtonsBoard buttonBoard;
        private ExodusButton buttonDone;
    }
}
