using System.ComponentModel;
using System.Windows.Forms;
using Zalvetor.Exodus.UI.Controls;

namespace Exodus.UMETouch.Dialogs.Lightbox
{
    partial class MultiSelectDialog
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
            this.components = new System.ComponentModel.Container();
            this.roundedPanel = new RoundedPanel();
            this.checkedListBox = new Zalvetor.Exodus.UI.Controls.CheckedListBox();
            this.panelButtons = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.labelTitle = new System.Windows.Forms.Label();
            this.errorProvider = new ErrorProvider(this.components);
            this.roundedPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // roundedPanel
            // 
            this.roundedPanel.Controls.Add(this.checkedListBox);
            this.roundedPanel.Controls.Add(this.panelButtons);
            this.roundedPanel.Controls.Add(this.label1);
            this.roundedPanel.Controls.Add(this.labelTitle);
            this.roundedPanel.Location = new System.Drawing.Point(10, 9);
            this.roundedPanel.Name = "roundedPanel";
            this.roundedPanel.Padding = new System.Windows.Forms.Padding(10);
            this.roundedPanel.RoundedCornerBackColor = System.Drawing.Color.White;
            this.roundedPanel.RoundedCornerRadius = 20;
            this.roundedPanel.Size = new System.Drawing.Size(590, 365);
            this.roundedPanel.TabIndex = 0;
            // 
            // checkedListBox
            // 
            this.checkedListBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.checkedListBox.CheckOnClick = true;
            this.checkedListBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.checkedListBox.Font = new System.Drawing.Font("Arial", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.checkedListBox.ForeColor = System.Drawing.Color.DimGray;
            this.checkedListBox.FormattingEnabled = true;
            this.checkedListBox.ItemBackColor = System.Drawing.Color.FromArgb(88, 139, 178);
            this.checkedListBox.Location = new System.Drawing.Point(10, 45);
            this.checkedListBox.Margin = new System.Windows.Forms.Padding(0);
            this.checkedListBox.Name = "checkedListBox";
            this.checkedListBox.Size = new System.Drawing.Size(570, 255);
            this.checkedListBox.Sorted = true;
            this.checkedListBox.TabIndex = 23;
            // 
            // panelButtons
            // 
            this.panelButtons.BackColor = System.Drawing.Color.Transparent;
            this.panelButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelButtons.Location = new System.Drawing.Point(10, 300);
            this.panelButtons.Margin = new System.Windows.Forms.Padding(0);
            this.panelButtons.Name = "panelButtons";
            this.panelButtons.Padding = new System.Windows.Forms.Padding(0, 5, 0, 5);
            this.panelButtons.Size = new System.Drawing.Size(570, 55);
            this.panelButtons.TabIndex = 22;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Dock = System.Windows.Forms.DockStyle.Top;
            this.label1.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold);
            this.label1.ForeColor = System.Drawing.Color.Gray;
            this.label1.Location = new System.Drawing.Point(10, 29);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(331, 16);
            this.label1.TabIndex = 21;
            this.label1.Text = "Choose the email account that the report is sent to:";
            // 
            // labelTitle
            // 
            this.labelTitle.AutoSize = true;
            this.labelTitle.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelTitle.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.labelTitle.ForeColor = System.Drawing.Color.DimGray;
            this.labelTitle.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelTitle.Location = new System.Drawing.Point(10, 10);
            this.labelTitle.Margin = new System.Windows.Forms.Padding(0);
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.Size = new System.Drawing.Size(184, 19);
            this.labelTitle.TabIndex = 11;
            this.labelTitle.Text = "Email Summary Report";
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // MultiSelectDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.roundedPanel);
            this.Name = "MultiSelectDialog";
            this.Size = new System.Drawing.Size(610, 377);
            this.roundedPanel.ResumeLayout(false);
            this.roundedPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private readonly bool _allowMultiSelect;
        private readonly bool _selectionRequired;
        private System.Windows.Forms.Label labelTitle;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Panel panelButtons;
        protected Zalvetor.Exodus.UI.Controls.CheckedListBox checkedListBox;
        protected RoundedPanel roundedPanel;
        protected ErrorProvider errorProvider;
    }
}
