/*
 * Wraps an InputTextBox and a caption label inside a rounded panel and a two-column table. The
 * inner box's settings are exposed as pass-through properties, so a form can configure the editor
 * as one control. Text-change and Enter notifications from the inner box are raised again as this
 * control's own events, but only after Load has subscribed to them. On Load the child bounds are
 * rescaled for low resolutions inside a suspended layout.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Zalvetor.Exodus.UI.Controls
{
    public class PropertyEditor_TextBox : UserControl
    {
        private IContainer components;
        private RoundedPanel roundedPanel1;
        private InputTextBox inputTextBox;
        private SmoothLabel labelCaption;
        private DoubleBufferedTableLayoutPanel tableLayoutPanel1;

        public event EventHandler InputTextChanged;

        public event EventHandler KeyEnterPressed;

        public InputTextBox InputTextBox
        {
            get { return inputTextBox; }
        }

        public PropertyEditor_TextBox()
        {
            InitializeComponent();
            Load += PropertyEditor_TextBox_Load;
        }

        /// <summary>
        /// The subscriptions are made here rather than in the constructor, so edits or Enter
        /// presses that happen before the control first loads are not forwarded.
        /// </summary>
        private void PropertyEditor_TextBox_Load(object sender, EventArgs e)
        {
            inputTextBox.InputTextChanged += inputTextBox_TextChanged;
            inputTextBox.KeyEnterPressed += inputTextBox_KeyEnterPressed;

            SuspendLayout();
            AdaptResolutions();
            ResumeLayout();
        }

        private void inputTextBox_KeyEnterPressed(object sender, EventArgs e)
        {
            OnKeyEnterPressed();
        }

        /// <summary>
        /// The order matters. The rounded panel is scaled to this control first, then the table to
        /// the panel, then the box and caption to the table, so each step measures against a
        /// container that has already been adapted.
        /// </summary>
        private void AdaptResolutions()
        {
            LowResSupport.AdaptAnchoredLocationsAndSizes(new Control[] { roundedPanel1 }, this);
            LowResSupport.AdaptAnchoredLocationsAndSizes(new Control[] { tableLayoutPanel1 }, roundedPanel1);
            LowResSupport.AdaptAnchoredLocationsAndSizes(new Control[] { inputTextBox, labelCaption }, tableLayoutPanel1);

            LowResSupport.AdaptRoundedCorners(new RoundedPanel[] { roundedPanel1 });
        }

        public Font TextFont
        {
            get { return inputTextBox.TextFont; }
            set { inputTextBox.TextFont = value; }
        }

        /// <summary>
        /// InputText is copied before InputTextChanged is raised, so handlers that read InputText
        /// see the new value.
        /// </summary>
        private void inputTextBox_TextChanged(InputTextBox sender, TextChangedArgs args)
        {
            InputText = args.NewText;
            OnTextChanged();
        }

        /// <summary>
        /// The event is raised with null EventArgs, so handlers must use the sender and not the
        /// arguments.
        /// </summary>
        void OnTextChanged()
        {
            if (InputTextChanged != null)
            {
                InputTextChanged(this, null);
            }
        }

        /// <summary>
        /// This uses the same null-argument convention as OnTextChanged.
        /// </summary>
        private void OnKeyEnterPressed()
        {
            if (KeyEnterPressed != null)
            {
                KeyEnterPressed(this, null);
            }
        }

        public bool PropNameSingleLine
        {
            get { return labelCaption.AutoSize; }
            set { labelCaption.AutoSize = value; }
        }
        [Localizable(true)]
        public string Caption
        {
            get { return labelCaption.Text; }
            set { labelCaption.Text = value; }
        }
        public string InputText
        {
            get { return inputTextBox.InputText; }
            set { inputTextBox.InputText = value; }
        }
        public bool IsAsteriskMode
        {
            get { return inputTextBox.IsAsteriskMode; }
            set { inputTextBox.IsAsteriskMode = value; }
        }
        public int MinLength
        {
            get { return inputTextBox.MinLength; }
            set { inputTextBox.MinLength = value; }
        }
        public string MinLengthError
        {
            get { return inputTextBox.MinLengthError; }
            set { inputTextBox.MinLengthError = value; }
        }
        public int MaxLength
        {
            get { return inputTextBox.MaxLength; }
            set { inputTextBox.MaxLength = value; }
        }
        public string MaxLenthError
        {
            get { return inputTextBox.MaxLengthError; }
            set { inputTextBox.MaxLengthError = value; }
        }

        /// <summary>
        /// Focus that lands on the container is passed on to the inner box, so tabbing to the
        /// editor puts the caret in the text field.
        /// </summary>
        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            inputTextBox.Select();
            inputTextBox.Focus();
        }

        /// <summary>
        /// This property is write-only, like the two after it, because the value is only forwarded
        /// to the inner box and never read back here.
        /// </summary>
        public string AllowedChars
        {
            set { inputTextBox.AllowedChars = value; }
        }

        public string InvalidCharErrorFormat
        {
            set { inputTextBox.InvalidCharErrorFormat = value; }
        }

        public string HelpTextFormat
        {
            set { inputTextBox.HelpTextFormat = value; }
        }

        public bool ReadOnly
        {
            get { return inputTextBox.ReadOnly; }
            set { inputTextBox.ReadOnly = value; }
        }

        /// <summary>
        /// The designer container is disposed when present, and the base UserControl disposal
        /// releases the child controls.
        /// </summary>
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PropertyEditor_TextBox));
            this.roundedPanel1 = new RoundedPanel();
            this.tableLayoutPanel1 = new DoubleBufferedTableLayoutPanel();
            this.inputTextBox = new InputTextBox();
            this.labelCaption = new SmoothLabel();
            this.roundedPanel1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // roundedPanel1
            // 
            this.roundedPanel1.Controls.Add(this.tableLayoutPanel1);
            resources.ApplyResources(this.roundedPanel1, "roundedPanel1");
            this.roundedPanel1.Name = "roundedPanel1";
            this.roundedPanel1.RoundedCornerBackColor = Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.roundedPanel1.RoundedCornerRadius = 15;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.inputTextBox, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.labelCaption, 0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // inputTextBox
            // 
            this.inputTextBox.AllowedChars = null;
            this.inputTextBox.BackColor = Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            resources.ApplyResources(this.inputTextBox, "inputTextBox");
            this.inputTextBox.Font = GlobalUI.Default.MessageText;
            this.inputTextBox.ForeColor = SystemColors.Window;
            this.inputTextBox.InputText = "some text";
            this.inputTextBox.InvalidCharErrorFormat = null;
            this.inputTextBox.IsAsteriskMode = false;
            this.inputTextBox.MaxLength = 0;
            this.inputTextBox.MaxLengthError = null;
            this.inputTextBox.MinLength = 0;
            this.inputTextBox.MinLengthError = null;
            this.inputTextBox.Name = "inputTextBox";
            this.inputTextBox.ReadOnly = false;
            this.inputTextBox.TextFont = new Font("Tahoma", 16F);
            // 
            // labelCaption
            // 
            resources.ApplyResources(this.labelCaption, "labelCaption");
            this.labelCaption.Font = GlobalUI.Default.MessageText;
            this.labelCaption.Name = "labelCaption";
            this.labelCaption.UseCompatibleTextRendering = true;
            // 
            // PropertyEditor_TextBox
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.None;
            this.Controls.Add(this.roundedPanel1);
            this.Name = "PropertyEditor_TextBox";
            this.roundedPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
