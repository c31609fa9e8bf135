/*
 * Shows a challenge code and checks the typed activation code after every edit. Activate is
 * enabled only once the code is complete, uppercase hex and accepted by ActivationCode. Callers
 * set ChallengeCode, and optionally an error message, before showing the dialog. After it closes
 * with OK, which buttonActivate returns, they read ActivationCodeString. Errors appear as a
 * balloon tip, and _toolTipShown records whether one is up so that an incomplete code hides it
 * again.
 */
using System;
using System.Windows.Forms;
using Zalvetor.Exodus.Activation;

namespace Exodus.UMETouch
{
    public partial class ActivationDialog : Form
    {
        private ChallengeCode _challengeCode;
        /// <summary>
        /// Set on each failed check and cleared only when the mask becomes incomplete again.
        /// </summary>
        private bool _toolTipShown;

        public ActivationDialog()
        {
            InitializeComponent();
            // Starts with the manual-activation instruction until a caller reports an
            // automatic-activation failure.
            ClearAutomaticActivationErrorMessage();
        }

        public void ClearAutomaticActivationErrorMessage()
        {
            labelInstruction.Text = Strings.ActivationDialog_ManualActivationText;
        }

        public void SetAutomaticActivationErrorMessage(string value)
        {
            // Fills the format resource with the failure message and the application name, in that
            // order.
            labelInstruction.Text = String.Format(Strings.ActivationDialog_AutoActivationText, value, App.GetApplicationName());
        }

        public ChallengeCode ChallengeCode
        {
            set
            {
                _challengeCode = value;
                // A null value throws here, since ToString is called on it.
                textBoxChallengeCode.Text = _challengeCode.ToString();
            }
        }

        public String ActivationCodeString
        {
            get
            {
                // Because the box uses ExcludePromptAndLiterals, this holds only the typed
                // characters, without mask literals or prompt characters.
                return textBoxActivationCode.Text;
            }
        }

        private static bool IsValidHexString(String s)
        {
            // Only uppercase A-F count, so "a" fails, and an empty string yields true.
            foreach (char c in s)
            {
                if ((c < '0' || c > '9') &&
                    (c < 'A' || c > 'F'))
                    return false;
            }
            return true;
        }

        private void textBoxActivationCode_TextChanged(object sender, EventArgs e)
        {
            if (!textBoxActivationCode.MaskCompleted)
            {
                // activation code not complete => disable OK button
                if (_toolTipShown)
                {
                    toolTipError.Hide(textBoxChallengeCode);
                    _toolTipShown = false;
                }
                buttonActivate.Enabled = false;
                return;
            }
            else
            {
                // activation code is complete => verify activation code
                if (!IsValidHexString(textBoxActivationCode.Text))
                {
                    // activation code has invalid characters => show tooltip and disable OK button
                    toolTipError.ToolTipTitle = Strings.ActivationDialog_toolTipErrorTitle;
                    toolTipError.Show(Strings.ActivationDialog_toolTipErrorText_BadCharacter, textBoxChallengeCode);
                    _toolTipShown = true;
                    buttonActivate.Enabled = false;
                    return;
                }
                // activation code has valid characters
                try
                {
                    // The instance is discarded, since building it only runs the check. Exceptions
                    // other than the caught one propagate out of this handler.
                    new ActivationCode(textBoxActivationCode.Text);
                }
                catch (ActivationCodeErrorDetectionException)
                {
                    // error detection code is wrong => show tooltip and disable OK button
                    toolTipError.ToolTipTitle = Strings.ActivationDialog_toolTipErrorTitle;
                    toolTipError.Show(Strings.ActivationDialog_toolTipErrorText_ErrorDetected, textBoxChallengeCode);
                    _toolTipShown = true;
                    buttonActivate.Enabled = false;
                    return;
                }
                // error detection code is correct => enable OK button
                buttonActivate.Enabled = true;
                return;
            }
        }
    }
}
