/*
 * The Windows account that the unit runs under.
 */
using System.Security.Principal;

namespace Exodus.Core.Helpers
{
    public static class UserManager
    {
        /// <summary>
        /// A restricted image runs the program under a Windows account without administrator
        /// rights; the About page shows which of the two the unit has.
        /// </summary>
        public static bool IsRestrictedImage()
        {
            using (var identity = WindowsIdentity.GetCurrent())
            {
                return !new WindowsPrincipal(identity).IsInRole(WindowsBuiltInRole.Administrator);
            }
        }
    }
}
