/*
 * Holds the signed-in user's data for a session; a null user fails a trace assertion.
 */
using System.Diagnostics;
using Exodus.Core.UsersManagement.Dal;

namespace Exodus.Core.UsersManagement.Session
{
	public class UserSession
	{
		public readonly UserData UserData;

		public UserSession(UserData userData)
		{
			Trace.Assert(userData != null, "User data cannot be null!");
			UserData = userData;
		}
	}
}
