/*
 * Reads where the Windows taskbar sits, how thick it is and whether it auto-hides, using two
 * SHAppBarMessage queries. The constructor runs both queries once and copies the results into the
 * three properties. The properties then keep those values and do not follow later changes to the
 * taskbar.
 */
using System;
using System.Runtime.InteropServices;

namespace ExodusKeyboard
{
    internal class TaskBarInfo
    {
        [DllImport( "SHELL32", EntryPoint = "SHAppBarMessage", CallingConvention = CallingConvention.StdCall )]
        private static extern uint SHAppBarMessage( int dwMessage, ref APPBARDATA pData );

        public enum ABEdge : int
        {
            ABE_LEFT = 0,
            ABE_TOP = 1,
            ABE_RIGHT = 2,
            ABE_BOTTOM = 3
        }

        public enum ABMsg : int
        {
            ABM_NEW = 0,
            ABM_REMOVE = 1,
            ABM_QUERYPOS = 2,
            ABM_SETPOS = 3,
            ABM_GETSTATE = 4,
            ABM_GETTASKBARPOS = 5,
            ABM_ACTIVATE = 6,
            ABM_GETAUTOHIDEBAR = 7,
            ABM_SETAUTOHIDEBAR = 8,
            ABM_WINDOWPOSCHANGED = 9,
            ABM_SETSTATE = 10
        }

        public enum ABState : int
        {
            ABS_MANUAL = 0,
            ABS_AUTOHIDE = 1,
            ABS_ALWAYSONTOP = 2,
            ABS_AUTOHIDEANDONTOP = 3
        }

        public struct RECT
        {
            public int left;
            public int top;
            public int right;
            public int bottom;
        }

        public struct APPBARDATA
        {
            public int cbSize;
            public IntPtr hWnd;
            public int uCallbackMessage;
            public int uEdge;
            public RECT rc;
            public IntPtr lParam;
        }

        /// <summary>
        /// This enum has its own numbering, which differs from ABEdge (for example ABE_BOTTOM is 3
        /// but Bottom is 0), so the switch below maps one to the other rather than casting.
        /// </summary>
        public enum TaskBarEdge : int
        {
            Bottom = 0,
            Top = 1,
            Left = 2,
            Right = 3
        }

        public TaskBarEdge Edge { get; set; }

        /// <summary>
        /// For a left or right taskbar this holds the bar's width, not its height.
        /// </summary>
        public int Height { get; set; }

        public Boolean AutoHide { get; set; }

        public TaskBarInfo()
        {
            TaskBarEdge lEdge;
            int lHeight;
            bool lAutoHide;

            GetTaskBarInfo( out lEdge, out lHeight, out lAutoHide );

            Edge = lEdge;
            Height = lHeight;
            AutoHide = lAutoHide;
        }

        private void GetTaskBarInfo( out TaskBarEdge taskBarEdge, out Int32 height, out bool autoHide )
        {
            APPBARDATA appBarData = new APPBARDATA();
            appBarData.cbSize = Marshal.SizeOf( typeof( APPBARDATA ) );

            // Defaults: if uEdge matches no case, the result is Bottom with height 0 and no
            // auto-hide.
            height = 0;
            taskBarEdge = TaskBarEdge.Bottom;
            autoHide = false;

            SHAppBarMessage( (int) ABMsg.ABM_GETTASKBARPOS, ref appBarData );

            switch ( appBarData.uEdge )
            {
                case (int) ABEdge.ABE_BOTTOM:

                    taskBarEdge = TaskBarEdge.Bottom;
                    // Thickness is bottom minus top, e.g. a bar from y=1040 to y=1080 gives 40.
                    height = appBarData.rc.bottom - appBarData.rc.top;

                    break;

                case (int) ABEdge.ABE_TOP:

                    taskBarEdge = TaskBarEdge.Top;
                    // Uses rc.bottom alone, which equals the thickness only when the bar's top is
                    // at 0, e.g. top 0 and bottom 40 gives 40.
                    height = appBarData.rc.bottom;

                    break;

                case (int) ABEdge.ABE_LEFT:

                    taskBarEdge = TaskBarEdge.Left;
                    height = appBarData.rc.right - appBarData.rc.left;

                    break;

                case (int) ABEdge.ABE_RIGHT:

                    taskBarEdge = TaskBarEdge.Right;
                    height = appBarData.rc.right - appBarData.rc.left;

                    break;
            }


            // A new struct is used so the rectangle and edge from the first query are not passed
            // into the state query.
            appBarData = new APPBARDATA();
            appBarData.cbSize = Marshal.SizeOf( typeof( APPBARDATA ) );

            // The state comes back in the return value, not in the struct.
            uint lState = SHAppBarMessage( (int) ABMsg.ABM_GETSTATE, ref appBarData );

            // Values 1 and 3 set auto-hide to true. Any value not listed leaves it false.
            switch ( lState )
            {
                case (int) ABState.ABS_ALWAYSONTOP:

                    autoHide = false;

                    break;

                case (int) ABState.ABS_AUTOHIDE:

                    autoHide = true;

                    break;

                case (int) ABState.ABS_AUTOHIDEANDONTOP:

                    autoHide = true;

                    break;

                case (int) ABState.ABS_MANUAL:

                    autoHide = false;

                    break;
            }
        }
    }
}
