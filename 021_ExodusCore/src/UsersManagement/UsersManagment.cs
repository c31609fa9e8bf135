/*
 * Static settings for user management: whether authentication is enforced, the users-list
 * permission for admins and for non-admins, and a shared session manager created on first access.
 * Initialize must run exactly once, before RequireAuthentication is read, because reading it unset
 * or setting it twice fails a trace assertion.
 */
using System.Diagnostics;
using Exodus.Core.UsersManagement.Dal;
using Exodus.Core.UsersManagement.Session;

namespace Exodus.Core.UsersManagement
{
	public static class UsersManagment
	{
		private static bool? _shouldEnforceUserAuthentication;
		private static Permission? _usersListAdminPermission;
		private static Permission? _usersListNonAdminPermission;
		private static UserSessionManager _sessionManager;

		public static void Initialize(bool enforceAuthentication, Permission usersListAdminPermission, Permission usersListNonAdminPermission)
		{
			// This goes through the property, so a second Initialize call trips its assertion.
			RequireAuthentication = enforceAuthentication;
			_usersListAdminPermission = usersListAdminPermission;
			_usersListNonAdminPermission = usersListNonAdminPermission;
		}

		public static bool CanViewUsersList(UserData loggedInUser)
		{
			if (loggedInUser == null)
				return false;

			// A null permission, which means Initialize has not run, grants viewing but not
			// editing; roles other than Admin and User get neither.
			switch (loggedInUser.Role)
			{
				case Role.Admin:
					return _usersListAdminPermission != Permission.NoAccess || _usersListAdminPermission == null;

				case Role.User:
					return _usersListNonAdminPermission != Permission.NoAccess || _usersListNonAdminPermission == null;

				default:
					return false;
			}
		}

		public static bool CanEditUsersList(UserData loggedInUser)
		{
			switch (loggedInUser.Role)
			{
				case Role.Admin:
					// Only Edit permits changes; View and NoAccess both return false.
					return _usersListAdminPermission == Permission.Edit;

				case Role.User:
					return _usersListNonAdminPermission == Permission.Edit;

				default:
					return false;
			}
		}

		public static bool RequireAuthentication
		{
			get
			{
				Trace.Assert(_shouldEnforceUserAuthentication.HasValue,
					"UsersManagmentFeature.RequireAuthentication property not initialized");
				return _shouldEnforceUserAuthentication.Value;
			}
			set
			{
				Trace.Assert(!_shouldEnforceUserAuthentication.HasValue,
					"UsersManagmentFeature.RequireAuthentication property already initialized");
				_shouldEnforceUserAuthentication = value;
			}
		}

		public static UserSessionManager SessionManager
		{
			get
			{
				// The session manager is created on the first read and is shared by later callers.
				if (_sessionManager == null)
					_sessionManager = new UserSessionManager();
				return _sessionManager;
			}
		}
	}
}
