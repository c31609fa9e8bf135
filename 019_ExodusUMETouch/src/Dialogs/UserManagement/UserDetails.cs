/*
 * Drives an add-or-edit form for one user account: the constructor picks New or Edit mode, and
 * Load fills the editors from a UserData and then hooks up their events. While the user types,
 * ValidateInput enables Yes only once the username, and the passwords when required, reach the
 * minimum length. Yes turns the editors back into a new UserData, checks the passwords and the
 * username, then creates or updates the account through UsersRepository. Changing an existing
 * password needs a Yes from a confirmation dialog first. _userConfirmedPasswordChange records that
 * answer and later decides whether Props2UserData sets a password.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Zalvetor.Exodus.UI.Controls;
using Exodus.Core.UsersManagement;
using Exodus.Core.UsersManagement.Dal;
using Exodus.UMETouch.Controls;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using static Exodus.Core.UsersManagement.UsersManagment;

namespace Exodus.UMETouch.Dialogs.UserManagement
{
    public partial class UserDetails : LightboxDialog
    {
        /// <summary>
        /// Lets a ButtonsBoardDialog label each option with its DisplayValue and no image; every
        /// item must be a PropertyInfo or the cast throws.
        /// </summary>
        private class ButtonsBoardFormatter : ITsButtonsBoardCustomFormatter
        {
            public void Format(object item, out string text, out Image image)
            {
                text = ((PropertyInfo)item).DisplayValue;
                image = null;
            }
        }

        /// <summary>
        /// One pickable option: Value is what gets stored (a role number, or 0/1 for the password
        /// flag) and DisplayValue is the text the picker shows and matches on.
        /// </summary>
        private class PropertyInfo
        {
            public int Value { get; set; }
            public string DisplayValue { get; set; }
        }

        /// <summary>
        /// Letters, period, apostrophe and space, applied only to the first and last name editors.
        /// </summary>
        private const string ALLOWED_CHARS = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ.' ";
        /// <summary>
        /// All five text editors get the same 3 to 15 character range in InitPropertiesConstrains.
        /// </summary>
        private const int MIN_LENGTH = 3;
        private const int MAX_LENGTH = 15;
        /// <summary>
        /// Written into both password fields when the account already has a hash, so they are
        /// filled, match, and pass the length check without exposing the real password.
        /// </summary>
        private const string DUMMY_PASSWORD = "12345678";

        private readonly ButtonsBoardFormatter _buttonsBoardFormatter = new ButtonsBoardFormatter();
        /// <summary>
        /// Set only by the confirmation dialog's Yes; once true, the prompt stops appearing and
        /// Props2UserData will set the typed password in Edit mode.
        /// </summary>
        private bool _userConfirmedPasswordChange;
        /// <summary>
        /// Blocks a second prompt while the first is open; set before showing the prompt from focus
        /// and cleared when any prompt closes.
        /// </summary>
        private bool _waitingForUserConfirmation;

        /// <summary>
        /// Matches display text case-insensitively; SingleOrDefault returns null when nothing
        /// matches and throws when two options share a text.
        /// </summary>
        private Func<IEnumerable<PropertyInfo>, string, PropertyInfo> FindByDisplayValue =
            (allProps, displayName) =>
            {
                return allProps.Where(prop => string.Compare(prop.DisplayValue, displayName, true) == 0).SingleOrDefault();
            };


        private enum Actions
        {
            Edit,
            New
        }

        public enum UserRoles
        {
            User,
            Admin
        }


        private Actions Action { get; set; }
        private UserData _originalUserData;

        /// <summary>
        /// The list order follows UserRoles, so UserData2Props can index this list directly by a
        /// role's numeric value.
        /// </summary>
        private List<PropertyInfo> _userTypes = new List<PropertyInfo>
        {
            new PropertyInfo {Value = (int) UserRoles.User, DisplayValue = Strings.UserDetails_UserRoles_User},
            new PropertyInfo {Value = (int) UserRoles.Admin, DisplayValue = Strings.UserDetails_UserRoles_Admin}
        };



        /// <summary>
        /// Value 1 means a password is required; Props2UserData tests for exactly 1.
        /// </summary>
        private List<PropertyInfo> _requirePasswordOptions = new List<PropertyInfo>
        {
            new PropertyInfo {Value = 0, DisplayValue = Strings.FalseString},
            new PropertyInfo {Value = 1, DisplayValue = Strings.TrueString}
        };



        public UserDetails()
            : this(null)
        {
        }

        /// <summary>
        /// A null userData means New mode with an empty UserData as the starting point; otherwise
        /// the given object is kept as the original for Edit.
        /// </summary>
        public UserDetails(UserData userData)
        {
            InitializeComponent();
            Load += UserDetails_Load;

            if (userData != null)
            {
                Action = Actions.Edit;
                _originalUserData = userData;
            }
            else
            {
                Action = Actions.New;
                _originalUserData = new UserData();
            }
        }

        /// <summary>
        /// The order matters: constraints are applied before the fields are filled, and the text
        /// handlers are attached only after filling. That keeps the dummy password written by
        /// UserData2Props away from propPassword_TextChanged, which in Edit mode would ask to
        /// confirm a password change. ValidateInput then runs once by hand because no handler ran
        /// during the fill.
        /// </summary>
        private void InitializeUserDetailsControls(UserData userData)
        {

            propUserType.ButtonChangeClicked += propUserType_ButtonChangeClicked;
            propRequirePassword.ButtonChangeClicked += propRequirePassword_ButtonChangeClicked;
            InitPropertiesConstrains();
            UserData2Props(userData);
            RegisterPropertiesToEvents();
            ValidateInput();

            // In Edit mode the username is read-only, so focus starts on the first name instead.
            if (Action == Actions.Edit) propFirstName.Focus();
            else propUsername.Focus();
        }

        /// <summary>
        /// Enter walks the fields in form order, from username to first name, last name, password
        /// and confirmation.
        /// </summary>
        void RegisterPropertiesToEvents()
        {
            propPassword.InputTextChanged += propPassword_TextChanged;
            propConfirmPassword.InputTextChanged += propConfirmPassword_TextChanged;
            propUsername.InputTextChanged += propUsername_TextChanged;
            propUsername.KeyEnterPressed += propUsername_KeyEnterPressed;
            propFirstName.KeyEnterPressed += propFirstName_KeyEnterPressed;
            propLastName.KeyEnterPressed += propLastName_KeyEnterPressed;
            propPassword.KeyEnterPressed += propPassword_KeyEnterPressed;
        }

        /// <summary>
        /// True only for an edited account that already requires a password, before any
        /// confirmation was given and while no prompt is open.
        /// </summary>
        bool ShouldShowConfirmPasswordChangeDialog
        {
            get { return Action == Actions.Edit 
                        && _originalUserData.PasswordRequired 
                        && !_userConfirmedPasswordChange 
                        && !_waitingForUserConfirmation; }
        }

        private void propPassword_KeyEnterPressed(object sender, EventArgs e)
        {
            propConfirmPassword.Focus();
        }

        private void propLastName_KeyEnterPressed(object sender, EventArgs e)
        {
            // The password field is skipped when it is disabled, which happens when no password is
            // required.
            if (propPassword.Enabled)
            {
                propPassword.Focus();
            }
        }

        private void propFirstName_KeyEnterPressed(object sender, EventArgs e)
        {
            propLastName.Focus();
        }

        private void propUsername_KeyEnterPressed(object sender, EventArgs e)
        {
            propFirstName.Focus();
        }

        void InitPropertiesConstrains()
        {
            // Edit mode keeps the username fixed because UpdateDatabase and ValidateUserData key
            // the account on the original name.
            propUsername.ReadOnly = Action == Actions.Edit;
            propFirstName.AllowedChars = propLastName.AllowedChars = ALLOWED_CHARS;
            propFirstName.HelpTextFormat = propLastName.HelpTextFormat = Strings.InputTextBox_HelpTextFormat;
            propFirstName.InvalidCharErrorFormat = propLastName.InvalidCharErrorFormat = Strings.InputTextBox_InvalidCharErrorFormat;
            propUsername.MinLength = propFirstName.MinLength = propLastName.MinLength = propPassword.MinLength = propConfirmPassword.MinLength = MIN_LENGTH;
            propUsername.MaxLength = propFirstName.MaxLength = propLastName.MaxLength = propPassword.MaxLength = propConfirmPassword.MaxLength = MAX_LENGTH;
            propUsername.InputTextBox.MaxLengthError = propFirstName.InputTextBox.MaxLengthError = propLastName.InputTextBox.MaxLengthError = propPassword.InputTextBox.MaxLengthError = propConfirmPassword.InputTextBox.MaxLengthError = Strings.UserTextDialog_TextTooLong;
        }

        void propPassword_GotFocus(object sender, EventArgs e)
        {
            if (ShouldShowConfirmPasswordChangeDialog)
            {
                _waitingForUserConfirmation = true;
                ShowConfirmPasswordChangeDialog();
            }
        }

        void propUsername_TextChanged(object sender, EventArgs e)
        {
            ValidateInput();
        }

        /// <summary>
        /// Checks only lengths, not characters or matching, to decide whether Yes is enabled. With
        /// a username of "ab" (2 &lt; 3) Yes stays off; with "abc" and a required password, both
        /// password fields need at least 3 characters too.
        /// </summary>
        void ValidateInput()
        {
            bool isEnabled = false;
            isEnabled = propUsername.InputText.Length >= propUsername.MinLength;
            
            // The requirement is read from the picker's current text rather than from the stored
            // UserData, so a change made in this dialog counts right away.
            var passwordRequired = propRequirePassword.PropertyValue == Strings.TrueString;
            if (passwordRequired)
            {
                isEnabled &= propPassword.InputText.Length >= propPassword.MinLength &&
                             propConfirmPassword.InputText.Length >= propConfirmPassword.MinLength;                
            }
            
            yesNoKeyboardButtonsPanel1.ButtonYesEnabled = isEnabled;
        }

        void UserDetails_Load(object sender, EventArgs e)
        {
            // Layout is suspended while the controls are filled and resized so that it runs once
            // at the end.
            SuspendLayout();
            InitializeUserDetailsControls(_originalUserData);
            AdaptResolutions();
            ResumeLayout();
        }

        /// <summary>
        /// Adapts each level inside the one that holds it, from the dialog in the form, to the
        /// panels in the dialog, to the table and the buttons in their panels, before fixing
        /// corners and title height.
        /// </summary>
        void AdaptResolutions()
        {
            LowResSupport.AdaptAnchoredLocationsAndSizes(new Control[] { roundedDialogUserDetails }, this);
            LowResSupport.AdaptAnchoredLocationsAndSizes(new Control[] { panelProperties, panelButtons }, roundedDialogUserDetails);
            LowResSupport.AdaptAnchoredLocationsAndSizes(new Control[] { tableProperties }, panelProperties);
            LowResSupport.AdaptAnchoredLocationsAndSizes(new Control[] { yesNoKeyboardButtonsPanel1 }, panelButtons);
            LowResSupport.AdaptRoundedCorners(new IControlWithRoundedCorners[] { roundedDialogUserDetails });
            LowResSupport.AdaptRoundedDialogsTitleHeight(new[] { roundedDialogUserDetails });
        }

        void UserData2Props(UserData toEdit)
        {
            // The role's numeric value indexes _userTypes, so Role values must line up with
            // UserRoles (User 0, Admin 1); any other value makes the list indexer throw.
            int intRole = (int) toEdit.Role;
            propUserType.PropertyValue = _userTypes[intRole].DisplayValue;
            // Only an authenticated admin may change the role; everyone else sees the picker
            // disabled.
            if (SessionManager.AuthenticatedUser.Role != Role.Admin)
            {
                propUserType.Disabled = true;
            }

            propUsername.InputText = toEdit.UserName;
            propFirstName.InputText = toEdit.FirstName;
            propLastName.InputText = toEdit.LastName;
            UpdatePasswordFieldsUponUserSelection(toEdit.PasswordRequired);
            if (!string.IsNullOrEmpty(toEdit.PasswordHash))
            {
                propPassword.InputText = propConfirmPassword.InputText = DUMMY_PASSWORD;
            }
        }

        /// <summary>
        /// Builds a new UserData from the editors instead of changing _originalUserData, so a
        /// failed validation leaves the original untouched. Both lookups expect the pickers to show
        /// one of the listed texts.
        /// </summary>
        UserData Props2UserData()
        {
            var modifiedUserData = new UserData();
            modifiedUserData.FirstName = propFirstName.InputText;
            modifiedUserData.LastName = propLastName.InputText;
            modifiedUserData.UserName = propUsername.InputText;
            modifiedUserData.Role =(Role) FindByDisplayValue(_userTypes, propUserType.PropertyValue).Value;
            modifiedUserData.PasswordRequired = FindByDisplayValue(_requirePasswordOptions, propRequirePassword.PropertyValue).Value == 1; 

            // The typed password is used for new accounts, for accounts that had no password, or
            // after the change was confirmed. An edited account that already had a password and
            // whose change was never confirmed gets no SetPassword call, so the dummy text is
            // never stored.
            bool shouldUpdatePasssword = _userConfirmedPasswordChange || Action == Actions.New || !_originalUserData.PasswordRequired;
            if (modifiedUserData.PasswordRequired)
            {
                if (shouldUpdatePasssword)
                {
                    modifiedUserData.SetPassword(propPassword.InputText);
                }
            }

            return modifiedUserData;
        }

        /// <summary>
        /// Both fields empty counts as valid, and so does an exact, case-sensitive match; a
        /// mismatch shows a message box and returns false.
        /// </summary>
        bool ValidatePasswords()
        {
            bool retVal = true;
            if (!string.IsNullOrEmpty(propPassword.InputText) ||
                !string.IsNullOrEmpty(propConfirmPassword.InputText))
            {
                if (propPassword.InputText != propConfirmPassword.InputText)
                {
                    new MessageBoxDialog
                        {
                            Message = Strings.UserDetails_PasswordsDontMatch_Message,
                            Caption = Strings.UserDetails_PasswordsDontMatch_Caption
                        }.ShowDialog(App.MainWindow.DialogContainer);
                    retVal = false;
                }
            }
            return retVal;
        }

        void propUserType_ButtonChangeClicked(object sender, EventArgs e)
        {
            // Users may not change their own role; the check compares usernames with the signed-in
            // user and stops before the picker opens.
            var isCurrentUserBeingEdited = _originalUserData.UserName == SessionManager.AuthenticatedUser.UserName;
            if (isCurrentUserBeingEdited)
            {
                new MessageBoxDialog
                    {
                        Caption = Strings.UserDetails_CantModifyUserType_Caption,
                        Message = Strings.UserDetails_CantModifyUserType_Message
                    }.ShowDialog(App.MainWindow.DialogContainer); 
                return;
            }
            PropertyInfo currentlySelectedByUserVisibleProperty = FindByDisplayValue(_userTypes, propUserType.PropertyValue);
            // IndexOf returns -1 when the shown text matched no option, which
            // ShowPropertyEditorDialog treats as no preselection.
            int indexOfSelectedUserType = _userTypes.IndexOf(currentlySelectedByUserVisibleProperty);
            ShowPropertyEditorDialog(Strings.UserDetails_SelectUserTypeDialog_Caption, _userTypes, DialogSelectUserTypeClosed, indexOfSelectedUserType);
        }

        void propRequirePassword_ButtonChangeClicked(object sender, EventArgs e)
        {
            PropertyInfo currentlySelectedByUserVisibleProperty = FindByDisplayValue(_requirePasswordOptions, propRequirePassword.PropertyValue);
            int indexOfSelectedProperty = _requirePasswordOptions.IndexOf(currentlySelectedByUserVisibleProperty);
            ShowPropertyEditorDialog(Strings.UserDetails_RequirePasswordOptionsDialog_Caption, _requirePasswordOptions, DialogSelectRequirePasswordOptionClosed, indexOfSelectedProperty);
        }

        /// <summary>
        /// The close handler is attached before ShowDialog so it sees the selection the user made;
        /// the handler applies the choice, not this method.
        /// </summary>
        void ShowPropertyEditorDialog(string caption, List<PropertyInfo> options, LightboxDialog.CloseHandler onClose, int selectedItemIndex)
        {
            var dialog = new ButtonsBoardDialog(options, _buttonsBoardFormatter, caption);
            if (selectedItemIndex >= 0)
            {
                dialog.Select(options[selectedItemIndex]);
            }

            dialog.Closed += onClose;
            dialog.ShowDialog(App.MainWindow.DialogContainer);
        }

        void ButtonNoClicked(object sender, EventArgs e)
        {
            Close();
        }

        void ButtonYesClicked(object sender, EventArgs e)
        {
            // The UserData is built before validation, and a password may already be set on it,
            // but nothing reaches the repository unless ValidateUserData passes.
            UserData modifiedUserData = Props2UserData();
            if (ValidateUserData(modifiedUserData.UserName))
            {
                UpdateDatabase(modifiedUserData);
                Close();
            }
        }

        /// <summary>
        /// New creates a record; Edit updates the record found by the original username, and the
        /// assert checks that the name stayed the same.
        /// </summary>
        void UpdateDatabase(UserData modified)
        {
            if (Action == Actions.New)
            {
                UsersRepository.Instance.CreateUser(modified);
            }

            if (Action == Actions.Edit)
            {
                Trace.Assert(_originalUserData.UserName == modified.UserName, "Username can't be changed in Edit mode");
                UsersRepository.Instance.UpdateUser(_originalUserData.UserName, modified);
            }
        }

        /// <summary>
        /// Passwords are checked first, so a mismatch is reported even if the username is taken.
        /// New mode rejects existing usernames and returns focus to that field. Edit mode passes
        /// only if the username is unchanged, with no message.
        /// </summary>
        bool ValidateUserData(string modifiedUserName)
        {
            if (!ValidatePasswords())
            {
                return false;
            }

            if (Action == Actions.New)
            {
                if (UsersRepository.Instance.UserExists(modifiedUserName))
                {
                    ShowUserAlreadyExistsDialog();
                    propUsername.Focus();
                    return false;
                }
                return true;
            }
            if (Action == Actions.Edit)
            {
                return _originalUserData.UserName == modifiedUserName;               
            }

            Trace.Fail("UserDetails.ValidateUserData Invalid scenario");
            return false;
        }

        void ShowUserAlreadyExistsDialog()
        {
            new MessageBoxDialog
                {
                    Caption = Strings.UserDetails_UserAlreadyExists_Caption,
                    Message = Strings.UserDetails_UserAlreadyExists_Message
                }.ShowDialog(App.MainWindow.DialogContainer);

        }

        void DialogSelectUserTypeClosed(LightboxDialog dialog, System.Windows.Forms.DialogResult result)
        {
            var buttonsBoardDialog = ((ButtonsBoardDialog)dialog);
            // An empty selection, for example after dismissing the board, leaves the current role
            // unchanged; otherwise the first selected item wins.
            if (buttonsBoardDialog.SelectedItems.Count == 0) return;

            propUserType.PropertyValue = ((PropertyInfo)buttonsBoardDialog.SelectedItems[0]).DisplayValue;            
        }

        void DialogSelectRequirePasswordOptionClosed(LightboxDialog dialog, System.Windows.Forms.DialogResult result)
        {
            var buttonsBoardDialog = ((ButtonsBoardDialog)dialog);
            if (buttonsBoardDialog.SelectedItems.Count == 0) return;
            var selectedPropertyInfo = (PropertyInfo)buttonsBoardDialog.SelectedItems[0];
            propRequirePassword.PropertyValue = selectedPropertyInfo.DisplayValue;
            // The updated text is read back so the password editors follow the new choice at once.
            var isPasswordRequired = propRequirePassword.PropertyValue == Strings.TrueString;
            UpdatePasswordFieldsUponUserSelection(isPasswordRequired);
        }

        /// <summary>
        /// Sets the picker text, turns both password editors on or off together, moves focus to the
        /// password when one is required, and recomputes the Yes button state.
        /// </summary>
        void UpdatePasswordFieldsUponUserSelection(bool isPasswordRequired)
        {
            propRequirePassword.PropertyValue = isPasswordRequired ? bool.TrueString : bool.FalseString;
            propPassword.Enabled = isPasswordRequired;
            propConfirmPassword.Enabled = propPassword.Enabled;
            if (isPasswordRequired)
            {
                propPassword.Focus();
            }
            ValidateInput();
        }

        /// <summary>
        /// The confirmation field re-checks lengths but never triggers the change prompt; only the
        /// main password field does.
        /// </summary>
        void propConfirmPassword_TextChanged(object sender, EventArgs e)
        {
            ValidateInput();
        }

        /// <summary>
        /// In Edit mode, the first edit of an existing password opens the confirmation prompt
        /// instead of validating; once confirmed, later edits only validate.
        /// </summary>
        void propPassword_TextChanged(object sender, EventArgs e)
        {
            if (ShouldShowConfirmPasswordChangeDialog)
            {
                ShowConfirmPasswordChangeDialog();
            }
            else
            {
                ValidateInput();
            }
        }

        /// <summary>
        /// A Yes empties both password fields so the dummy text cannot be mixed with what the user
        /// types next; any other result leaves the change unconfirmed so the prompt can appear
        /// again.
        /// </summary>
        void confirmPasswordChangeDialog_Closed(LightboxDialog dialog, System.Windows.Forms.DialogResult result)
        {
            _userConfirmedPasswordChange = result == System.Windows.Forms.DialogResult.Yes;
            if(_userConfirmedPasswordChange)
            {
                propPassword.InputText = propConfirmPassword.InputText = string.Empty;
            }

            _waitingForUserConfirmation = false;
        }

        /// <summary>
        /// Shown modally on the main dialog container; the Closed handler records the answer and
        /// releases _waitingForUserConfirmation.
        /// </summary>
        void ShowConfirmPasswordChangeDialog()
        {
            var confirmPasswordChangeDialog = new YesNoDialog
            {
                Caption = Strings.UserDetails_ConfirmPaswordChange_Caption,
                Message = Strings.UserDetails_ConfirmPaswordChange_Message
            };
            confirmPasswordChangeDialog.Closed += confirmPasswordChangeDialog_Closed;
            confirmPasswordChangeDialog.ShowDialog(App.MainWindow.DialogContainer);
        }
    }
}
