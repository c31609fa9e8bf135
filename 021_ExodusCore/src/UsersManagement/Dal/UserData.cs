/*
 * Holds a user's account fields and, after SetPassword, a hash from UsersRepository; until then
 * PasswordHash reads empty and PasswordChanged is false. UserDataEventArgs wraps one instance for
 * events.
 */
using System;

namespace Exodus.Core.UsersManagement.Dal
{
	public class UserData
	{
		private string _passwordHash;

		public string UserName { get; set; }
		public string PasswordHash
		{
			get { return PasswordChanged ? _passwordHash : string.Empty; }
		}
		public Role Role { get; set; }
		public bool PasswordRequired { get; set; }
		public string FirstName { get; set; }
		public string LastName { get; set; }
		public bool PasswordChanged { get; private set; }

		public void SetPassword(string password)
		{
			// Only the hash is kept; the plain password is not stored.
			_passwordHash = UsersRepository.GetPasswordHash(password);
			PasswordChanged = true;
		}
	}

	public class UserDataEventArgs : EventArgs
	{
		public UserData UserData { get; private set; }

		public UserDataEventArgs(UserData userData)
		{
			UserData = userData;
		}
	}
}
