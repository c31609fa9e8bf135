/*
 * A toolbar panel holding up to four image buttons, each a label that paints its own picture and
 * switches to a pressed picture while the mouse is held down. Back and forward are placed from the
 * left edge and close is placed against the right edge. Keyboard sits just left of close and
 * exists only when the virtual keyboard feature setting is on. Each button click is re-raised as a
 * toolbar event with the toolbar as sender.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Exodus.UMETouch
{
    /// <summary>
    /// Label used as a button: the image is drawn at the top-left at its own pixel size, then the
    /// base paint draws the text bottom-centred over it.
    /// </summary>
    public class SimpleButton : Label
    {
        private readonly Image mNormalImage, mHighlightImage;
        private Image mCurrentImage;

        /// <summary>
        /// Leaves both images null, so OnPaint draws only the label text and pressing changes
        /// nothing visible.
        /// </summary>
        public SimpleButton() { }
        
        public SimpleButton(Control parent, int x, int y, int width, int height, Image normalImage, Image hilightImage,string text)
        {
            parent.Controls.Add(this);
            BackColor = System.Drawing.Color.Transparent;
            Location = new System.Drawing.Point(x, y);
            Size = new System.Drawing.Size(width, height);
            TextAlign = System.Drawing.ContentAlignment.BottomCenter;

            base.Text = text;

            mNormalImage = normalImage;
            mHighlightImage = hilightImage;
            mCurrentImage = mNormalImage;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (mCurrentImage != null)
                e.Graphics.DrawImage(mCurrentImage, 0, 0, mCurrentImage.Width, mCurrentImage.Height);

            base.OnPaint(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            mCurrentImage = mHighlightImage;

            // Passing true to Invalidate also repaints the child controls, so the pressed image
            // shows right away.
            Invalidate(true);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            // The normal image is restored on every mouse-up, even when the pointer was released
            // outside the button.
            mCurrentImage = mNormalImage;

            Invalidate(true);

            base.OnMouseUp(e);
        }
    }

    public class UpgradeCheckerToolbar : Panel
    {
        private readonly SimpleButton mBackButton, mForwardButton, mKeyboardButton, mCloseButton;

        /// <summary>
        /// Occurs when a go back button was clicked
        /// </summary>
        public event EventHandler GoBackClicked;

        /// <summary>
        /// Occurs when a go forward button was clicked
        /// </summary>
        public event EventHandler GoForwardClicked;

        /// <summary>
        /// Occurs when an open keyboard button was clicked
        /// </summary>
        public event EventHandler OpenKeyboardClicked;

        /// <summary>
        /// Occurs when a close button was clicked
        /// </summary>
        public event EventHandler CloseClicked;

        /// <summary>
        /// Each button takes its size from its normal image; the pressed image is drawn at its own
        /// size, so a larger pressed image is clipped.
        /// </summary>
        public UpgradeCheckerToolbar(Control parent, int x, int y, int width, int height, Image backNormal, Image backPressed,
                                     Image forwardNormal, Image forwardPressed, Image keyboardNornal, Image keyboardPressed, Image closeNormanl, Image normalPressed)
        {
            Location = new System.Drawing.Point(x, y);
            // Size must be set before the close button is created, because its X position is
            // computed from Width.
            Size = new System.Drawing.Size(width, height);

            mBackButton = new SimpleButton(this, 0, 0, backNormal.Width, backNormal.Height, backNormal, backPressed, "");
            mBackButton.Click += mBackButton_Click;

            mForwardButton = new SimpleButton(this, mBackButton.Location.X + mBackButton.Width, 0, forwardNormal.Width, forwardNormal.Height, forwardNormal, forwardPressed, "");
            mForwardButton.Click += mForwardButton_Click;

            // Flush to the right edge: with Width 800 and a 60-pixel close image, X is 740.
            mCloseButton = new SimpleButton(this, Width - closeNormanl.Width, 0, closeNormanl.Width, closeNormanl.Height, closeNormanl, normalPressed, "");
            mCloseButton.Click += mCloseButton_Click;

            if (Exodus.UMETouch.Properties.Settings.Default.AllowFeature_VirtualKeyboard)
            {
                // Continuing that example, a 50-pixel keyboard image lands at X 690; with the
                // feature off this button stays null and OpenKeyboardClicked is never raised.
                mKeyboardButton = new SimpleButton(this, mCloseButton.Location.X - keyboardNornal.Width, 0, keyboardNornal.Width, keyboardNornal.Height, keyboardNornal, keyboardPressed, "");
                mKeyboardButton.Click += mKeyboardButton_Click;
            }

            BackgroundImage = Exodus.UMETouch.Properties.Resources.toolbar_background;

            // The toolbar joins its parent only after all of its buttons exist.
            parent.Controls.Add(this);
        }

        /// <summary>
        /// Each handler checks for subscribers and forwards with EventArgs.Empty, so listeners
        /// cannot tell which SimpleButton was pressed, only which event fired.
        /// </summary>
        private void mKeyboardButton_Click(object sender, EventArgs e)
        {
            if (OpenKeyboardClicked != null)
                OpenKeyboardClicked(this, EventArgs.Empty);
        }

        private void mCloseButton_Click(object sender, EventArgs e)
        {
            if (CloseClicked != null)
                CloseClicked(this, EventArgs.Empty);
        }

        private void mForwardButton_Click(object sender, EventArgs e)
        {
            if (GoForwardClicked != null)
                GoForwardClicked(this, EventArgs.Empty);
        }

        private void mBackButton_Click(object sender, EventArgs e)
        {
            if (GoBackClicked != null)
                GoBackClicked(this, EventArgs.Empty);
        }
    }
}
