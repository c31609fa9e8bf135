using System;
using System.ComponentModel;
using System.Windows.Forms;
using Zalvetor.Exodus.UI.Controls;
using Exodus.Core;
using Exodus.Core.Configuration;
using Exodus.Core.Helpers;
using Exodus.Types;
using System.Drawing;
using Exodus.UMETouch.Properties;

namespace Exodus.UMETouch
{
    public sealed partial class CustomListDialog
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        private RadioButton radioButtonSource;
        private RadioButton radioButtonTarget;
        private RoundedDialog roundedDialog1;
        private ExodusButton buttonFinish;
        private Label labelTitle;
        private Panel panelSourceOrTarget;
        private ExodusButton buttonCancel;
        private FlowLayoutPanel panelRight;
        private TsButtonsBoard tsButtonsBoardFamilies;
        private TsButtonsBoard tsButtonsBoardModels;
        private FlowLayoutPanel panelLeft;
        private ExodusButton buttonBack;

        #region Private Methods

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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(CustomListDialog));
            this.radioButtonSource = new System.Windows.Forms.RadioButton();
            this.radioButtonTarget = new System.Windows.Forms.RadioButton();
            this.roundedDialog1 = new Zalvetor.Exodus.UI.Controls.RoundedDialog();
            this.tsButtonsBoardFamilies = new Zalvetor.Exodus.UI.Controls.TsButtonsBoard();
            this.panelLeft = new System.Windows.Forms.FlowLayoutPanel();
            this.buttonBack = new Zalvetor.Exodus.UI.Controls.ExodusButton();
            this.panelRight = new System.Windows.Forms.FlowLayoutPanel();
            this.buttonCancel = new Zalvetor.Exodus.UI.Controls.ExodusButton();
            this.buttonFinish = new Zalvetor.Exodus.UI.Controls.ExodusButton();
            this.panelSourceOrTarget = new System.Windows.Forms.Panel();
            this.labelTitle = new System.Windows.Forms.Label();
            this.tsButtonsBoardModels = new Zalvetor.Exodus.UI.Controls.TsButtonsBoard();
            this.roundedDialog1.SuspendLayout();
            this.panelLeft.SuspendLayout();
            this.panelRight.SuspendLayout();
            this.panelSourceOrTarget.SuspendLayout();
            this.SuspendLayout();
            // 
            // radioButtonSource
            // 
            resources.ApplyResources(this.radioButtonSource, "radioButtonSource");
            this.radioButtonSource.BackColor = System.Drawing.Color.Transparent;
            this.radioButtonSource.Font = Exodus.UMETouch.TouchUI.Default.ControlButtons;
            this.radioButtonSource.Name = "radioButtonSource";
            this.radioButtonSource.TabStop = true;
            this.radioButtonSource.UseVisualStyleBackColor = false;
            this.radioButtonSource.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
            // 
            // radioButtonTarget
            // 
            resources.ApplyResources(this.radioButtonTarget, "radioButtonTarget");
            this.radioButtonTarget.BackColor = System.Drawing.Color.Transparent;
            this.radioButtonTarget.Font = Exodus.UMETouch.TouchUI.Default.ControlButtons;
            this.radioButtonTarget.Name = "radioButtonTarget";
            this.radioButtonTarget.TabStop = true;
            this.radioButtonTarget.UseVisualStyleBackColor = false;
            this.radioButtonTarget.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
            // 
            // roundedDialog1
            // 
            resources.ApplyResources(this.roundedDialog1, "roundedDialog1");
            this.roundedDialog1.ContentBackColor = System.Drawing.Color.White;
            this.roundedDialog1.Controls.Add(this.tsButtonsBoardFamilies);
            this.roundedDialog1.Controls.Add(this.panelLeft);
            this.roundedDialog1.Controls.Add(this.panelRight);
            this.roundedDialog1.Controls.Add(this.panelSourceOrTarget);
            this.roundedDialog1.Controls.Add(this.labelTitle);
            this.roundedDialog1.Controls.Add(this.tsButtonsBoardModels);
            this.roundedDialog1.Name = "roundedDialog1";
            this.roundedDialog1.RoundedCornerRadius = 20;
            this.roundedDialog1.TitleBackColor = System.Drawing.Color.LightGray;
            this.roundedDialog1.TitleHeight = 40;
            // 
            // tsButtonsBoardFamilies
            // 
            resources.ApplyResources(this.tsButtonsBoardFamilies, "tsButtonsBoardFamilies");
            this.tsButtonsBoardFamilies.ContrastTextColor = System.Drawing.Color.White;
            this.tsButtonsBoardFamilies.CurrentPage = 0;
            this.tsButtonsBoardFamilies.CustomFormatter = null;
            this.tsButtonsBoardFamilies.EnableEnterKeySelect = false;
            this.tsButtonsBoardFamilies.EnableRollover = true;
            this.tsButtonsBoardFamilies.HighlightFormatter = null;
            this.tsButtonsBoardFamilies.Name = "tsButtonsBoardFamilies";
            this.tsButtonsBoardFamilies.ItemSelected += new Zalvetor.Exodus.UI.Controls.TsButtonsBoard.ItemEventHandler(this.tsButtonsBoardFamilies_DataItemSelected);
            // 
            // panelLeft
            // 
            resources.ApplyResources(this.panelLeft, "panelLeft");
            this.panelLeft.Controls.Add(this.buttonBack);
            this.panelLeft.Name = "panelLeft";
            // 
            // buttonBack
            // 
            resources.ApplyResources(this.buttonBack, "buttonBack");
            this.buttonBack.Name = "buttonBack";
            this.buttonBack.Click += new System.EventHandler(this.buttonBack_Click);
            // 
            // panelRight
            // 
            resources.ApplyResources(this.panelRight, "panelRight");
            this.panelRight.Controls.Add(this.buttonCancel);
            this.panelRight.Controls.Add(this.buttonFinish);
            this.panelRight.Name = "panelRight";
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonFinish
            // 
            resources.ApplyResources(this.buttonFinish, "buttonFinish");
            this.buttonFinish.Name = "buttonFinish";
            this.buttonFinish.Click += new System.EventHandler(this.buttonFinish_Click);
            // 
            // panelSourceOrTarget
            // 
            resources.ApplyResources(this.panelSourceOrTarget, "panelSourceOrTarget");
            this.panelSourceOrTarget.Controls.Add(this.radioButtonSource);
            this.panelSourceOrTarget.Controls.Add(this.radioButtonTarget);
            this.panelSourceOrTarget.Name = "panelSourceOrTarget";
            // 
            // labelTitle
            // 
            resources.ApplyResources(this.labelTitle, "labelTitle");
            this.labelTitle.Font = Exodus.UMETouch.TouchUI.Default.Titles;
            this.labelTitle.Name = "labelTitle";
            // 
            // tsButtonsBoardModels
            // 
            resources.ApplyResources(this.tsButtonsBoardModels, "tsButtonsBoardModels");
            this.tsButtonsBoardModels.ContrastTextColor = System.Drawing.Color.White;
            this.tsButtonsBoardModels.CurrentPage = 0;
            this.tsButtonsBoardModels.CustomFormatter = null;
            this.tsButtonsBoardModels.EnableEnterKeySelect = false;
            this.tsButtonsBoardModels.EnableRollover = true;
            this.tsButtonsBoardModels.HighlightFormatter = null;
            this.tsButtonsBoardModels.MultipleSelectable = true;
            this.tsButtonsBoardModels.Name = "tsButtonsBoardModels";
            this.tsButtonsBoardModels.PressedButtonImage = global::Exodus.UMETouch.Properties.Resources.tsButtonOn;
            this.tsButtonsBoardModels.ReleasedButtonImage = global::Exodus.UMETouch.Properties.Resources.tsButtonOff;
            this.tsButtonsBoardModels.ItemSelected += new Zalvetor.Exodus.UI.Controls.TsButtonsBoard.ItemEventHandler(this.tsButtonsBoardModels_DataItemSelected);
            this.tsButtonsBoardModels.ItemDeselected += new Zalvetor.Exodus.UI.Controls.TsButtonsBoard.ItemEventHandler(this.tsButtonsBoardModels_DataItemDeselected);
            // 
            // CustomListDialog
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.roundedDialog1);
            this.Name = "CustomListDialog";
            resources.ApplyResources(this, "$this");
            this.roundedDialog1.ResumeLayout(false);
            this.roundedDialog1.PerformLayout();
            this.panelLeft.ResumeLayout(false);
            this.panelLeft.PerformLayout();
            this.panelRight.ResumeLayout(false);
            this.panelRight.PerformLayout();
            this.panelSourceOrTarget.ResumeLayout(false);
            this.panelSourceOrTarget.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        #endregion
    }
}
