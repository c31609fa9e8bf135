using System.Windows.Forms;
using System.Diagnostics;
using System;

using Exodus.Core.UsersManagement.Dal;

using EventHandlerUserData = System.EventHandler<Exodus.Core.UsersManagement.Dal.UserDataEventArgs>;


namespace Exodus.Core.UsersManagement.Session {
    public class UserSessionManager {
        private UserSession _activeSession = null;
        private Timer _timerSessionTimeout = null;

        public event EventHandlerUserData SessionInitialized;
        public event EventHandlerUserData SessionExpired;

        public UserSessionManager() {
            LastExpiredUserSession = null;
            SessionTimeout = Exodus.Core.Properties.Settings.Default.LoginSessionTimeout;

            InitTimerSessionTimeout();
        }

        private void InitTimerSessionTimeout() {
            _timerSessionTimeout = new Timer();
            _timerSessionTimeout.Interval = (int)SessionTimeout.TotalMilliseconds;
            _timerSessionTimeout.Tick += new EventHandler(_timerSessionTimeout_Tick);
        }

        private void _timerSessionTimeout_Tick(object sender, EventArgs e) {
            CloseUserSession();
        }

        /// <summary>
        /// If the session was initialized (if someone is logged-in), this method will 
        /// restart the session time (delay the session closing).
        /// The method does nothing, if the session is null.
        /// </summary>
        public void IndicateUserActivity() {
            if (_activeSession != null) {
                _timerSessionTimeout.Stop();
                _timerSessionTimeout.Start();
            }
        }

        /// <summary>
        /// This method removes the active session. If none exists - does nothing.
        /// </summary>
        public void CloseUserSession() {
            if (_activeSession == null) {
                return;
            }

            LastExpiredUserSession = _activeSession.UserData;
            _timerSessionTimeout.Stop();
            _activeSession = null;

            if (SessionExpired != null) {
                // If the SenderOfEvent is null => this is not a sender value => there's (probably) no valid activeSession
                // In fact, I don't pass a valid sender value because there is already LastExpiredUserSession in the args.
                SessionExpired(/*SenderOfEvent = */_activeSession, new UserDataEventArgs(LastExpiredUserSession));
            }
        }

        public TimeSpan SessionTimeout { get; set; }

        public UserData LastExpiredUserSession { get; private set; }

        /// <summary>
        /// A use case of this method is opening the user session with the Exodus entry user, 
        /// so that exodus will be able to create new cases with the Exodus entry UserName as its UserName.
        /// </summary>
        /// <returns></returns>
        public bool OpenUserSession() {
            var systemUser = new UserData() { UserName = "System", Role = Role.User };
            _activeSession = new UserSession(systemUser);
            return true;
        }

        /// <summary>
        /// Opens new (live) user session (with a valid user).
        /// </summary>
        /// <param name="username">The user name of a valid user.</param>
        /// <param name="password">The user password (unencrypted) of a valid user.</param>
        /// <returns>True in case of success, false otherwise</returns>
        public bool OpenUserSession(string username, string password) {
            Trace.Assert(_activeSession == null, "User session already initialized!");
            UserData dataOfValidUser;
            if (!UsersRepository.Instance.TryAuthenticate(username, password, out dataOfValidUser)) {
                return false;
            }

            _activeSession = new UserSession(dataOfValidUser);

            if (SessionInitialized != null) {
                SessionInitialized(/*sender = */_activeSession, new UserDataEventArgs(dataOfValidUser));
            }
            
            _timerSessionTimeout.Start();

            return true;
        }

        /// <summary>
        /// Answers with true if the user is allowed to login to Exodus ("real" login, not the anonymous login):
        /// 1. Is "logged-in" to exodus via admin or via as the 'owner' of the expired session.
        /// </summary>
        /// <param name="userName"></param>
        /// <returns></returns>
        /// <remarks>This method is not about login validation for a short scan, 
        /// but about the user login to Exodus.</remarks>
        public bool IsValidForLogin(string userName) {
            if (LastExpiredUserSession != null) {
                return LastExpiredUserSession.UserName == userName ||
                    UsersRepository.Instance.IsAdmin(userName);

            } else {
                return AuthenticatedUser == null;
            }
        }

        public UserData AuthenticatedUser {
            get { 
                if (_activeSession == null) {
                    return null;
                } else {
                    return _activeSession.UserData;
                }
            }
        }
    } // class UserSessionManager
} // namespace Exodus.Core.UsersManagement.Session
