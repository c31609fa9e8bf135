/*
 * Collects a line of text from the user in a lightbox dialog and reports it through the Closed
 * event. Keystrokes reach OnKeyPress in three ways: typed on the dialog, forwarded by the
 * checkbox's KeyboardPressed event, or forwarded from the main window. Each one is checked against
 * an allowed-character set and a length limit before it is appended to _userInput. labelInput
 * shows either those characters or one asterisk for each, and the masked flag also makes the
 * show-characters checkbox visible so the user can switch between the two. OK enforces the minimum
 * length before raising Closed, while Cancel clears the input and raises Closed with the cancel
 * key.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Zalvetor.Exodus.UI.Controls;
using Exodus.Types;
using Exodus.UMETouch.Dialogs.UserInteraction;

namespace Exodus.UMETouch.Dialogs.UserInteraction
{
  /// <summary>
  /// A modeless dialog as input boxes for users and user-key-Input
  /// </summary>
  public class GetUserTextTimedDialog : LightboxDialog
  {
    #region public Properties

    /// <summary>
    /// The character shown instead of each typed character in masked mode
    /// </summary>
    private const char AsteriskChar = '*';

    /// <summary>
    /// Delegate as used in all Message Boxes
    /// </summary>
    /// <param name="dialog">the Current dialog</param>
    /// <param name="input">the user input if relevant</param>
    /// <param name="key">which key was pressed</param>
    public delegate void CloseHandler(Control dialog, String input, VirtualKeyFlags key);

    /// <summary>
    /// Compared with the length of _userInput when OK is pressed, so a value of zero accepts empty
    /// input.
    /// </summary>
    private readonly int minLength;

    /// <summary>
    /// Stays zero unless the constructor receives a positive value, and TextIsTooLong treats zero
    /// as no limit.
    /// </summary>
    private readonly int maxLength;

    private readonly String minLengthError;

    /// <summary>
    /// Starts null and is built by concatenation, where null counts as empty; if it ends up null or
    /// empty, IsAllowedChar accepts every printable character.
    /// </summary>
    private String _allowedChars;

    /// <summary>
    /// Set by the CHARSET_MASKED flag and then flipped by the checkbox, so it tracks what the label
    /// currently shows rather than the original request.
    /// </summary>
    private bool _isAsteriskMode;

    /// <summary>
    /// Holds the real typed text, while labelInput may show only asterisks, so the result must
    /// always come from this field and never from the label.
    /// </summary>
    private String _userInput;

    private bool _centerWithinParent;

    private IContainer components;
    private RoundedDialog roundedDialogSource;
    private Label labelDeviceSide;
    private TableLayoutPanel tableLayoutPanel1;
    private Label labelPrompt;
    private Label labelTitle;
    private FlowLayoutPanel buttonPanel;
    private FlowLayoutPanel flowLayoutPanel1;
    private ExodusButton buttonOk;
    private ExodusButton buttonKeyboard;
    private ExodusButton buttonCancel;
    private LabelWithRoundedBorders labelInput;
    private NoKeyboardCheckBox checkBoxShowCharacters;

    public bool CenterWithinParent
    {
      private get { return _centerWithinParent; }
      set { _centerWithinParent = value; }
    }
    #endregion

    /// <summary>
    ///  string that tells to which device the message belongs to
    /// </summary>
    public string DeviceSideTitle
    {
      set { labelDeviceSide.Text = value; }
    }

    /// <summary>
    /// Event Callback to the registrants
    /// </summary>
    public event CloseHandler Closed;

    /// <summary>
    /// Internal CTor
    /// </summary>
    /// <param name="title">dialog Title</param>
    /// <param name="prompt">What Will be asked from user</param>
    /// <param name="allowedChars">The Chars Allowed</param>
    /// <param name="charsetMask">What to enable</param>
    /// <param name="minLength">Minimal Accepted Length</param>
    /// <param name="maxLength">Maximal Allowed Entered Length (words after
    /// which I stop letting the user insert values)</param>
    /// <param name="minLengthError">The String to print when user
    /// respnded min legnth</param>
    /// <param name="maxLengthError">OBSOLTE - not in use anymore</param>
    /// <param name="vkFlags">What keys to allow</param>
    public GetUserTextTimedDialog(String title, String prompt, String allowedChars,
                                   int charsetMask, int minLength, int maxLength,
                                   String minLengthError, String maxLengthError, String defText, VirtualKeyFlags vkFlags)
    {
      // Must run first, because the steps below write to controls such as buttonCancel and
      // checkBoxShowCharacters that it creates.
      InitializeComponent();

      //if exclusive user selection hide Cancel
      if (vkFlags == VirtualKeyFlags.VIRTUAL_KEY_CANCEL)
      {
        buttonCancel.Visible = false;
      }

      //determine allowed chars
      //according to selected flags
      SetAllowedChars(allowedChars, charsetMask);

      //adapt to resolution
      AdaptResolutions();

      labelTitle.Text = title;
      labelInput.Text = _isAsteriskMode ? new string(AsteriskChar, (defText ?? string.Empty).Length) : defText;
      // The default text seeds both the label and the stored input so that the two start at the
      // same length, which TextIsTooLong relies on.
      _userInput = defText;
      labelPrompt.Text = prompt;

      // Zero or a negative value leaves the field at zero, which means no length limit.
      if (maxLength > 0)
      {
        this.maxLength = maxLength;
      }
      // A null or empty message falls back to a localized default string.
      if (String.IsNullOrEmpty(minLengthError))
      {
        minLengthError = Exodus.Connector.DataSource.GetString(StringId.DefaultContentUserTextErrMinLength);
      }
      this.minLength = minLength;
      this.minLengthError = minLengthError;
    }

    #region my events

    /// <summary>
    /// Handler for the checkbox's KeyboardPressed event, so characters typed while the checkbox has
    /// focus go through the same filtering as those typed on the dialog.
    /// </summary>
    void OnKeyPress(object sender, KeyPressEventArgs e)
    {
      OnKeyPress(e);
    }

    /// <summary>
    /// Appends the explicit characters and then the characters of each selected flag; for example,
    /// "-" with NUMBERS and SPACE gives "-0123456789 ". Duplicate characters do no harm because
    /// only Contains is used. The checkbox visibility is set after the loop because
    /// GetMaskCharacters sets _isAsteriskMode while the loop runs.
    /// </summary>
    private void SetAllowedChars(String allowedChars, int charsetMask)
    {
      _allowedChars += allowedChars;

      var charsMask = (EGetUserTextCharSetMask)charsetMask;
      foreach (EGetUserTextCharSetMask mask in Enum.GetValues(typeof(EGetUserTextCharSetMask)))
      {
        // A flag counts as selected if it shares any bit with the mask, so an enum member with the
        // value zero is never selected.
        if ((charsMask & mask) != 0)
        {
          _allowedChars += GetMaskCharacters(mask);
        }
      }

      checkBoxShowCharacters.Visible = _isAsteriskMode;
    }

    private string GetMaskCharacters(EGetUserTextCharSetMask mask)
    {
      switch (mask)
      {
        case EGetUserTextCharSetMask.CHARSET_NUMBERS:
          return "0123456789";
        case EGetUserTextCharSetMask.CHARSET_LOWERCASE:
          return "abcdefghijklmnopqrstuvwxyz";
        case EGetUserTextCharSetMask.CHARSET_UPPERCASE:
          return "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
        case EGetUserTextCharSetMask.CHARSET_SPACE:
          return " ";
        case EGetUserTextCharSetMask.CHARSET_MASKED:
          // The masked flag adds no characters; its only effect is to turn on asterisk display.
          _isAsteriskMode = true;
          return string.Empty;
        default:
          return string.Empty;
      }
    }

    private void AdaptResolutions()
    {
      //adjuste relative size of controls to resolution
      LowResSupport.AdaptAnchoredLocationsAndSizes(
        new Control[] { labelInput, buttonKeyboard, buttonOk }, this);

      //adjust roundedCorners to resolution
      LowResSupport.AdaptRoundedCorners(
        new[] { labelInput });
    }

    #endregion

    #region KeyPressed handling

    #region KeyPressed Callbacks

    /// <summary>
    /// A printable character is accepted only while there is room and it is allowed, and e.Handled
    /// is set only in that case. 0x08 removes the last stored character and redraws the whole
    /// label. Other control characters change nothing, and base.OnKeyPress still runs for every
    /// key.
    /// </summary>
    protected override void OnKeyPress(KeyPressEventArgs e)
    {
      if (!char.IsControl(e.KeyChar))
      {
        if (!TextIsTooLong && IsAllowedChar(e.KeyChar))
        {
          e.Handled = true;
          _userInput += e.KeyChar;
          if (_isAsteriskMode)
          {
            labelInput.Text += AsteriskChar;
          }
          else
          {
            labelInput.Text += e.KeyChar;
          }
        }
      }
      else if (e.KeyChar == 0x08)
      {
        // Backspace on empty input is ignored rather than calling Substring with a length of minus
        // one.
        if (_userInput.Length > 0)
        {
          _userInput = _userInput.Substring(0, _userInput.Length - 1);
          UpdateLabelInput();
        }
      }

      base.OnKeyPress(e);
    }

    private bool IsAllowedChar(char keyChar)
    {
      if (String.IsNullOrEmpty(_allowedChars))
        return true;

      return _allowedChars.Contains(keyChar.ToString());
    }

    #endregion KeyPressed Callbacks

    /// <summary>
    /// Check that there is room to add additional characters
    /// Indication is the maximal characters allowed to be in the
    /// label text
    /// </summary>
    private bool TextIsTooLong
    {
      // Measures the label rather than _userInput; the two stay the same length because every
      // accepted key adds one character to each and backspace rebuilds the label from the input.
      // For example, with maxLength 4, a label of length 3 still accepts a character and one of
      // length 4 does not.
      get
      {
        if (0 == maxLength)
        {
          return false;
        }

        return (labelInput.Text.Length < maxLength) ? false : true;
      }
    }

    #endregion

    #region Widgets Callbacks

    /// <summary>
    /// Input that is too short shows an error box and leaves the dialog open. Otherwise Closed is
    /// raised before Close, so handlers receive the input while the dialog still exists.
    /// </summary>
    private void buttonOk_Click(object sender, EventArgs e)
    {
      if (_userInput.Length < minLength)
      {
        MessageBox.Show(minLengthError, Exodus.Connector.DataSource.GetString(StringId.AransMessages_DoneTitle),
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
        return;
      }

      if (null != Closed)
      {
        Closed(this, _userInput, VirtualKeyFlags.VIRTUAL_KEY_OK);
      }

      Close();
    }

    /// <summary>
    /// The keyboard button is visible only when the AllowFeature_VirtualKeyboard setting is on.
    /// </summary>
    void buttonKeyboard_Click(object sender, EventArgs e)
    {
      VirtualKeyboard.Instance.Create();
      VirtualKeyboard.Instance.SetLanguage();
    }

    private void buttonCancel_Click(object sender, EventArgs e)
    {
      // The input is cleared first so that Closed always reports an empty string together with the
      // cancel key.
      if (!string.IsNullOrEmpty(labelInput.Text))
      {
        labelInput.Text = string.Empty;
        _userInput = string.Empty;
      }


      if (null != Closed)
      {
        Closed(this, _userInput, VirtualKeyFlags.VIRTUAL_KEY_CANCEL);
      }

      Close();
    }

    #endregion

    /// <summary>
    /// Rebuilds the whole label from _userInput; in masked mode "abc" is shown as "***".
    /// </summary>
    private void UpdateLabelInput()
    {
      if (_isAsteriskMode)
      {
        labelInput.Text = new string(AsteriskChar, _userInput.Length);
      }

      else
      {
        labelInput.Text = _userInput;
      }
    }

    private void checkBoxShowCharacters_CheckedChanged(object sender, EventArgs e)
    {
      // A checked box means the characters are shown, so asterisk mode is its inverse.
      _isAsteriskMode = !checkBoxShowCharacters.Checked;
      UpdateLabelInput();
    }

    /// <summary>
    /// WParam is treated as the character code. The key is acted on only when the dialog lacks
    /// focus, and focus is then taken so that later keys arrive at the dialog directly.
    /// </summary>
    protected override void OnKeyPressedMsgFromMainWindow(IntPtr WParam, IntPtr LParam)
    {

      if (!Focused)
      {
        OnKeyPress(new KeyPressEventArgs((char)(int)WParam));
        Focus();
      }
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
    /// Table rows 0 to 4 hold the title, prompt, input, checkbox and buttons; the checkbox's
    /// KeyboardPressed event is wired to OnKeyPress.
    /// </summary>
    private void InitializeComponent()
    {
      var resources = new ComponentResourceManager(typeof(GetUserTextTimedDialog));
      this.roundedDialogSource = new RoundedDialog();
      this.tableLayoutPanel1 = new TableLayoutPanel();
      this.labelPrompt = new Label();
      this.labelTitle = new Label();
      this.labelInput = new LabelWithRoundedBorders();
      this.checkBoxShowCharacters = new NoKeyboardCheckBox();
      this.buttonPanel = new FlowLayoutPanel();
      this.flowLayoutPanel1 = new FlowLayoutPanel();
      this.buttonOk = new ExodusButton();
      this.buttonKeyboard = new ExodusButton();
      this.buttonCancel = new ExodusButton();
      this.labelDeviceSide = new Label();
      this.roundedDialogSource.SuspendLayout();
      this.tableLayoutPanel1.SuspendLayout();
      this.buttonPanel.SuspendLayout();
      this.flowLayoutPanel1.SuspendLayout();
      this.SuspendLayout();
      //
      // roundedDialogSource
      //
      this.roundedDialogSource.ContentBackColor = Color.White;
      this.roundedDialogSource.Controls.Add(this.tableLayoutPanel1);
      this.roundedDialogSource.Controls.Add(this.labelDeviceSide);
      resources.ApplyResources(this.roundedDialogSource, "roundedDialogSource");
      this.roundedDialogSource.Name = "roundedDialogSource";
      this.roundedDialogSource.RoundedCornerRadius = 10;
      this.roundedDialogSource.TitleBackColor = Color.WhiteSmoke;
      this.roundedDialogSource.TitleHeight = 25;
      //
      // tableLayoutPanel1
      //
      resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
      this.tableLayoutPanel1.Controls.Add(this.labelPrompt, 0, 1);
      this.tableLayoutPanel1.Controls.Add(this.labelTitle, 0, 0);
      this.tableLayoutPanel1.Controls.Add(this.labelInput, 0, 2);
      this.tableLayoutPanel1.Controls.Add(this.checkBoxShowCharacters, 0, 3);
      this.tableLayoutPanel1.Controls.Add(this.buttonPanel, 0, 4);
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
      this.labelInput.ForeColor = Color.White;
      this.labelInput.Name = "labelInput";
      this.labelInput.RoundedBorderWidth = 0;
      this.labelInput.RoundedCornerBackColor = Color.FromArgb(88, 139, 178);
      this.labelInput.RoundedCornerRadius = 20;
      //
      // checkBoxShowCharacters
      //
      resources.ApplyResources(this.checkBoxShowCharacters, "checkBoxShowCharacters");
      this.checkBoxShowCharacters.Font = TouchUI.Default.MessageText;
      this.checkBoxShowCharacters.MinimumSize = new Size(0, 30);
      this.checkBoxShowCharacters.Name = "checkBoxShowCharacters";
      this.checkBoxShowCharacters.UseVisualStyleBackColor = true;
      this.checkBoxShowCharacters.KeyboardPressed += new KeyPressEventHandler(this.OnKeyPress);
      this.checkBoxShowCharacters.CheckedChanged += new EventHandler(this.checkBoxShowCharacters_CheckedChanged);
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
      this.buttonKeyboard.Visible = UMETouch.Properties.Settings.Default.AllowFeature_VirtualKeyboard;
      this.buttonKeyboard.Click += new EventHandler(this.buttonKeyboard_Click);
      //
      // buttonCancel
      //
      resources.ApplyResources(this.buttonCancel, "buttonCancel");
      this.buttonCancel.Name = "buttonCancel";
      this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);
      //
      // labelDeviceSide
      //
      resources.ApplyResources(this.labelDeviceSide, "labelDeviceSide");
      this.labelDeviceSide.Font = TouchUI.Default.MessageText;
      this.labelDeviceSide.ForeColor = Color.FromArgb(0, 64, 128);
      this.labelDeviceSide.Name = "labelDeviceSide";
      //
      // GetUserTextTimedDialog
      //
      this.AutoScaleMode = AutoScaleMode.None;
      this.Controls.Add(this.roundedDialogSource);
      this.Name = "GetUserTextTimedDialog";
      resources.ApplyResources(this, "$this");
      this.roundedDialogSource.ResumeLayout(false);
      this.tableLayoutPanel1.ResumeLayout(false);
      this.tableLayoutPanel1.PerformLayout();
      this.buttonPanel.ResumeLayout(false);
      this.flowLayoutPanel1.ResumeLayout(false);
      this.flowLayoutPanel1.PerformLayout();
      this.ResumeLayout(false);
    }
  }

  /// <summary>
  /// Message 0x102 has its WParam turned into a character and raised as KeyboardPressed without
  /// reaching the base CheckBox. Messages 0x100 and 0x101 are swallowed, and all other messages go
  /// to the base class as usual.
  /// </summary>
  public class NoKeyboardCheckBox : CheckBox
  {
    public event KeyPressEventHandler KeyboardPressed;

    protected override void WndProc(ref Message m)
    {
      if (m.Msg == 0x102)
      {
        if (KeyboardPressed != null)
          KeyboardPressed(this, new KeyPressEventArgs(((char)m.WParam.ToInt32())));
      }
      else if ((m.Msg == 0x100) || (m.Msg == 0x101))
      {
      }
      else
        base.WndProc(ref m);
    }
  }
}
