/*
 * user32 calls that the main window makes directly.
 */
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Exodus.Core.Helpers
{
    public static class Win32API
    {
        [DllImport("user32.dll")]
        public static extern short GetAsyncKeyState(Keys vKey);
    }
}
