/*
 * Collects one line of text from the operator, typed key by key into the control, and reports the
 * outcome through the Closed event. The constructor builds the allowed character set and the
 * length limits before any input arrives. OnKeyPress appends each accepted character to _userInput
 * and echoes it, or an asterisk in password mode, to labelInput, and OnKeyDown handles Backspace.
 * OK checks the minimum length before raising Closed with KEY_RETURN and hiding the dialog. Cancel
 * raises Closed with an empty string and KEY_ESCAPE.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Exodus.Types;
using Zalvetor.Exodus.UI.Controls;
using Exodus.Connector;

namespace Exodus.UMETouch
{
    public class GetUserTextDialog : UserControl
    {
        /// <summary>
        /// Zero means no maximum; the constructor only stores positive values, so zero or a
        /// negative argument leaves the input unlimited.
        /// </summary>
        int minLength;
        int maxLength;
        string minLengthError;
        /// <summary>
        /// An empty or null set means every non-control character is accepted.
        /// </summary>
        string _allowedChars;
        bool _isAsteriskMode;
        /// <summary>
        /// Holds the real characters, while labelInput.Text may show asterisks instead; both are
        /// always edited together, so their lengths match.
        /// </summary>
        string _userInput;
        bool _centerWithinParent;

        private IContainer components;
        private LabelWithRoundedBorders labelInput;
        private FlowLayoutPanel buttonPanel;
        private TableLayoutPanel tableLayoutPanel1;
        private Label labelTitle;
        private Label labelPrompt;
        private FlowLayoutPanel flowLayoutPanel1;
        private ExodusButton buttonOk;
        private ExodusButton buttonKeyboard;
        private ExodusButton buttonCancel;

        public bool CenterWithinParent
        {
            private get { return _centerWithinParent; }
            set { _centerWithinParent = value; }
        }

        public delegate void CloseHandler(Control dialog, string input, VirtualKeyFlags key);
        /// <summary>
        /// Raised only by the OK and Cancel buttons, with the entered text and the key that closed
        /// the dialog.
        /// </summary>
        public event CloseHandler Closed;

        public GetUserTextDialog(string title, string prompt, string allowedChars, int charsetMask, int minLength,
            int maxLength, string minLengthError, string maxLengthError, string defText, VirtualKeyFlags vkFlags = VirtualKeyFlags.None)
        {
            InitializeComponent();

            // When the caller passes KEY_ESCAPE, the Cancel button is hidden, so the only way out
            // is OK with valid input.
            if (vkFlags == VirtualKeyFlags.KEY_ESCAPE)
            {
                buttonCancel.Visible = false;
            }

            // Also switches on password masking when the mask has the IsPassword bit.
            SetAllowedChars(allowedChars, charsetMask);

            AdaptResolutions();

            this.labelTitle.Text = title;
            // The default text is masked in password mode, and it counts toward both length
            // limits.
            this.labelInput.Text = _isAsteriskMode ? new string('*', (defText ?? string.Empty).Length) : defText;
            _userInput = defText;

            this.labelPrompt.Text = prompt;

            if (maxLength > 0)
            {
                this.maxLength = maxLength;
            }
            if (string.IsNullOrEmpty(minLengthError))
            {
                minLengthError = DataSource.GetString(StringId.THIS_FIELD_CANNOT_BE_EMPTY);
            }
            this.minLength = minLength;
            this.minLengthError = minLengthError;
        }

        private void SetAllowedChars(string allowedChars, int charsetMask)
        {
            // The field starts as null, and concatenation treats null as empty; for example, "-"
            // with the Digits bit gives "-0123456789".
            this._allowedChars += allowedChars;
            EGetUserTextCharSetMask mask = (EGetUserTextCharSetMask)charsetMask;
            // Every enum value is tested against the mask; Empty never matches, because anything
            // ANDed with it is Empty.
            foreach (EGetUserTextCharSetMask maskVal in Enum.GetValues(typeof(EGetUserTextCharSetMask)))
            {
                if ((mask & maskVal) != EGetUserTextCharSetMask.Empty)
                {
                    this._allowedChars += GetMaskCharacters(maskVal);
                }
            }
        }

        private string GetMaskCharacters(EGetUserTextCharSetMask mask)
        {
            switch (mask)
            {
                case EGetUserTextCharSetMask.Digits:
                    return "0123456789";
                case EGetUserTextCharSetMask.Lowercase:
                    return "abcdefghijklmnopqrstuvwxyz";
                case EGetUserTextCharSetMask.Uppercase:
                    return "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
                // Symbols admits only the space character.
                case EGetUserTextCharSetMask.Symbols:
                    return " ";
                // Adds no characters, but sets masking as a side effect.
                case EGetUserTextCharSetMask.IsPassword:
                    _isAsteriskMode = true;
                    return string.Empty;
                default:
                    return string.Empty;
            }
        }

        #region Resolution Support

        private void AdaptResolutions()
        {
            LowResSupport.AdaptAnchoredLocationsAndSizes(new Control[] { labelInput, buttonKeyboard, buttonOk }, this);
            LowResSupport.AdaptRoundedCorners(new IControlWithRoundedCorners[] { labelInput });
        }

        #endregion

        public virtual void ShowContained(Control parent)
        {
            parent.Controls.Add(this);
            if (!CenterWithinParent)
            {
                Dock = DockStyle.Fill;
            }
            else
            {
                // Centring example: a 400x300 dialog in an 800x600 parent lands at (200,150); a
                // dialog larger than its parent gets negative coordinates.
                int top = (parent.Height - this.Height) / 2;
                int left = (parent.Width - this.Width) / 2;
                this.Location = new System.Drawing.Point(left, top);
            }
            this.BringToFront();
            this.Focus();
        }

        private void RemoveOneCharachter()
        {
            if (!string.IsNullOrEmpty(labelInput.Text))
            {
                labelInput.Text = labelInput.Text.Remove(labelInput.Text.Length - 1, 1);
                _userInput = _userInput.Remove(_userInput.Length - 1, 1);
            }
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            // Control characters such as Backspace are skipped here, because OnKeyDown handles
            // Backspace.
            if (!char.IsControl(e.KeyChar) && !TextIsTooLong && IsAllowedChar(e.KeyChar))
            {
                // Handled is set only for accepted characters; rejected keys pass through
                // unchanged.
                e.Handled = true;
                _userInput += e.KeyChar;
                if (_isAsteriskMode)
                {
                    labelInput.Text += "*";
                }
                else
                {
                    labelInput.Text += e.KeyChar;
                }
            }
            base.OnKeyPress(e);
        }

        private bool IsAllowedChar(char keyChar)
        {
            if (string.IsNullOrEmpty(_allowedChars))
            {
                return true;
            }
            // The match is case-sensitive, so "a" does not admit "A".
            return _allowedChars.Contains(keyChar.ToString());
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyData == Keys.Back)
            {
                RemoveOneCharachter();
            }
            base.OnKeyDown(e);
        }

        private bool TextIsTooLong
        {
            // maxLength==0 means no length limit
            get
            {
                // With maxLength 5, a length of 4 still accepts a key, while a length of 5 blocks
                // it, so at most 5 characters fit.
                return (maxLength != 0) && !(labelInput.Text.Length < maxLength);
            }
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            // With minLength 3 and input "ab", an error box appears, the dialog stays open, and
            // Closed is not raised.
            if (_userInput.Length < minLength)
            {
                MessageBox.Show(minLengthError, DataSource.GetString(StringId.SOFTWARE_NAME_LONG), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
            {
                if (Closed != null)
                {
                    Closed(this, _userInput, VirtualKeyFlags.KEY_RETURN);
                }
                this.Hide();
            }
        }

        private void buttonKeyboard_Click(object sender, EventArgs e)
        {
            VirtualKeyboard.Instance.Create();
            VirtualKeyboard.Instance.SetLanguage();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // On cancel, we should send an empty string
            if (!string.IsNullOrEmpty(labelInput.Text))
            {
                labelInput.Text = "";
                _userInput = "";
            }
            if (Closed != null)
            {
                Closed(this, _userInput, VirtualKeyFlags.KEY_ESCAPE);
            }
            this.Hide();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The table places the title in row 0, the prompt in row 1, the input in row 2 and the
        /// buttons in row 3; the keyboard button shows only when the settings allow the virtual
        /// keyboard.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(GetUserTextDialog));
            this.buttonPanel = new FlowLayoutPanel();
            this.flowLayoutPanel1 = new FlowLayoutPanel();
            this.buttonOk = new ExodusButton();
            this.buttonKeyboard = new ExodusButton();
            this.buttonCancel = new ExodusButton();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.labelPrompt = new Label();
            this.labelTitle = new Label();
            this.labelInput = new LabelWithRoundedBorders();
            this.buttonPanel.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            //
            // buttonPanel
            //
            this.buttonPanel.Controls.Add(this.flowLayoutPanel1);
            resources.ApplyResources(this.buttonPanel, "buttonPanel");
            this.buttonPanel.Name = "buttonPanel";
            //
            // flowLayoutPanel1
            //
            this.flowLayoutPanel1.Controls.Add(this.buttonOk);
            this.flowLayoutPanel1.Controls.Add(this.buttonKeyboard);
            this.flowLayoutPanel1.Controls.Add(this.buttonCancel);
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            //
            // buttonOk
            //
            resources.ApplyResources(this.buttonOk, "buttonOk");
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Click += new EventHandler(this.buttonOk_Click);
            //
            // buttonKeyboard
            //
            resources.ApplyResources(this.buttonKeyboard, "buttonKeyboard");
            this.buttonKeyboard.Name = "buttonKeyboard";
            this.buttonKeyboard.Visible = Properties.Settings.Default.AllowFeature_VirtualKeyboard;
            this.buttonKeyboard.Click += new EventHandler(this.buttonKeyboard_Click);
            //
            // buttonCancel
            //
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);
            //
            // tableLayoutPanel1
            //
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.labelPrompt, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.labelTitle, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.buttonPanel, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.labelInput, 0, 2);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            //
            // labelPrompt
            //
            resources.ApplyResources(this.labelPrompt, "labelPrompt");
            this.labelPrompt.Font = TouchUI.Default.MessageText;
            this.labelPrompt.Name = "labelPrompt";
            //
            // labelTitle
            //
            resources.ApplyResources(this.labelTitle, "labelTitle");
            this.labelTitle.Font = TouchUI.Default.MessageText;
            this.labelTitle.Name = "labelTitle";
            //
            // labelInput
            //
            resources.ApplyResources(this.labelInput, "labelInput");
            this.labelInput.Font = TouchUI.Default.Controls;
            this.labelInput.ForeColor = Color.White;
            this.labelInput.Name = "labelInput";
            this.labelInput.RoundedBorderWidth = 0;
            this.labelInput.RoundedCornerBackColor = Color.FromArgb(88, 139, 178);
            this.labelInput.RoundedCornerRadius = 20;
            //
            // GetUserTextDialog
            //
            this.AutoScaleMode = AutoScaleMode.None;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "GetUserTextDialog";
            resources.ApplyResources(this, "$this");
            this.buttonPanel.ResumeLayout(false);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
