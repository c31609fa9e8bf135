/*
 * A label that paints three images behind its text and sizes itself so they fit: a left cap, a
 * right cap, and a middle image stretched between them. OnPaint draws the images first and then
 * lets the base label draw the text over them. GetPreferredSize raises the preferred height to the
 * filler's height and the preferred width to the two caps' combined width. SetBoundsCore then
 * forces the height to PreferredHeight and keeps the width at no less than PreferredWidth.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.ComponentModel;

namespace Zalvetor.Exodus.UI.Controls
{
    public class LabelWithImageBorders : Label
    {
        #region Ctor

        public LabelWithImageBorders()
        {
            SetStyle(ControlStyles.UserPaint |
                     ControlStyles.AllPaintingInWmPaint |
                     ControlStyles.DoubleBuffer,
                     true);
        }

        #endregion

        #region Public Properties

        [Description("The image to serve as the left border image.")]
        [Category("Appearance")]
        public Image LeftImage { get; set; }

        [Description("The image to serve as the right border image.")]
        [Category("Appearance")]
        public Image RightImage { get; set; }

        [Description("The image to fill the middle area of the label where the text appears.")]
        [Category("Appearance")]
        public Image FillerImage { get; set; }

        #endregion

        #region Protected Methods

        protected override void OnPaint(PaintEventArgs pe)
        {
            // All three images are needed; if any one is missing, nothing is drawn here and only
            // the base label paints.
            if (LeftImage != null && RightImage != null && FillerImage != null)
            {
                // Paint left.
                pe.Graphics.DrawImage(LeftImage, 0, 0, LeftImage.Width, LeftImage.Height);

                // Paint right.
                pe.Graphics.DrawImage(RightImage, Width - RightImage.Width, 0, RightImage.Width, RightImage.Height);

                // Paint middle.
                var middleWidth = Width - LeftImage.Width - RightImage.Width;
                // Nearest-neighbour sampling with no pixel offset copies pixels when stretching,
                // without blending them. For example, a filler 1 pixel wide in a 100-pixel label
                // with 10-pixel caps is stretched to 80 pixels starting at x = 10.
                pe.Graphics.InterpolationMode = InterpolationMode.NearestNeighbor;
                pe.Graphics.PixelOffsetMode = PixelOffsetMode.None;
                pe.Graphics.DrawImage(FillerImage, LeftImage.Width, 0, middleWidth, FillerImage.Height);
            }

            // Runs after the images so the label's text is drawn on top of them.
            base.OnPaint(pe);
        }

        #endregion

        #region Overriden Stuff

        public override Size GetPreferredSize(Size proposedSize)
        {
            var preferedSize = base.GetPreferredSize(proposedSize);
            if(FillerImage != null)
                preferedSize.Height = System.Math.Max(preferedSize.Height, FillerImage.Height);
            if (LeftImage != null && RightImage != null)
                preferedSize.Width = System.Math.Max(preferedSize.Width, LeftImage.Width + RightImage.Width);
            
            return preferedSize;
        }

        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
        {
            // The requested height is always replaced, so callers cannot make the label taller or
            // shorter. The requested width is kept unless it is below PreferredWidth.
            height = PreferredHeight;
            width = System.Math.Max(width, PreferredWidth);

            base.SetBoundsCore(x, y, width, height, specified);
        }


        #endregion
    }
}
