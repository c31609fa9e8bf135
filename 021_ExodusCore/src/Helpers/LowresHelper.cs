/*
 * Tells whether the program runs on a low-resolution screen (smaller than the 1024x768 that the
 * main window is laid out for). The startup code then loads the .Lowres resource sets and the pages
 * and dialogs pick their smaller sizes.
 */
using System.Windows.Forms;

namespace Exodus.Core.Helpers
{
    public static class LowresHelper
    {
        private const int FullWidth = 1024;
        private const int FullHeight = 768;

        public static bool IsLowRes
        {
            get
            {
                var screen = Screen.PrimaryScreen;
                return screen != null && (screen.Bounds.Width < FullWidth || screen.Bounds.Height < FullHeight);
            }
        }

        public static bool IsNotLowRes
        {
            get { return !IsLowRes; }
        }
    }
}
