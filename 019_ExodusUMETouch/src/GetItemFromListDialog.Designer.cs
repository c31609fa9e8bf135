using System.ComponentModel;
using System.Windows.Forms;
using System;
using Zalvetor.Exodus.UI.Controls;

namespace Exodus.UMETouch
{
    partial class GetItemFromListDialog
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GetItemFromListDialog));
            this.roundedDialog1 = new RoundedDialog();
            this.tableBottom = new System.Windows.Forms.TableLayoutPanel();
            this.infoLabel = new System.Windows.Forms.Label();
            this.buttonPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.buttonCancel = new Zalvetor.Exodus.UI.Controls.ExodusButton();
            this.labelTitle = new System.Windows.Forms.Label();
            this.tsButtonsBoard = new Zalvetor.Exodus.UI.Controls.TsButtonsBoard();
            this.roundedDialog1.SuspendLayout();
            this.tableBottom.SuspendLayout();
            this.buttonPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // roundedDialog1
            // 
            this.roundedDialog1.ContentBackColor = System.Drawing.Color.White;
            this.roundedDialog1.Controls.Add(this.tableBottom);
            this.roundedDialog1.Controls.Add(this.labelTitle);
            this.roundedDialog1.Controls.Add(this.tsButtonsBoard);
            resources.ApplyResources(this.roundedDialog1, "roundedDialog1");
            this.roundedDialog1.Name = "roundedDialog1";
            this.roundedDialog1.RoundedCornerRadius = 20;
            this.roundedDialog1.TitleBackColor = System.Drawing.Color.WhiteSmoke;
            this.roundedDialog1.TitleHeight = 40;
            // 
            // tableBottom
            // 
            resources.ApplyResources(this.tableBottom, "tableBottom");
            this.tableBottom.Controls.Add(this.infoLabel, 0, 0);
            this.tableBottom.Controls.Add(this.buttonPanel, 1, 0);
            this.tableBottom.Name = "tableBottom";
            // 
            // infoLabel
            // 
            this.infoLabel.AutoEllipsis = true;
            resources.ApplyResources(this.infoLabel, "infoLabel");
            this.infoLabel.BackColor = System.Drawing.Color.Transparent;
            this.infoLabel.ForeColor = System.Drawing.Color.DarkRed;
            this.infoLabel.MaximumSize = new System.Drawing.Size(0, 59);
            this.infoLabel.Name = "infoLabel";
            // 
            // buttonPanel
            // 
            resources.ApplyResources(this.buttonPanel, "buttonPanel");
            this.buttonPanel.Controls.Add(this.buttonCancel);
            this.buttonPanel.Name = "buttonPanel";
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
            this.labelTitle.Font = Exodus.UMETouch.TouchUI.Default.Titles;
            this.labelTitle.Name = "labelTitle";
            // 
            // tsButtonsBoard
            // 
            this.tsButtonsBoard.ButtonTextColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(64)))), ((int)(((byte)(128)))));
            this.tsButtonsBoard.ContrastTextColor = System.Drawing.Color.White;
            this.tsButtonsBoard.CurrentPage = 0;
            this.tsButtonsBoard.CustomFormatter = null;
            this.tsButtonsBoard.EnableEnterKeySelect = false;
            this.tsButtonsBoard.EnableRollover = true;
            resources.ApplyResources(this.tsButtonsBoard, "tsButtonsBoard");
            this.tsButtonsBoard.ForeColor = System.Drawing.SystemColors.ControlText;
            this.tsButtonsBoard.HighlightFormatter = null;
            this.tsButtonsBoard.Name = "tsButtonsBoard";
            this.tsButtonsBoard.TextPadding = new System.Windows.Forms.Padding(15, 19, 15, 20);
            this.tsButtonsBoard.ItemSelected += new Zalvetor.Exodus.UI.Controls.TsButtonsBoard.ItemEventHandler(this.tsButtonsBoard_ItemSelected);
            // 
            // GetItemFromListDialog
            // 
            this.Controls.Add(this.roundedDialog1);
            this.Name = "GetItemFromListDialog";
            resources.ApplyResources(this, "$this");
            this.roundedDialog1.ResumeLayout(false);
            this.roundedDialog1.PerformLayout();
            this.tableBottom.ResumeLayout(false);
            this.tableBottom.PerformLayout();
            this.buttonPanel.ResumeLayout(false);
            this.buttonPanel.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion


        private RoundedDialog roundedDialog1;
        private Label labelTitle;
        protected TsButtonsBoard tsButtonsBoard;
        private FlowLayoutPanel buttonPanel;
        private ExodusButton buttonCancel;
        private Label infoLabel;
        private TableLayoutPanel tableBottom;
    }
}
