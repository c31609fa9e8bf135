/*
 * Shows or hides the Windows taskbar by passing its window handle to ShowWindow. The handle is
 * looked up once, by the Shell_TrayWnd window class, when the class is first used, and both
 * methods reuse it.
 */
using System.Runtime.InteropServices;

namespace ExodusKeyboard
{
    internal static class TaskBarHider
    {
        const int SW_HIDE = 0;
        const int SW_SHOW = 1;


        [DllImport( "user32.dll", EntryPoint = "FindWindow" )]
        static extern int FindWindow( string className, string windowText );

        [DllImport( "user32.dll", EntryPoint = "ShowWindow" )]
        static extern int ShowWindow( int hwnd, int command );

        static int mTaskbarHandle = FindWindow( "Shell_TrayWnd", "" );

        public static void ShowTaskBar()
        {
            ShowWindow( mTaskbarHandle, SW_SHOW );
        }

        public static void HideTaskBar()
        {
            ShowWindow( mTaskbarHandle, SW_HIDE );
        }
    }
}
