/*
 * A rounded single-line entry control wraps an inner TextBox in a panel and a table layout, and
 * filters typed characters in KeyPress before they reach the box. At load, outside design mode, it
 * rescales the nested controls and hooks focus and text events. Gaining focus installs a custom
 * bitmap caret through user32, and losing focus destroys it. A refused keystroke raises a balloon
 * tooltip. Text changes and the Enter key are re-raised as the control's own InputTextChanged and
 * KeyEnterPressed events.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Zalvetor.Exodus.Utilities;

namespace Zalvetor.Exodus.UI.Controls
{
    public class WideInputTextBox : UserControl
    {
        public WideInputTextBox()
        {
            InitializeComponent();
            // Because the wiring happens in Load behind the design-mode check, instances hosted in
            // the designer never rescale or create carets.
            Load += WideInputTextBox_Load; 
        }
        
        private void WideInputTextBox_Load(object sender, EventArgs e)
        {
            if (!Utils.IsDesignMode())
            {
                SuspendLayout();

                AdaptResolutions();

                txtInput.GotFocus += txtInput_GotFocus;
                txtInput.LostFocus += txtInput_LostFocus;
                txtInput.TextChanged += txtInput_TextChanged;

                ResumeLayout();
            }
        }

        private void txtInput_TextChanged(object sender, EventArgs e)
        {
            OnTextChanged();
        }

        private void txtInput_LostFocus(object sender, EventArgs e)
        {
            // A caret belongs to the thread, so destroying it on focus loss leaves the next
            // focused window free to create its own.
            DestroyCaret();
            ReleaseCaretBitmap(IntPtr.Zero);
        }

        /// <summary>
        /// Deletes the caret bitmap in use, if any, and keeps the replacement in its place.
        /// </summary>
        private void ReleaseCaretBitmap(IntPtr replacement)
        {
            if (_caretBitmap != IntPtr.Zero)
            {
                DeleteObject(_caretBitmap);
            }
            _caretBitmap = replacement;
        }

        private void txtInput_GotFocus(object sender, EventArgs e)
        {
            // At this point GetFocus returns the inner text box's window handle, and the caret is
            // created on that window.
            IntPtr focus = GetFocus();
            // The solid 3x16 pixel bitmap becomes the caret's shape, giving a 3-pixel-wide colored
            // bar instead of the default thin line.
            using (var memory = new Bitmap(3, 16))
            {
                using (Graphics grf = Graphics.FromImage(memory))
                {
                    grf.Clear(Color.FromArgb(167, 116, 78)); //Use Black instead to have a vertical black bar
                }
                IntPtr caretBitmap = memory.GetHbitmap();
                CreateCaret(focus, caretBitmap, memory.Width, memory.Height);
                ReleaseCaretBitmap(caretBitmap);
                // A newly created caret starts hidden, so ShowCaret is needed to make it visible.
                ShowCaret(focus);
            }
        }

        /// <summary>
        /// Scaling runs from the outside in: roundedPanel1 against this control, tableLayoutPanel1
        /// against roundedPanel1, then txtInput against the table, and finally the panel's corner
        /// radius.
        /// </summary>
        private void AdaptResolutions()
        {
            LowResSupport.AdaptAnchoredLocationsAndSizes(new Control[] { roundedPanel1 }, this);

            LowResSupport.AdaptAnchoredLocationsAndSizes(new Control[] { tableLayoutPanel1 }, roundedPanel1);
                                                
            LowResSupport.AdaptAnchoredLocationsAndSizes(new Control[] { txtInput }, tableLayoutPanel1);

            LowResSupport.AdaptRoundedCorners(new RoundedPanel[] { roundedPanel1 });
        }

        private void txtInput_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyData includes modifiers, so only a plain Enter matches; Shift+Enter or Ctrl+Enter
            // raises nothing.
            if (e.KeyData == Keys.Enter)
            {
                OnKeyEnterPressed();
            }
        }
      
        private void txtInput_KeyPress(object sender, KeyPressEventArgs e)
        {
            DiscardInvalidInput(e);            
        }

        /// <summary>
        /// Setting Handled to true stops the character from being inserted. Control characters such
        /// as Backspace always pass, so deleting still works at the length limit. Length is checked
        /// before allowed characters, so when the box is full only the max-length hint appears.
        /// </summary>
        private void DiscardInvalidInput(KeyPressEventArgs e)
        {
            //Hide any previously shown tooltip
            toolTipTextHelp.Hide(txtInput);

            //Don't change key if it's a control character
            if (!(char.IsControl(e.KeyChar)))
            {
                // The check measures the text before the new character is added. With MaxLength 5,
                // the fifth key is accepted because Length is 4, while the sixth is refused
                // because Length is 5.
                if (TextIsTooLong)
                {
                    ShowToolTip(MaxLengthError);
                    e.Handled = true;
                }
                else if (!IsAllowedChar(e.KeyChar))
                {
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// A null or empty AllowedChars lets every character through. Otherwise the key must appear
        /// in AllowedChars. The hint is shown only if InvalidCharErrorFormat is set, with {0} as
        /// the typed character and {1} as the allowed set.
        /// </summary>
        private bool IsAllowedChar(char keyChar)
        {
            bool allowedChar = true;

            if (!string.IsNullOrEmpty(AllowedChars))
            {
                allowedChar = AllowedChars.Contains(keyChar.ToString());

                if (!allowedChar && (!string.IsNullOrEmpty(InvalidCharErrorFormat)))
                {    
                    ShowToolTip(string.Format(InvalidCharErrorFormat, keyChar, AllowedChars));
                }
            }

            return allowedChar;
        }

        private void ShowToolTip(string toolTipText)
        {
            Cursor.Position = txtInput.PointToScreen(Point.Empty);

            // The balloon stays for _toolTipDuration milliseconds, and DiscardInvalidInput hides
            // it again on the next keypress.
            toolTipTextHelp.Show(toolTipText, txtInput, _toolTipDuration);
        }

        private bool TextIsTooLong
        {
            get
            {
                // A MaxLength of zero means no limit. Because the setter ignores values below 1,
                // zero comes only from the field's default.
                return ((MaxLength != 0) && (!(txtInput.Text.Length < MaxLength)));
            }
        }

        private bool TextIsTooShort
        {
            get
            {
                return (txtInput.Text.Length >= MinLength);
            }
        }

        private void RemoveOneCharacter()
        {
            // Nothing happens when the text is empty or the caret is at position 0.
            if ((txtInput.Text.Length > 0) && (txtInput.SelectionStart > 0))
            {
                int selectionExSpaceOffset = txtInput.SelectionStart;

                txtInput.Text = txtInput.Text.Remove(selectionExSpaceOffset - 1, 1);

                txtInput.SelectionStart = selectionExSpaceOffset;

                OnTextChanged();
            }
        }

        public delegate void TextChangedDelegate(WideInputTextBox sender, TextChangedArgs args);
        public event TextChangedDelegate InputTextChanged;
        private void OnTextChanged()
        {
            // The null check skips raising the event when nothing is subscribed.
            if (InputTextChanged != null)
            {
                InputTextChanged(this, new TextChangedArgs { NewText = txtInput.Text });
            }
        }

        public event EventHandler KeyEnterPressed;

        private void OnKeyEnterPressed()
        {
            if (KeyEnterPressed != null)
            {
                // Subscribers receive null instead of an EventArgs instance, so handlers must not
                // read the args.
                KeyEnterPressed(this, null);
            }
        }

        public int MinLength
        {
            get
            {
                return _minLength;
            }

            set
            {
                // Values of zero or less are ignored and the previous minimum is kept.
                if (value > 0)
                {
                    _minLength = value;
                }
            }
        }

        public int MaxLength
        {
            get
            {
                return _maxLength;
            }

            set
            {
                // Because non-positive values are ignored, once MaxLength is set it can never
                // return to 0, which means unlimited.
                if (value > 0)
                {
                    _maxLength = value;                    
                }
            }
        }

        public bool IsAsteriskMode
        {
            get
            {
                return txtInput.UseSystemPasswordChar;
            }

            set
            {
                // The box masks input with the system password glyph while this is true.
                txtInput.UseSystemPasswordChar = value;
            }
        }

        public string AllowedChars
        {
            get;
            set;
        }

        public string InputText
        {
            get
            {
                return txtInput.Text;
            }

            set
            {
                txtInput.Text = value;
            }
        }

        public string MinLengthError
        {
            get;
            set;
        }

        public string MaxLengthError
        {
            get;
            set;
        }

        public string InvalidCharErrorFormat
        { 
            get; 
            set; 
        }

        public string HelpTextFormat
        {
            set
            {
                // This is write-only. AllowedChars is substituted for {0} at assignment time, so
                // AllowedChars must be set first, and later changes to it are not reflected.
                toolTipTextHelp.SetToolTip(txtInput, string.Format(value, AllowedChars));
            }
        }       

        public Font TextFont
        {
            get
            {
                return txtInput.Font;
            }

            set
            {
                txtInput.Font = value;
            }
        }

        private int _minLength;
        private int _maxLength;
        private int _toolTipDuration = 3000;
        private IntPtr _caretBitmap = IntPtr.Zero;

        [DllImport("gdi32.dll")]
        static extern bool DeleteObject(IntPtr hObject);

        [DllImport("user32.dll")]
        static extern bool CreateCaret(IntPtr hWnd, IntPtr hBitmap, int nWidth, int nHeight);

        [DllImport("user32.dll")]
        static extern bool ShowCaret(IntPtr hWnd);

        [DllImport("user32.dll")]
        static extern IntPtr GetFocus();

        [DllImport("user32.dll")]
        static extern bool DestroyCaret();

        private IContainer components;
        private RoundedPanel roundedPanel1;
        private TextBox txtInput;
        private ToolTip toolTipTextHelp;
        private TableLayoutPanel tableLayoutPanel1;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                // Disposing components also disposes toolTipTextHelp, which was created with this
                // container.
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(WideInputTextBox));
            toolTipTextHelp = new ToolTip(components);
            roundedPanel1 = new RoundedPanel();
            tableLayoutPanel1 = new TableLayoutPanel();
            txtInput = new TextBox();
            roundedPanel1.SuspendLayout();
            tableLayoutPanel1.SuspendLayout();
            SuspendLayout();
            // 
            // toolTipTextHelp
            // 
            toolTipTextHelp.IsBalloon = true;
            // 
            // roundedPanel1
            // 
            roundedPanel1.Controls.Add(tableLayoutPanel1);
            resources.ApplyResources(roundedPanel1, "roundedPanel1");
            roundedPanel1.Name = "roundedPanel1";
            roundedPanel1.RoundedCornerBackColor = Color.FromArgb(88, 139, 178);
            roundedPanel1.RoundedCornerRadius = 20;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(tableLayoutPanel1, "tableLayoutPanel1");
            tableLayoutPanel1.Controls.Add(txtInput, 1, 0);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // txtInput
            // 
            resources.ApplyResources(txtInput, "txtInput");
            txtInput.BackColor = Color.FromArgb(88, 139, 178);
            txtInput.BorderStyle = BorderStyle.None;
            txtInput.Cursor = Cursors.IBeam;
            txtInput.Font = GlobalUI.Default.MessageText;
            txtInput.ForeColor = SystemColors.Window;
            txtInput.Name = "txtInput";
            txtInput.KeyDown += txtInput_KeyDown;
            txtInput.KeyPress += txtInput_KeyPress;
            // 
            // WideInputTextBox
            // 
            AutoScaleMode = AutoScaleMode.None;
            BackColor = SystemColors.Window;
            Controls.Add(roundedPanel1);
            resources.ApplyResources(this, "$this");
            ForeColor = SystemColors.Window;
            Name = "WideInputTextBox";
            roundedPanel1.ResumeLayout(false);
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            ResumeLayout(false);
        }
    }
}
