/*
 * Shows a confirmation box whose caption and message go straight into a label and a read-only rich
 * text box. Button texts, hide flags and the check box option are only stored until Load applies
 * them. Base OnLoad raises Load, so the button setup runs before the font-shrinking loop measures
 * the visible buttons. Each button handler sets DialogResult and closes, and only No copies the
 * check box state out.
 */
using System.Windows.Forms;
using Zalvetor.Exodus.UI.Controls;

namespace Exodus.UMETouch
{
    using System;
    using System.Drawing;

    public class YesNoDialog : LightboxDialog
    {
        private System.ComponentModel.IContainer components;
        private RoundedDialog roundedDialog;
        private System.Windows.Forms.Label labelCaption;
        private ExodusButton mYesButton;
        private ExodusButton mNoButton;
        private System.Windows.Forms.CheckBox checkBoxDontBugMe;
        private Panel panelButtons;
        private ExodusButton mCancelButton;
        private TableLayoutPanel tableLayoutPanel1;
        private RichTextBox richTextBox1;

        /// <summary>
        /// Set only through the one-argument constructor and read once at Load, so it decides
        /// whether the check box is visible for the dialog's whole life.
        /// </summary>
        private bool ShowDontBugMeOption { get; set; }
        /// <summary>
        /// Stays false unless the user closes with No, because Yes and Cancel never assign it.
        /// </summary>
        public bool DontBugMeChecked { get; private set; }
        public ContentAlignment MessageTextAlignment { get; set; }

        /// <summary>
        /// Chains to the parameterless constructor first, so the controls exist and the Load
        /// handler is attached before the flag is stored.
        /// </summary>
        public YesNoDialog(bool showDontBugMeOption)
            : this()
        {
            this.ShowDontBugMeOption = showDontBugMeOption;
        }

        public YesNoDialog()
        {
            InitializeComponent();
            this.Load += this.YesNoDialog_Load;
        }

        private void YesNoDialog_Load(object sender, System.EventArgs e)
        {
            this.checkBoxDontBugMe.Visible = ShowDontBugMeOption;
            if (this.HideYesButton)
            {
                this.mYesButton.Visible = false;
            }
            else if (!string.IsNullOrEmpty(this.ButtonYesText))
            {
                this.mYesButton.Text = this.ButtonYesText;
            }
            if (this.HideNoButton)
            {
                this.mNoButton.Visible = false;
            }
            else if (!string.IsNullOrEmpty(this.ButtonNoText))
            {
                this.mNoButton.Text = this.ButtonNoText;
            }

            // Cancel appears only when it has text and is not hidden, so an empty text hides it
            // even when HideCancelButton is false. No is then docked to the left side of its
            // container.
            if (string.IsNullOrEmpty(this.ButtonCancelText) || this.HideCancelButton)
            {
                this.mCancelButton.Visible = false;
                this.mNoButton.Dock = DockStyle.Left;
            }
            else
            {
                this.mCancelButton.Text = this.ButtonCancelText;
            }
        }


        public string Caption
        {
            get { return this.labelCaption.Text; }
            set
            {
                this.labelCaption.Text = value;
            }
        }

        public string Message
        {
            get { return this.richTextBox1.Text; }
            set
            {
                this.richTextBox1.Text = value;
            }
        }

        /// <summary>
        /// Shares the box with Message, so whichever is set last wins, and reading Message after
        /// setting RTF gives only the plain text.
        /// </summary>
        public string MessageRTF
        {
            get { return this.richTextBox1.Rtf; }
            set
            {
                this.richTextBox1.Rtf = value;
            }
        }

        /// <summary>
        /// These six settings are read only in the Load handler, so changes made after the dialog
        /// has loaded never reach the buttons.
        /// </summary>
        public string ButtonYesText { get; set; }
        public string ButtonNoText { get; set; }
        public string ButtonCancelText { get; set; }

        public bool HideYesButton { get; set; }
        public bool HideNoButton { get; set; }
        public bool HideCancelButton { get; set; }

        protected override void OnLoad(EventArgs e)
        {
            // Calling the base first raises Load, so hidden buttons are already invisible when
            // their widths are summed below.
            base.OnLoad(e);

            // negative logic - decrease button font size if resizing is needed
            using (CreateGraphics())
                for (int count = 4; count-- != 0; )
                    if (PanelResizeNeeded())
                    {
                        // The loop runs at most four times and takes one point off every button
                        // font on each pass where the buttons still overflow. For example, a
                        // 12-point font can end at 8 points.
                        this.mYesButton.Font = new Font(this.mYesButton.Font.FontFamily,
                                                        this.mYesButton.Font.SizeInPoints - 1);
                        this.mNoButton.Font = new Font(this.mNoButton.Font.FontFamily,
                                                       this.mNoButton.Font.SizeInPoints - 1);
                        this.mCancelButton.Font = new Font(this.mCancelButton.Font.FontFamily,
                                                           this.mCancelButton.Font.SizeInPoints - 1);
                    }
        }

