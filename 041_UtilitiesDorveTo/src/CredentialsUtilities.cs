using System.Net;

namespace Utilities.DorveTo
{
    /// <summary>
    ///   Utilities for the NetworkCredential class
    /// </summary>
    public static class CredentialsUtilities
    {
        /// <summary>
        ///   Return the <see cref="NetworkCredential.UserName" /> in format Domain\Username
        /// </summary>
        public static string GetCompositeUsername(this NetworkCredential credentials)
        {
            if (string.IsNullOrEmpty(credentials.Domain))
            {
                return credentials.UserName;
            }
            return string.Format(@"{0}\{1}", credentials.Domain, credentials.UserName);
        }
    }
}
