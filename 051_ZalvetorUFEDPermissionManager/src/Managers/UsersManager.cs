/*
 * Who is logged in and with which permissions. Login(name, password) checks the stored users;
 * Login() is used when logging in is not required, and lets the current user do everything.
 */
using System;
using System.Linq;
using Zalvetor.UFEDPermissionManager.DAL;
using Zalvetor.UFEDPermissionManager.DataObjects;

namespace Zalvetor.UFEDPermissionManager.Managers
{
    public static class UsersManager
    {
        public static User Current { get; private set; }

        public static bool IsLoggedIn
        {
            get { return Current != null; }
        }

        public static bool AnyApplicationUsersExist
        {
            get { return DataProvider.GetUsers().Any(); }
        }

        public static void Login()
        {
            Current = new User { UserName = Environment.UserName, AllowedPermissions = PermissionsCache.AllPermissionNames.ToList() };
        }

        /// <returns>False, with the current user kept, when the name is unknown or the password wrong.</returns>
        public static bool Login(string userName, string password)
        {
            var user = DataProvider.GetUsers().FirstOrDefault(u => string.Equals(u.UserName, userName, StringComparison.OrdinalIgnoreCase));
            if (user == null || !user.IsPasswordValid(password))
            {
                return false;
            }

            Current = user;
            return true;
        }
    }
}
