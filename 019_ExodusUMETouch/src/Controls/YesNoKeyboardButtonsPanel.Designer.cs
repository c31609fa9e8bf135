using System.Drawing;
using System.Windows.Forms;
using Zalvetor.Exodus.UI.Controls;

namespace Exodus.UMETouch.Controls
{
    partial class YesNoKeyboardButtonsPanel
    {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(YesNoKeyboardButtonsPanel));
            this.tableButtonsContainer = new TableLayoutPanel();
            this.btnNo = new ExodusButton();
            this.btnKeyboard = new ExodusButton();
            this.btnYes = new ExodusButton();
            this.tableButtonsContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableButtonsContainer
            // 
            resources.ApplyResources(this.tableButtonsContainer, "tableButtonsContainer");
            this.tableButtonsContainer.Controls.Add(this.btnNo, 0, 0);
            this.tableButtonsContainer.Controls.Add(this.btnKeyboard, 2, 0);
            this.tableButtonsContainer.Controls.Add(this.btnYes, 4, 0);
            this.tableButtonsContainer.Name = "tableButtonsContainer";
            // 
            // btnNo
            // 
            resources.ApplyResources(this.btnNo, "btnNo");
            this.btnNo.MinimumSize = new Size(80, 0);
            this.btnNo.Name = "btnNo";
            // 
            // btnKeyboard
            // 
            resources.ApplyResources(this.btnKeyboard, "btnKeyboard");
            this.btnKeyboard.Name = "btnKeyboard";
            // 
            // btnYes
            // 
            resources.ApplyResources(this.btnYes, "btnYes");
            this.btnYes.MinimumSize = new Size(80, 0);
            this.btnYes.Name = "btnYes";
            // 
            // YesNoKeyboardButtonsPanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.None;
            this.Controls.Add(this.tableButtonsContainer);
            this.Name = "YesNoKbrdBtnsPnl";
            this.tableButtonsContainer.ResumeLayout(false);
            this.tableButtonsContainer.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private ExodusButton btnNo;
        private ExodusButton btnKeyboard;
        private ExodusButton btnYes;
        private TableLayoutPanel tableButtonsContainer;
    }
}
