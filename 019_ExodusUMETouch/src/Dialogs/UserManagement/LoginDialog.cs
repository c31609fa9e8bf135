/*
 * Runs the login step of the touch UI. The Load handler wires the field events, sets the length
 * limits and, when a user is already authenticated, fills in that username and moves focus to the
 * password. The panel's No button and Enter in the password field both call Login. Login asks the
 * session manager whether the username may log in, then opens a session and closes the dialog only
 * on success. A static bring-to-front flag is raised in ShowDialog and cleared in OnClose, so
 * those two overrides must stay paired.
 */
using Zalvetor.Exodus.UI.Controls;
using Exodus.Core;
using Exodus.Core.UsersManagement;
using System;
using System.Windows.Forms;

namespace Exodus.UMETouch.Dialogs.UserManagement
{
    public partial class LoginDialog : LightboxDialog
    {
        /// <summary>
        /// Applied in the Load handler to both fields, overriding the designer's MinLength of 2 and
        /// MaxLength of 0.
        /// </summary>
        const int MIN_LENGTH = 3;
        const int MAX_LENGTH = 20;

        #region Construction
        public LoginDialog()
        {
            InitializeComponent();

            // The on-screen keyboard button is hidden on the two workstation hardware types and
            // shown on every other type.
            yesNoKeyboardButtonsPanel1.ButtonKeyboardVisible = HardwareDescriptor.HardwareType != Exodus.Types.HardwareType.Professional_SpringboardWorkstation &&
                                                              HardwareDescriptor.HardwareType != Exodus.Types.HardwareType.Professional_ForensicWorkstation;
            Load += LoginDialog_Load;
        }

        void LoginDialog_Load(object sender, EventArgs e)
        {
            Select();
            Focus();

            SuspendLayout();

            // Runs while layout is suspended, so the resized controls are laid out once, on
            // ResumeLayout.
            AdaptResolutions();

            ResumeLayout();
            propUsername.Select();
            propUsername.Focus();

            propUsername.InputTextChanged += propUsername_TextChanged;
            propUsername.KeyEnterPressed += propUsername_KeyEnterPressed;
            propPassword.KeyEnterPressed += propPassword_KeyEnterPressed;

            propUsername.MinLength = MIN_LENGTH;
            propUsername.MaxLength = MAX_LENGTH;

            propPassword.MinLength = MIN_LENGTH;
            propPassword.MaxLength = MAX_LENGTH;

            // This dialog pops when one of: locked screen, switch user, first run.
            // During lock screen the current user info is pre-filled (username and user's fullname).
            if (UsersManagment.SessionManager.AuthenticatedUser != null)
            {
                ShowInfo(string.Format(Strings.LoginDialog_LockScreenHelp, UsersManagment.SessionManager.AuthenticatedUser.FirstName, UsersManagment.SessionManager.AuthenticatedUser.LastName));

                propUsername.InputText = UsersManagment.SessionManager.AuthenticatedUser.UserName;
                // The username is already filled in on a locked screen, so the user only has to
                // type the password.
                propPassword.Focus();
            }

            yesNoKeyboardButtonsPanel1.OpenKeyboard();
        }

        #endregion

        #region Overrides
        public override void ShowDialog(Control parent)
        {
            base.ShowDialog(parent);

            LightboxDialog.DontAllowBringToFront = true;
        }
        #endregion

        #region Event Handlers

        void propPassword_KeyEnterPressed(object sender, EventArgs e)
        {
            // The login button is enabled only once the username reaches MinLength, so Enter in
            // the password field cannot skip that check.
            if (yesNoKeyboardButtonsPanel1.ButtonNoEnabled)
            {
                Login();
            }
        }

        void propUsername_KeyEnterPressed(object sender, EventArgs e)
        {
            propPassword.Select();
            propPassword.Focus();
        }

        void propUsername_TextChanged(object sender, EventArgs e)
        {
            // Example: with MIN_LENGTH 3, typing "ab" keeps the login button disabled and "abc"
            // enables it.
            yesNoKeyboardButtonsPanel1.ButtonNoEnabled = (propUsername.InputText.Length >= propUsername.MinLength);
        }

        private void AdaptResolutions()
        {
            // Calls run from the outermost container inward, and each call passes the parent its
            // controls are adapted against.
            LowResSupport.AdaptAnchoredLocationsAndSizes(new Control[]
            {
                roundedDialogLogin,
            }, this);

            LowResSupport.AdaptAnchoredLocationsAndSizes(new Control[]
            {
                panelTextFields,
                yesNoKeyboardButtonsPanel1,
            }, roundedDialogLogin);

            LowResSupport.AdaptAnchoredLocationsAndSizes(new Control[]
            {
                labelInstructions,
                panelMessage,
                propUsername,
                propPassword,
            }, panelTextFields);

            LowResSupport.AdaptRoundedCorners(new IControlWithRoundedCorners[]
            {
                roundedDialogLogin
            });

            LowResSupport.AdaptRoundedDialogsTitleHeight(new RoundedDialog[]
            {
                roundedDialogLogin,
            });
        }

        private void ButtonLoginClicked(object sender, EventArgs e)
        {
            Login();
        }

        private void ButtonExitClicked(object sender, EventArgs e)
        {
            App.MainWindow.Close();
        }

        private void Login()
        {
            // A username rejected here gets the mismatch error, and its password is never checked.
            if (UsersManagment.SessionManager.IsValidForLogin(propUsername.InputText))
            {
                if (! UsersManagment.SessionManager.OpenUserSession(propUsername.InputText, propPassword.InputText))
                {
                    // The dialog stays open after a failed password, so the user can try again.
                    ShowError(Strings.LoginDialog_AuthenticationFailedMessage);
                    return;
                }

                Close();
            }
            else
            {
                ShowError(Strings.LoginDialog_UsernameDoesntMatchCurrentUser);
            }
        }

        private void ShowError(string errorMsg)
        {
            labelMessage.Text = errorMsg;
            labelMessage.ForeColor = System.Drawing.Color.Red;
        }

        private void ShowInfo(string infoMsg)
        {
            labelMessage.Text = infoMsg;
            labelMessage.ForeColor = System.Drawing.Color.Black;
        }
        #endregion

        protected override void OnClose()
        {
            // Clears the flag raised in ShowDialog before the base close runs.
            LightboxDialog.DontAllowBringToFront = false;

            base.OnClose();
        }

        private void LoginDialog_OnEnter(object sender, EventArgs e)
        {
            // Entering the dialog returns focus to the username, even on a locked screen where
            // Load had moved it to the password.
            propUsername.Select();
            propUsername.Focus();
        }
    }
}