        /// <summary>
        /// Adds width plus left and right margin for each visible button and returns true when the
        /// total exceeds the panel width. For example, two 120-pixel buttons with 5-pixel margins
        /// need 260 pixels, so a 250-pixel panel returns true.
        /// </summary>
        private bool PanelResizeNeeded()
        {
            // calculate the full size of all buttons
            var size = 0;
            size += this.mYesButton.Visible
                        ? (this.mYesButton.Width + this.mYesButton.Margin.Left + this.mYesButton.Margin.Right)
                        : 0;
            size += this.mNoButton.Visible
                        ? (this.mNoButton.Width + this.mNoButton.Margin.Left + this.mNoButton.Margin.Right)
                        : 0;
            size += this.mCancelButton.Visible
                        ? (this.mCancelButton.Width + this.mCancelButton.Margin.Left + this.mCancelButton.Margin.Right)
                        : 0;
            return this.panelButtons.Width < size;
        }

        /// <summary>
        /// Setting DialogResult before Close lets the caller read Yes from DialogResult once the
        /// form has closed.
        /// </summary>
        protected void OnYesButtonPress(object sender, System.EventArgs e)
        {
            this.DialogResult = DialogResult.Yes;
            this.Close();
        }

        protected void OnNoButtonPress(object sender, System.EventArgs e)
        {
            this.DialogResult = DialogResult.No;
            // Captured before Close, so the choice is still readable after the form has closed.
            DontBugMeChecked = checkBoxDontBugMe.Checked;
            this.Close();
        }

        protected void OnCancelButtonPress(object sender, System.EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        #region Windows Form Designer generated code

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
        #endregion
        /// <summary>
        /// Applies resource layout to each control while layout is suspended, then resumes the
        /// inner containers before the form so positions settle once. The check box and caption
        /// fonts are assigned after ApplyResources, so TouchUI.Default overrides any resource font.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(YesNoDialog));
            this.roundedDialog = new Zalvetor.Exodus.UI.Controls.RoundedDialog();
            this.richTextBox1 = new System.Windows.Forms.RichTextBox();
            this.panelButtons = new System.Windows.Forms.Panel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.mNoButton = new Zalvetor.Exodus.UI.Controls.ExodusButton();
            this.mYesButton = new Zalvetor.Exodus.UI.Controls.ExodusButton();
            this.mCancelButton = new Zalvetor.Exodus.UI.Controls.ExodusButton();
            this.checkBoxDontBugMe = new System.Windows.Forms.CheckBox();
            this.labelCaption = new System.Windows.Forms.Label();
            this.roundedDialog.SuspendLayout();
            this.panelButtons.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // roundedDialog
            // 
            this.roundedDialog.ContentBackColor = System.Drawing.Color.White;
            this.roundedDialog.Controls.Add(this.richTextBox1);
            this.roundedDialog.Controls.Add(this.panelButtons);
            this.roundedDialog.Controls.Add(this.checkBoxDontBugMe);
            this.roundedDialog.Controls.Add(this.labelCaption);
            resources.ApplyResources(this.roundedDialog, "roundedDialog");
            this.roundedDialog.Name = "roundedDialog";
            this.roundedDialog.RoundedCornerRadius = 20;
            this.roundedDialog.TitleBackColor = System.Drawing.Color.WhiteSmoke;
            this.roundedDialog.TitleHeight = 40;
            // 
            // richTextBox1
            // 
            resources.ApplyResources(this.richTextBox1, "richTextBox1");
            this.richTextBox1.BackColor = System.Drawing.SystemColors.Window;
            this.richTextBox1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.richTextBox1.Cursor = System.Windows.Forms.Cursors.Default;
            this.richTextBox1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.richTextBox1.Name = "richTextBox1";
            this.richTextBox1.ReadOnly = true;
            // 
            // panelButtons
            // 
            resources.ApplyResources(this.panelButtons, "panelButtons");
            this.panelButtons.Controls.Add(this.tableLayoutPanel1);
            this.panelButtons.Controls.Add(this.mCancelButton);
            this.panelButtons.Name = "panelButtons";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.mNoButton, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.mYesButton, 2, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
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
            this.mYesButton.UseCompatibleTextRendering = true;
            this.mYesButton.Click += new System.EventHandler(this.OnYesButtonPress);
            // 
            // mCancelButton
            // 
            resources.ApplyResources(this.mCancelButton, "mCancelButton");
            this.mCancelButton.Name = "mCancelButton";
            this.mCancelButton.Click += new System.EventHandler(this.OnCancelButtonPress);
            // 
            // checkBoxDontBugMe
            // 
            resources.ApplyResources(this.checkBoxDontBugMe, "checkBoxDontBugMe");
            this.checkBoxDontBugMe.Font = TouchUI.Default.MessageText;
            this.checkBoxDontBugMe.Name = "checkBoxDontBugMe";
            this.checkBoxDontBugMe.UseVisualStyleBackColor = true;
            // 
            // labelCaption
            // 
            resources.ApplyResources(this.labelCaption, "labelCaption");
            this.labelCaption.Font = TouchUI.Default.Titles;
            this.labelCaption.Name = "labelCaption";
            this.labelCaption.UseMnemonic = false;
            // 
            // YesNoDialog
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.roundedDialog);
            this.Name = "YesNoDialog";
            resources.ApplyResources(this, "$this");
            this.roundedDialog.ResumeLayout(false);
            this.roundedDialog.PerformLayout();
            this.panelButtons.ResumeLayout(false);
            this.panelButtons.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
