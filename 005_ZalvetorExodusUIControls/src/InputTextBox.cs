/*
 * Wraps a borderless TextBox inside a rounded panel and checks each typed character against a
 * length limit and an optional set of allowed characters. A rejected character is blocked by
 * marking its key press handled, and a balloon tooltip explains why. Key presses go from KeyPress
 * to DiscardInvalidInput, which uses TextIsTooLong and IsAllowedChar, while Enter and text changes
 * are passed on to the public KeyEnterPressed and InputTextChanged events. The focus, click and
 * text-change handlers are attached only when the control loads, so text changes made before that
 * raise no InputTextChanged. While the inner box has focus and is editable, a bitmap caret
 * replaces the system one.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Zalvetor.Exodus.UI.Controls
{
    public partial class InputTextBox : UserControl
    {

        
        /// <summary>
        /// Handlers receive the control itself and a TextChangedArgs whose NewText holds the inner
        /// box's text at the moment the event is raised.
        /// </summary>
        public delegate void TextChangedDelegate(InputTextBox sender, TextChangedArgs args);

        private int _minLength;
        private int _maxLength;

        private TextChangedDelegate _onInputTextChanged;
        private EventHandler KeyEnterPressedHandler;


        // This is required in order to increase the seconds that tool Tip Text appears on text box.
        private int _toolTipDuration = 3000;

        private IntPtr _caretBitmap = IntPtr.Zero;

        public event TextChangedDelegate InputTextChanged
        {
            add { _onInputTextChanged += value; }
            remove { _onInputTextChanged -= value; }
        }
        public event EventHandler KeyEnterPressed
        {
            add { KeyEnterPressedHandler += value; }
            remove { KeyEnterPressedHandler -= value; }
        }
        /// <summary>
        /// Values of zero or below are ignored, so once a positive value is set it cannot be
        /// cleared back to zero through this property.
        /// </summary>
        public int MinLength
        {
            get { return _minLength; }
            set
            {
                if(value > 0)
                {
                    _minLength = value;
                }
            }
        }
        /// <summary>
        /// Zero, the default, means no limit in TextIsTooLong; non-positive values are ignored, so
        /// a set limit can only be replaced by another positive one.
        /// </summary>
        public int MaxLength
        {
            get { return _maxLength; }
            set
            {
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

                 txtInput.UseSystemPasswordChar = value;
            }
        }
        /// <summary>
        /// Null or empty allows every character; otherwise each typed non-control character must
        /// occur somewhere in this string.
        /// </summary>
        public string AllowedChars { get; set; }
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
        public string MinLengthError { get; set; }
        public string MaxLengthError { get; set; }
        /// <summary>
        /// Format for the rejected-character tooltip, where {0} is the typed character and {1} is
        /// AllowedChars; when it is null or empty no tooltip appears, but the character is still
        /// rejected.
        /// </summary>
        public string InvalidCharErrorFormat { get; set; }
        /// <summary>
        /// The format is filled with AllowedChars at the moment of assignment, so AllowedChars must
        /// be set first; a later change to AllowedChars is not reflected in the help tip.
        /// </summary>
        public string HelpTextFormat
        {
            set { toolTipTextHelp.SetToolTip(txtInput, String.Format(value, AllowedChars)); }
        }

        public Font TextFont
        {
            get { return txtInput.Font; }
            set { txtInput.Font = value; }
        }

        public InputTextBox()
        {
            InitializeComponent();

            Load += InputTextBox_Load;
        }

   
        private void txtInput_DoubleClick(object sender, EventArgs e)
        {
            DeselectAllIfReadonly();
        }
        private void txtInput_Click(object sender, EventArgs e)
        {
            DeselectAllIfReadonly();
        }
        /// <summary>
        /// Clicking a read-only box clears any selection and removes the caret, so the text cannot
        /// be visibly selected or edited.
        /// </summary>
        private void DeselectAllIfReadonly()
        {
            if (ReadOnly)
            {
                txtInput.SelectionLength = 0;

                txtInput.DeselectAll();

                DestroyCaret();
            }
        }
        /// <summary>
        /// Layout stays suspended while sizes are adapted, so the nested controls are laid out once
        /// at the end.
        /// </summary>
        private void InputTextBox_Load(object sender, EventArgs e)
        {
            SuspendLayout();
            AdaptResolutions();

            txtInput.GotFocus += txtInput_GotFocus;
            txtInput.LostFocus += txtInput_LostFocus;
            txtInput.TextChanged += txtInput_TextChanged;
            txtInput.Click += txtInput_Click;
            txtInput.DoubleClick += txtInput_DoubleClick;

            ResumeLayout();
        }
        private void txtInput_TextChanged(object sender, EventArgs e)
        {
            OnTextChanged();
        }

        private void txtInput_LostFocus(object sender, EventArgs e)
        {
            DestroyCaret();
            ReleaseCaretBitmap(IntPtr.Zero);
        }
        /// <summary>
        /// GetFocus returns the handle of the window that now has focus, and the caret is created
        /// for it. A 3 by 16 pixel bitmap filled with a fixed color becomes the caret shape; a
        /// read-only box gets none, and LostFocus destroys the caret again.
        /// </summary>
        private void txtInput_GotFocus(object sender, EventArgs e)
        {
            IntPtr hWnd = GetFocus();

            if (!ReadOnly)
            {
                using (var bmp = new Bitmap(3, 16))
                {
                    //draw filled rectangle
                    using (var gfx = Graphics.FromImage(bmp))
                    {
                        gfx.Clear(System.Drawing.Color.FromArgb(0xA7, 0x74, 0x4E));
                    }

                    //create caret of bitmap type
                    IntPtr hBitmap = bmp.GetHbitmap();
                    CreateCaret(hWnd, hBitmap, bmp.Width, bmp.Height);
                    ReleaseCaretBitmap(hBitmap);

                    //show the caret
                    ShowCaret(hWnd);
                }

            }
        }

        private void ReleaseCaretBitmap(IntPtr replacement)
        {
            if (_caretBitmap != IntPtr.Zero)
            {
                DeleteObject(_caretBitmap);
            }
            _caretBitmap = replacement;
        }

        /// <summary>
        /// Adapts each nesting level from the outside in: the rounded panel within this control,
        /// the table within the panel, and the text box within the table, then the panel's corners.
        /// </summary>
        private void AdaptResolutions()
        {
            LowResSupport.AdaptAnchoredLocationsAndSizes(new Control[] { roundedPanel1 }, this);
            LowResSupport.AdaptAnchoredLocationsAndSizes(new Control[] { tableLayoutPanel1 }, roundedPanel1);
            LowResSupport.AdaptAnchoredLocationsAndSizes(new Control[] { txtInput }, tableLayoutPanel1);
            LowResSupport.AdaptRoundedCorners(new[] { roundedPanel1 });
        }

        private void txtInput_KeyDown(object sender, KeyEventArgs e)
        {
            // Only a bare Enter matches KeyData; Shift+Enter or Ctrl+Enter carry modifier bits and
            // are not reported.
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
        /// Any earlier tooltip is hidden first, and control characters such as backspace always
        /// pass. The length check runs before the character check, so at the limit the length
        /// message wins. Setting Handled stops the TextBox from inserting the character.
        /// </summary>
        private void DiscardInvalidInput(KeyPressEventArgs e)
        {
            toolTipTextHelp.Hide(txtInput);

            if (!Char.IsControl(e.KeyChar))
            {
                if (TextIsTooLong)
                {
                    ShowToolTip(MaxLengthError);
                    e.Handled = true;
                    return;
                }
                if (!IsAllowedChar(e.KeyChar))
                {
                    e.Handled = true;
                }
            }
        }
        private bool IsAllowedChar(char keyChar)
        {
            if (String.IsNullOrEmpty(AllowedChars))
            {
                return true;   
            }

            // Example: with AllowedChars "0123456789", typing 'a' gives false and shows the
            // tooltip with 'a' and the digit list.
            bool isAllowed = AllowedChars.Contains(keyChar.ToString());

            if (!isAllowed && !String.IsNullOrEmpty(InvalidCharErrorFormat))
            {
                ShowToolTip(String.Format(InvalidCharErrorFormat, keyChar, AllowedChars));
            }

            return isAllowed;
        }

        /// <summary>
        /// The balloon stays up for _toolTipDuration milliseconds; the mouse pointer is first moved
        /// to the text box's top-left corner on screen.
        /// </summary>
        private void ShowToolTip(string toolTipText)
        {
            Cursor.Position = txtInput.PointToScreen(Point.Empty);

            toolTipTextHelp.Show(toolTipText, txtInput, _toolTipDuration);
        }

        /// <summary>
        /// Evaluated before the new character is inserted: with MaxLength 5 and five characters
        /// already present it is true and the sixth is blocked, so typing keeps at most MaxLength
        /// characters. A MaxLength of 0 disables the check.
        /// </summary>
        private bool TextIsTooLong
        {
            get
            {
                return ((MaxLength != 0) && !(txtInput.Text.Length < MaxLength));
            }
        }
        private bool TextIsTooShort
        {
            get
            {
                return txtInput.Text.Length >= MinLength;
            }
        }

        private void RemoveOneCharacter()
        {
            if ((txtInput.Text.Length > 0)
                    && (txtInput.SelectionStart > 0))
            {
                int cursorIndex = txtInput.SelectionStart;
                txtInput.Text = txtInput.Text.Remove(cursorIndex - 1, 1);
                txtInput.SelectionStart = cursorIndex;
                OnTextChanged();
            }
        }


        private void OnTextChanged()
        {
            if (_onInputTextChanged != null)
            {
                _onInputTextChanged(this, new TextChangedArgs { NewText = txtInput.Text });
            }
        }
        /// <summary>
        /// Subscribers receive null as the EventArgs argument.
        /// </summary>
        private void OnKeyEnterPressed()
        {
            if (KeyEnterPressedHandler != null)
            {
                KeyEnterPressedHandler(this, null);
            }
        }
        public bool ReadOnly
        {
            get { return txtInput.ReadOnly; }
            set { txtInput.ReadOnly = value; }
        }

        [DllImport("user32.dll")]
        static extern bool CreateCaret(IntPtr hWnd, IntPtr hBitmap, int nWidth, int nHeight);
        [DllImport("user32.dll")]
        static extern bool ShowCaret(IntPtr hWnd);
        [DllImport("user32.dll")]
        static extern IntPtr GetFocus();
        [DllImport("user32.dll")]
        static extern bool DestroyCaret();
        [DllImport("gdi32.dll")]
        static extern bool DeleteObject(IntPtr hObject);
    }
}
