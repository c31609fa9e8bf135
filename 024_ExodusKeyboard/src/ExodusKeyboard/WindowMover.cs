/*
 * Turns drags on a scroll pad, drawn inside the keyboard form, into vertical moves of whichever
 * other window is in the foreground. OnMouseDown captures that window, skipping the keyboard's own
 * form. It turns a maximized window into a normal one that fills the primary screen and records
 * the pointer position. Each OnMouseMove moves the window by twice the pointer's vertical change,
 * kept within ViewPortRect, and OnMouseUp releases it. Close later pulls the last captured window
 * back down if its top was left above the screen.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ExodusKeyboard.Properties;

namespace ExodusKeyboard
{
    internal class WindowMover
    {
        /// <summary>
        /// Pad bounds in the parent's client coordinates. Presses outside them start no drag.
        /// </summary>
        private Rectangle mDrawArea;
        /// <summary>
        /// Window being dragged. Zero means no drag is in progress, and OnMouseMove checks for
        /// that.
        /// </summary>
        private IntPtr mControledWindow = (IntPtr) 0;
        /// <summary>
        /// Survives mouse-up, so that Close can still reposition the last window dragged.
        /// </summary>
        private IntPtr mLastControledWindow = (IntPtr) 0;
        private Control mParentControl;
        private Point mMousePoint1;
        private Point mVector;
        /// <summary>
        /// Snapshot taken at mouse-down. CalcNewWindowRect uses it for the taller-than-viewport
        /// test, not the window's current rectangle.
        /// </summary>
        private NativeMethods.RECT mControledWindowRect;
        public WindowMover(Control parent)
        {
            mParentControl = parent;
        }
        
        public Rectangle ViewPortRect { get; set; }

        public Rectangle Rectangle
        {
            get { return mDrawArea; }
            set { mDrawArea = value; }
        }

        public int CornerRadius { get; set; }

        public void Draw( Graphics gfx, Color fillColor, Color outlineColor )
        {
            int margin = 5;
            // Insets the image by 5 px on every side, e.g. a 100x60 area draws the image at 90x50.
            var r = new Rectangle( mDrawArea.X + margin, mDrawArea.Y + margin, mDrawArea.Width - (margin * 2), mDrawArea.Height - (margin * 2) );
            using ( var image = Resources.scrollpad )
                gfx.DrawImage( image, r );
        }

        public void OnMouseDown( MouseEventArgs e )
        {
            if ( ! mDrawArea.Contains( e.Location ) )
            {
                return;
            }

            try
            {
                mControledWindow = NativeMethods.GetForegroundWindow();
                mLastControledWindow = mControledWindow;

                // Refuses to drag when the foreground window is invalid or is the keyboard itself.
                // Both handles are cleared so Close also leaves it alone.
                if ( !NativeMethods.IsWindow( mControledWindow ) || mControledWindow == mParentControl.Handle )
                {
                    mControledWindow = (IntPtr) 0;
                    mLastControledWindow = (IntPtr) 0;

                    return;
                }

                // A maximized window is set back to normal and sized to the whole primary screen,
                // so it can then be shifted like any other window.
                if ( NativeMethods.IsZoomed( mControledWindow ) )
                {
                    NativeMethods.ShowWindow( mControledWindow, NativeMethods.ShowCommand.SW_SHOWNORMAL );
                    NativeMethods.MoveWindow( mControledWindow, 0, 0,
                        Screen.PrimaryScreen.Bounds.Width,
                        Screen.PrimaryScreen.Bounds.Height, true );
                }
                
                mControledWindowRect = NativeHelpers.GetWindowRect( mControledWindow );
                mMousePoint1 = e.Location;
            }
            catch
            {
                // Any failure while capturing cancels the drag.
                mControledWindow = (IntPtr) 0;
            }
        }

        public void OnMouseUp( MouseEventArgs e )
        {
            mControledWindow = (IntPtr) 0;
        }

        public void OnMouseMove( MouseEventArgs e )
        {
            if ( mControledWindow == (IntPtr) 0 )
            {
                return;
            }

            try
            {
                // The delta is measured from the previous move event, and mMousePoint1 is updated
                // each time, so each move adds only the change since the last event.
                mVector.X = e.X - mMousePoint1.X;
                mVector.Y = e.Y - mMousePoint1.Y;
                mMousePoint1 = e.Location;
                MoveWindow( mControledWindow, mVector );
            }
            catch
            {
                mControledWindow = (IntPtr) 0;
            }
        }

        private void MoveWindow( IntPtr window, Point vector )
        {
            NativeMethods.RECT windowRect;

            // Reads the window's current rectangle on every move, because its position has changed
            // since mouse-down.
            NativeMethods.GetWindowRect( window, out windowRect );
            NativeMethods.RECT newRect = CalcNewWindowRect( windowRect, vector );
            NativeHelpers.MoveWindow( window, newRect.left, newRect.top );
        }

        private NativeMethods.RECT CalcNewWindowRect( NativeMethods.RECT rect, Point vector )
        {
            // Pointer motion is doubled, e.g. a 10 px downward drag moves the window 20 px.
            var speedFactor = 2;
            int top = rect.top + ( vector.Y * speedFactor );
            int bottom = rect.bottom + ( vector.Y * speedFactor );
            int diff;
            var movingDirection = DeterminYMovmentDirection( vector );

            if ( movingDirection == YMovmentDirection.Down )
            {
                // When the window is taller than the viewport, moving down may not push its top
                // below 0, e.g. a new top of 15 is pulled back to 0. The window can only slide up
                // to show its lower part.
                if ( mControledWindowRect.TallerThen( ViewPortRect ) )
                {
                    if ( top > 0 )
                    {
                        diff = top;
                        top     -= diff;
                        bottom  -= diff;
                    }
                }
                else if ( bottom > ViewPortRect.Bottom )
                {
                    int d = bottom - ViewPortRect.Bottom;

                    top    -= d;
                    bottom -= d;
                }
            }
            else if ( movingDirection == YMovmentDirection.Up )
            {
                if ( mControledWindowRect.TallerThen( ViewPortRect ) )
                {
                    // When the window is taller than the viewport, moving up stops once its bottom
                    // reaches the viewport bottom, so no gap opens below it.
                    if ( bottom < ViewPortRect.Bottom )
                    {
                        diff = ViewPortRect.Bottom - bottom;
                        top    += diff;
                        bottom += diff;
                    }
                }
                else if ( top < 0 )
                {
                    diff = - top;
                    top    += diff;
                    bottom += diff;
                }
            }

            // Only top and bottom change. Left comes from the current rectangle, so the horizontal
            // position is kept.
            rect.top = top;
            rect.bottom = bottom;

            return rect;
        }

        private YMovmentDirection DeterminYMovmentDirection( Point vector )
        {
            if ( vector.Y > 0 )
            {
                return YMovmentDirection.Down;
            }

            if ( vector.Y < 0 )
            {
                return YMovmentDirection.Up;
            }

            return YMovmentDirection.None;
        }

        public void Close()
        {
            try
            {
                // Uses the last captured window even after mouse-up. If its top is above the
                // screen, it is moved to y=0 at the same left, and any failure is ignored.
                if ( !NativeMethods.IsWindow( mLastControledWindow ) )
                {
                    return;
                }

                NativeMethods.RECT windowRect;

                NativeMethods.GetWindowRect( mLastControledWindow, out windowRect );

                if ( windowRect.top < 0 )
                {
                    NativeHelpers.MoveWindow( mLastControledWindow, windowRect.left, 0 );
                }
            }
            catch
            {
            }
        }
    }
}
