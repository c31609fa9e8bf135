/*
 * Shows operator accounts in a grid and lets the signed-in account add, edit or delete them
 * through modal lightbox dialogs. Setup runs only outside the designer and when authentication is
 * required. After that the control refreshes on its own Load and whenever a session starts. Each
 * refresh first sets button availability and the signed-in label from the authenticated user, then
 * rebinds the grid. Grid selection stores the chosen username in _selectedUserId, which the edit
 * and delete handlers read, and closing a details or delete-confirmation dialog rebinds the grid.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

using Zalvetor.Exodus.UI.Controls;

using Exodus.Core.UsersManagement;
using Exodus.Core.UsersManagement.Dal;
using Exodus.Controls.Utils;

namespace Exodus.UMETouch.Dialogs.UserManagement
{
    public partial class UsersList : UserControl
    {
        /// <summary>
        /// Username from the colUsername cell of the last selected row. It is null until a row is
        /// first selected, and it keeps its previous value when the selection empties or the cell
        /// is null.
        /// </summary>
        private string _selectedUserId;

        public UsersList()
        {
            InitializeComponent();

            if (DesignModeUtil.IsDesignMode())
                return;

            // When authentication is not required neither handler is attached, so the grid is
            // never filled and the buttons keep their designer state.
            if (!UsersManagment.RequireAuthentication)
                return;

            this.Load += new EventHandler(this.UsersList_Load);
            // This subscription lets the panel follow a new login even after Load has already run.
            UsersManagment.SessionManager.SessionInitialized += new EventHandler<UserDataEventArgs>(this.UserSessionManager_SessionInitialized);
        }

        private void UserSessionManager_SessionInitialized(object sender, UserDataEventArgs e)
        {
			UpdateControlByCurrentUser();
        }

        private void UsersList_Load(object sender, EventArgs e)
        {
            if (this.DesignMode)
                return;

            // Columns come only from the designer, each mapped by DataPropertyName to a UserData
            // property, so no other UserData properties appear as columns.
            this.gridUsers.AutoGenerateColumns = false;

            // Skips the first fill when the repository reports NotInitialized; a later
            // SessionInitialized event can still fill the panel.
            if (UsersRepository.Instance.State != RepositoryStates.NotInitialized)
                UpdateControlByCurrentUser();
        }

		private void UpdateControlByCurrentUser()
		{
			this.RefreshControls();
			this.RefreshData();
		}

        private void RefreshControls()
        {
            UserData currnUser = UsersManagment.SessionManager.AuthenticatedUser;

			// One permission gates adding, deleting and both import buttons, while the edit button
			// is not changed here.
			bool canEditUsersList = UsersManagment.CanEditUsersList(currnUser);
			this.btnAddUser.Enabled = canEditUsersList;
            this.btnDeleteUser.Enabled = canEditUsersList;
			this.btnGetUserDataFromServer.Enabled = canEditUsersList;
			this.btnGetUserDataFromUSB.Enabled = canEditUsersList;

            // if multy user is turn off there are no first/last name
            bool noUserNames = string.IsNullOrEmpty(currnUser.FirstName) &&
                               string.IsNullOrEmpty(currnUser.LastName);
            // For example, with UserName "op1" and empty first and last names, the format receives
            // "op1" and an empty second argument.
            if (noUserNames)
                labelCurrentUserData.Text = string.Format(Strings.UserList_CurrentUserTextFormat, currnUser.UserName, string.Empty);
            else
                labelCurrentUserData.Text = string.Format(Strings.UserList_CurrentUserTextFormat, currnUser.FirstName, currnUser.LastName);
        }

        private void RefreshData()
        {
            IList<UserData> currentUsers = null;

            // get display list acording to use
            UserData currnUser = UsersManagment.SessionManager.AuthenticatedUser;
            // Admins see every account. Role.User gets a one-item list holding only their own
            // record, fetched again by username.
            if (currnUser.Role == Role.Admin)
                currentUsers = UsersRepository.Instance.GetAllUsers().ToList();

            if (currnUser.Role == Role.User)
                currentUsers = new List<UserData> { UsersRepository.Instance.GetUser(currnUser.UserName) };

            // re-display columns
            BindingList<UserData> bindingUsers = new BindingList<UserData>(currentUsers);

            // refresh dislay
            this.gridUsers.DataSource = bindingUsers;
            this.gridUsers.Refresh();
        }

        private void btnDeleteUser_Click(object sender, EventArgs e)
        {
            // The check compares usernames, so the signed-in account is refused before any
            // confirmation appears. This notice disposes itself when closed.
            if (_selectedUserId == UsersManagment.SessionManager.AuthenticatedUser.UserName)
            {
                MessageBoxDialog cannotDeleteCurrentUser = new MessageBoxDialog();
                cannotDeleteCurrentUser.Caption = Strings.UsersManagement_VerifyUserDeletionDialogCaption;
                cannotDeleteCurrentUser.Message = Strings.UsersManagement_CannotDeleteCurrentUser;
                cannotDeleteCurrentUser.Closed += (LightboxDialog dialog, DialogResult result) =>
                {
                    dialog.Dispose();
                };
                cannotDeleteCurrentUser.ShowDialog(App.MainWindow.DialogContainer);
                return;
            }

            YesNoDialog verifyUserDeletionDialog = new YesNoDialog();
            verifyUserDeletionDialog.Caption = Strings.UsersManagement_VerifyUserDeletionDialogCaption;
            verifyUserDeletionDialog.Message = Strings.UsersManagement_VerifyUserDeletionDialogMessage;
            // The deletion runs in verifyUserDeletionDialog_Closed, which reads _selectedUserId at
            // the moment the dialog closes.
            verifyUserDeletionDialog.Closed += verifyUserDeletionDialog_Closed;
            verifyUserDeletionDialog.ShowDialog(App.MainWindow.DialogContainer);
        }

        void verifyUserDeletionDialog_Closed(LightboxDialog dialog, DialogResult result)
        {
            dialog.Dispose();
            // Only Yes deletes; any other result just disposes the dialog. Afterwards only the
            // grid is rebound, not the buttons or label.
            if (result == DialogResult.Yes)
            {
                UsersRepository.Instance.DeleteUser(_selectedUserId);
                this.RefreshData();
            }
        }

        private void btnEditUser_Click(object sender, EventArgs e)
        {
            ShowUserDetailsDialog(_selectedUserId);
        }

        void ShowUserDetailsDialog(string userId)
        {
            // The record is read again from the repository by username, rather than taken from the
            // grid row.
            UserData selectedUserData = UsersRepository.Instance.GetUser(userId);
            UserDetails dialog = new UserDetails(selectedUserData);
            dialog.ShowDialog(App.MainWindow.DialogContainer);
            dialog.Closed += userDetailsDialog_Closed;
        }

        private void btnAddUser_Click(object sender, EventArgs e)
        {
            UserDetails dialog = new UserDetails();
            dialog.ShowDialog(App.MainWindow.DialogContainer);
            dialog.Closed += userDetailsDialog_Closed;
        }

        void userDetailsDialog_Closed(LightboxDialog dialog, DialogResult result)
        {
            dialog.Dispose();
            // The grid is rebound whatever the result, so a cancelled dialog still triggers a
            // reload.
            this.RefreshData();
        }

        private void gridUsers_SelectionChanged(object sender, EventArgs e)
        {
            if (this.gridUsers.SelectedRows.Count > 0)
            {
                // MultiSelect is off and selection is by full row, so index 0 is the single
                // selected row.
                object value = this.gridUsers.SelectedRows[0].Cells["colUsername"].Value;
                if (value != null)
                    _selectedUserId = value.ToString();
            }
        }
    }
}
