/*
 * Initializes the user store when the page connects, then gets an operator signed in. If the store
 * reports recovery from a failed write or a reset to defaults, a message dialog is shown first,
 * and its close handler starts authentication. This makes sign-in always follow the message.
 * Authentication reports success to the state at once when a user is already signed in. Otherwise
 * it shows the login dialog and reports success on close only if a user became authenticated.
 */
using Exodus.Types;
using Exodus.Core;
using Exodus.Core.States.InitializationStates;
using Exodus.Core.UsersManagement;
using Exodus.Core.UsersManagement.Dal;
using Exodus.UMETouch.Dialogs.UserManagement;

namespace Exodus.UMETouch.Pages.UserManagement
{
    public class PageLogin : UIPageBase
    {
        private StateUserNotAuthenticated mState { get; set; }
        /// <summary>
        /// Sets no state and no caption; only the two-argument constructor does.
        /// </summary>
        public PageLogin()
        {
            InitializeComponent();
        }
        public PageLogin(MainWindow owner, StateUserNotAuthenticated state)
            : base(owner, state)
        {
            InitializeComponent();

            mState = state;
            // The caption is set at construction rather than on connect.
            _owner.Caption = Properties.Strings.PageLogin_Caption;

        }
        protected override void AdaptResolutions()
        {
            base.AdaptResolutions();
            this.Invalidate();
        }
        public override void ConnectToState()
        {
            base.ConnectToState();

            var st = UsersRepository.Instance.Initialize();

            // A repository state other than the three listed shows no dialog and starts no
            // authentication.
            switch (st)
            {
                case RepositoryStates.RecoveredFromBackup:
                    ShowMsgDialog(Properties.Strings.UsersManagement_UsersDbRecovered_Message);
                    break;
                case RepositoryStates.RestoredToDefault:
                    ShowMsgDialog(Properties.Strings.UsersManagement_UsersDbRestoredToDefault_Message);
                    break;
                case RepositoryStates.Valid:
                    TryAuthenticate();
                    break;
            }
        }
        private void TryAuthenticate()
        {
            if (UsersManagment.SessionManager.AuthenticatedUser == null)
            {
                var mLoginDilog = new LoginDialog();
                // A new dialog and subscription are created on every attempt. If the dialog closes
                // with no authenticated user, nothing reopens it here.
                mLoginDilog.Closed += mLoginDilog_Closed;
                mLoginDilog.ShowDialog(_owner.DialogContainer);
            }
            else
            {
                mState.AuthenticationSuccessful();
               
            }
        }

        /// <summary>
        /// The dialog result is ignored; success is judged only by whether the session now has an
        /// authenticated user.
        /// </summary>
        void mLoginDilog_Closed(Zalvetor.Exodus.UI.Controls.LightboxDialog dialog, System.Windows.Forms.DialogResult result)
        {
            if (UsersManagment.SessionManager.AuthenticatedUser != null)                
                mState.AuthenticationSuccessful();          
        }
        private void ShowMsgDialog(string msg)
        {
            var msgDialog = new MessageBoxDialog();
            // An empty caption leaves only the recovery message in the dialog.
            msgDialog.Caption = "";
            msgDialog.Message = msg;
            msgDialog.Closed += msgDialog_Closed;
            msgDialog.ShowDialog(_owner.DialogContainer);
        }

        void msgDialog_Closed(Zalvetor.Exodus.UI.Controls.LightboxDialog dialog, System.Windows.Forms.DialogResult result)
        {
            TryAuthenticate();
        }

        #region IContainer

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // PageLogin
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Name = "PageLogin";
            this.Size = new System.Drawing.Size(935, 534);
            this.ResumeLayout(false);

        }

        #endregion

        #endregion
    }
}
