/*
 * Hosts a text-entry panel that fills its parent, configures an inner input box from its own
 * properties, and reports the outcome through the Closed event. Callers set the length limits,
 * Mask, AdditionalChars, DefaultInputText and error texts before the control loads. On Load,
 * outside design mode, the layout is adapted and those values are copied into labelInput once, so
 * later changes to them do not reach the box. OK and Cancel both hide the control and raise Closed
 * with the stored text and a DialogResult.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Zalvetor.Exodus.UI.Controls;
using Exodus.Types;

namespace Exodus.UMETouch
{
  public partial class WideUserTextDialog : UserControl
  {
    private int _minLength;
    public int MinLength
    {
      get
      {
        return _minLength;
      }
      set
      {
        // Zero or negative values are ignored and the previous value is kept, so once set, the
        // limit cannot go back to its initial 0.
        if (value > 0)
        {
          _minLength = value;
        }
      }
    }

    private int _maxLength;
    public int MaxLength
    {
      get
      {
        return _maxLength;
      }
      set
      {
        if (value > 0)
        {
          _maxLength = value;
        }
      }
    }

    private bool IsAsteriskMode { get; set; }

    public string Caption { get { return labelCaption.Text; } set { labelCaption.Text = value; } }

    /// <summary>
    /// Bit set that is cast to EGetUserTextCharSetMask when AllowedChars is built, and expanded
    /// into literal characters.
    /// </summary>
    public int Mask { private get; set; }
    public string AdditionalChars { private get; set; }

    public string AllowedChars
    {
      get { return CombineAllowedChars(); }
    }

    public string Message
    {
      get { return labelMessage.Text; }
      set { labelMessage.Text = value; }
    }

    private string _userInput;

    public string DefaultInputText
    {
      private get { return _userInput; }
      set 
      {
        labelInput.Text = value;
        // Read back from the box rather than from value, so the stored text is whatever the box
        // kept.
        _userInput = labelInput.Text;
      }
    }

    private string _minLengthError;
    public string MinLengthError
    {
      get
      {
        // An unset or empty message falls back to the localized default, which is then cached in
        // the field.
        if (string.IsNullOrEmpty(_minLengthError))
        {
          _minLengthError = Strings.UserTextDialog_TextTooShort;
        }

        return _minLengthError;
      }

      set { _minLengthError = value; }
    }

    private string _maxLengthError;
    public string MaxLengthError
    {
      get
      {
        if (string.IsNullOrEmpty(_maxLengthError))
        {
          _maxLengthError = Strings.UserTextDialog_TextTooLong;
        }

        return _maxLengthError;
      }

      set { _maxLengthError = value; }
    }

    public delegate void CloseHandler(Control dialog, string input, DialogResult result); // the delegate signature to be invoked when closing
    public event CloseHandler Closed; // external objects can register their handlers to this event

    public WideUserTextDialog()
    {
      InitializeComponent();
      // Configuration waits for Load so that properties set between construction and display are
      // applied.
      Load += WideUserTextDialog_Load;
    }

    private void InitUserTextControl()
    {
      labelInput.MinLength = MinLength;
      labelInput.MinLengthError = MinLengthError;
      labelInput.MaxLength = MaxLength;
      labelInput.MaxLengthError = MaxLengthError;
      labelInput.InputText = DefaultInputText;
      labelInput.AllowedChars = AllowedChars;
      labelInput.InvalidCharErrorFormat = Strings.InputTextBox_InvalidCharErrorFormat;
      labelInput.HelpTextFormat = Strings.InputTextBox_HelpTextFormat;
      labelInput.InputTextChanged += labelInput_TextChanged;
    }

    void labelInput_TextChanged(WideInputTextBox sender, TextChangedArgs args)
    {
      // OK is enabled only at or above the minimum length; with MinLength 3, "ab" disables it and
      // "abc" enables it.
      mYesButton.Enabled = args.NewText.Length >= MinLength;
      _userInput = args.NewText;
    }

    private void WideUserTextDialog_Load(object sender, EventArgs e)
    {
      if (!Zalvetor.Exodus.UI.Controls.Utils.IsDesignMode())
      {
        // Suspending layout lets resizing and configuration settle in a single layout pass.
        SuspendLayout();
        AdaptResolutions();
        InitUserTextControl();
        ResumeLayout();
      }
    }
    private void AdaptResolutions()
    {
      LowResSupport.AdaptAnchoredLocationsAndSizes(new Control[]{roundedDialog, panelMessage, panelInput, panelButtons, 
        labelCaption, labelInput, labelMessage, mYesButton, mNoButton, btnToggleKeyboard}, centerLayoutPanel1);
    }

    private string CombineAllowedChars()
    {
      // If AdditionalChars is null and no mask bit matches, the result stays null.
      string ret = AdditionalChars;
      var mask = (EGetUserTextCharSetMask)Mask;

      // Each enum value is tested against the mask; Numbers plus Space yields AdditionalChars +
      // "0123456789" + " ". A zero-valued member can never match.
      foreach (EGetUserTextCharSetMask itMask in Enum.GetValues(typeof(EGetUserTextCharSetMask)).OfType<EGetUserTextCharSetMask>().Distinct())
      {
        if ((mask & itMask) != 0)
        {
          ret += GetMaskCharacters(itMask);
        }
      }

      return ret;
    }

    private string GetMaskCharacters(EGetUserTextCharSetMask mask)
    {
      switch (mask)
      {
        case EGetUserTextCharSetMask.eGetUserTextCharSetMaskNumbers:
          return "0123456789";

        case EGetUserTextCharSetMask.eGetUserTextCharSetMaskLowerCaseLetters:
          return "abcdefghijklmnopqrstuvwxyz";

        case EGetUserTextCharSetMask.eGetUserTextCharSetMaskUpperCaseLetters:
          return "ABCDEFGHIJKLMNOPQRSTUVWXYZ";

        case EGetUserTextCharSetMask.eGetUserTextCharSetMaskSpace:
          return " ";

        case EGetUserTextCharSetMask.eGetUserTextCharSetMaskPrintable:
          // Printable adds no characters; it only switches on asterisk mode as a side effect of
          // reading AllowedChars.
          IsAsteriskMode = true;
          return string.Empty;

        default:
          return string.Empty;
      }
    }

    protected void OnYesButtonPress(object sender, EventArgs e)
    {
      Hide();
      
      if (IsValidInput())
      {
        if (Closed != null)
        {
          Closed(this, _userInput, DialogResult.OK);
        }

        Hide();
      }
    }

    private bool IsValidInput()
    {
      return true;
    }

    protected void OnNoButtonPress(object sender, EventArgs e)
    {
      // Clear all text in text box:
      if (!string.IsNullOrEmpty(labelInput.Text))
      {
        // Clears both the shown text and the stored value, so Cancel then reports an empty string.
        labelInput.Text = "";
        _userInput = "";
      }

      Hide();

      if (Closed != null)
      {
        Closed(this, _userInput, DialogResult.Cancel);
      }
    }

    public  virtual void ShowContained(Control parent)
    {
      parent.Controls.Add(this);
      // Filling the parent lets the centring panel place the rounded dialog in the middle of the
      // parent's area.
      this.Dock = DockStyle.Fill;
      this.BringToFront();
      this.Focus();
    }

    private void btnToggleKeyboard_Click(object sender, EventArgs e)
    {
      // The shared keyboard is created and its language set again on every click.
      VirtualKeyboard.Instance.Create();
      VirtualKeyboard.Instance.SetLanguage();
    }
  }
}
