/*
 * Asks the operator for a line of text in a pop-up and reports it back with OK or Cancel. The
 * caller sets the length limits, Mask, AdditionalChars and the default text, then calls
 * ShowContained, which places the control in a WindowsFormsHost shown by a PopUp. On Load those
 * settings are copied into the InputTextBox, so they must be set before the control loads. The Yes
 * and No buttons both go through Close, which shuts the pop-up, disposes the host and raises
 * Closed with _userInput and the result.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Integration;

using Exodus.Controls.Dialogs;
using Exodus.Core;
using Exodus.Types;
using Zalvetor.Exodus.UI.Controls;



namespace Exodus.UMETouch
{
  public partial class UserTextDialog : UserControl
  {
    /// <summary>
    /// Both limits stay 0 until a positive value is set, and 0 is passed on to the input box
    /// unchanged.
    /// </summary>
    private int _minLength;
    private int _maxLength;
    private string _minLengthError;
    private string _maxLengthError;
    /// <summary>
    /// Starts as the default text. OK replaces it with the typed text and Cancel empties it, so
    /// Closed always reports this field.
    /// </summary>
    private string _userInput;
    private readonly WindowsFormsHost _winformsHost;
    private readonly PopUp _popup;


    /// <summary>
    /// event delegate
    /// </summary>
    public delegate void CloseHandler(Control dialog, string input, DialogResult result);

    /// <summary>
    /// Minimal string size getter/setter - set only if the
    /// value is greater then 0.
    /// </summary>
    public int MinLength
    {
      get { return _minLength; }
      set
      {
        // Zero or negative values are ignored and the previous limit is kept, so once set the
        // limit cannot be put back to 0 through this property.
        if (value > 0)
        {
          _minLength = value;
        }
      }
    }

    /// <summary>
    /// Maximal string size getter/setter - set only if the
    /// value is greater then 0.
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

    /// <summary>
    /// RoundedDialog size getter/setter
    /// </summary>
    public int RoundDialogWidth
    {
      get { return roundedDialog1.Width; }
      set { roundedDialog1.Width = value; }
    }

    /// <summary>
    /// RoundedDialog caption getter/setter
    /// </summary>
    public string Caption
    {
      get { return labelCaption.Text; }
      set { labelCaption.Text = value; }
    }

    /// <summary>
    /// Mask value holds bitwise value of checked char sets.
    /// Getter is private, the value is forwarded to the InputTextBox.
    /// </summary>
    public int Mask { private get; set; }


    /// <summary>
    /// AdditionalChars holds a custom set of allowed chars.
    /// </summary>
    public string AdditionalChars { private get; set; }


    /// <summary>
    /// String holding combined set of all allowed chars.
    /// </summary>
    public string AllowedChars
    {
      get { return CombineAllowedChars(); }
    }

    /// <summary>
    /// Gets/Sets the label holding the message
    /// </summary>
    public string Message
    {
      get { return labelMessage.Text; }
      set { labelMessage.Text = value; }
    }

    /// <summary>
    /// Default string to initialize the input to; the getter is private
    /// </summary>
    public string DefaultInputText
    {
      private get
      {
        return _userInput;
      }
      set
      {
        labelInput.Text = value;
        // Reads the text back from the control instead of storing value, so _userInput holds
        // whatever the label actually keeps.
        _userInput = labelInput.Text;
      }
    }

    /// <summary>
    /// return: MinLengthError or the default if not set internally
    /// </summary>
    public string MinLengthError
    {
      get
      {
        // A null or empty custom text is replaced by the localized default and cached. Setting an
        // empty text later falls back to the default again.
        if (string.IsNullOrEmpty(_minLengthError))
        {
          _minLengthError = Exodus.UMETouch.Strings.UserTextDialog_TextTooShort;
        }
        return _minLengthError;
      }
      set { _minLengthError = value; }
    }

    /// <summary>
    /// return: MaxLengthError or the default if not set internally
    /// </summary>
    public string MaxLengthError
    {
      get
      {
        if (string.IsNullOrEmpty(_maxLengthError))
        {
          _maxLengthError = Exodus.UMETouch.Strings.UserTextDialog_TextTooLong;
        }
        return _maxLengthError;
      }
      set { _maxLengthError = value; }
    }

    public event CloseHandler Closed;

    /// <summary>
    /// Default Constructor
    /// </summary>
    public UserTextDialog()
    {
      InitializeComponent();
      // The keyboard button is hidden only on HardwareUME10 and HardwareUFED hardware.
      yesNoKeyboardButtonsPanel1.ButtonKeyboardVisible = HardwareDescriptor.HardwareType != HardwareType.HardwareUME10 && 
                                                         HardwareDescriptor.HardwareType != HardwareType.HardwareUFED;
      _winformsHost = new WindowsFormsHost();
      _popup = new PopUp();
      // All settings reach the input box here, so properties changed after Load are not forwarded.
      Load += UserTextDialog_Load;
    }

    private void InitUserTextControl()
    {

      // Goes through the public getters, so the error texts arrive with their defaults filled in.
      labelInput.MinLength = MinLength;
      labelInput.MinLengthError = MinLengthError;

      labelInput.MaxLength = MaxLength;
      labelInput.MaxLengthError = MaxLengthError;

      labelInput.AllowedChars = AllowedChars;
      labelInput.InvalidCharErrorFormat = Exodus.UMETouch.Strings.InputTextBox_InvalidCharErrorFormat;
      labelInput.HelpTextFormat = Exodus.UMETouch.Strings.InputTextBox_HelpTextFormat;
      labelInput.InputTextChanged += labelInput_TextChanged;
      labelInput.InputText = DefaultInputText;
    }

    private void labelInput_TextChanged(InputTextBox sender, TextChangedArgs args)
    {
      // With MinLength 4, typing "abc" (length 3) disables Yes and a fourth character enables it.
      // With MinLength 0, Yes stays enabled.
      yesNoKeyboardButtonsPanel1.ButtonYesEnabled = args.NewText.Length >= MinLength;
    }

    private void UserTextDialog_Load(object sender, EventArgs e)
    {
      SuspendLayout();
      AdaptResolutions();
      InitUserTextControl();
      ResumeLayout();
    }

    private void AdaptResolutions()
    {
    }

    private string CombineAllowedChars()
    {
      string retValue = AdditionalChars;
      // Starts from AdditionalChars and appends each set whose bit is in Mask, in enum order. For
      // example, "-" plus the digit and space bits gives "-0123456789 ". If AdditionalChars is
      // null and no bit matches, the result is null.
      EGetUserTextCharSetMask mask = (EGetUserTextCharSetMask)Mask;

      // combine all allowed characters from allowed chars sets.
      foreach (EGetUserTextCharSetMask ips in Enum.GetValues(typeof(EGetUserTextCharSetMask)).OfType<EGetUserTextCharSetMask>().Distinct())
      {
        if ((mask & ips) != 0)
        {
          retValue += GetMaskCharacters(ips);
        }
      }

      return retValue;
    }

    private string GetMaskCharacters(EGetUserTextCharSetMask mask)
    {
      switch (mask)
      {
        case EGetUserTextCharSetMask.UTCSM_0_9:
          return "0123456789";
        case EGetUserTextCharSetMask.UTCSM_a_z:
          return "abcdefghijklmnopqrstuvwxyz";
        case EGetUserTextCharSetMask.UTCSM_A_Z:
          return "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
        case EGetUserTextCharSetMask.UTCSM_SPACE:
          return " ";
        case EGetUserTextCharSetMask.UTCSM_Password:
          // The password bit adds no characters but turns on asterisk mode as a side effect. This
          // happens each time AllowedChars is read.
          labelInput.IsAsteriskMode = true;
          return string.Empty;
        default:
          return string.Empty;
      }
    }

    protected void OnYesButtonPress(object sender, EventArgs e)
    {
      if (IsValidInput())
      {
        // The typed text is stored before closing so that Closed reports it with OK.
        _userInput = labelInput.InputText;
        Close(DialogResult.OK);
      }
    }

    private bool IsValidInput()
    {
      return true;
    }

    protected void OnNoButtonPress(object sender, EventArgs e)
    {
      if (!string.IsNullOrEmpty(labelInput.Text))
      {
        labelInput.Text = "";
        // Cancel reports an empty string, not the default text.
        _userInput = "";
      } 

      Close(DialogResult.Cancel);
    }

    public virtual void ShowContained(Control parent)
    {
      // Fill makes the control take the whole host area before the host is handed to the pop-up.
      Dock = DockStyle.Fill;
      _winformsHost.Child = this;
      _popup.Show(_winformsHost);
      Focus();
    }

    private void btnToggleKeyboard_Click(object sender, EventArgs e)
    {
      VirtualKeyboard.Instance.Create();
      VirtualKeyboard.Instance.SetLanguage();
    }

    private void Close(DialogResult dialogResult)
    {
      _popup.Close();

      // The control is detached from the host before the host is disposed. Closed is raised only
      // after the pop-up and host are gone.
      _winformsHost.Child = null;
      _winformsHost.Dispose();

      if (Closed != null)
      {
        Closed(this, _userInput, dialogResult);
      }
    }
  }
}
