/*
 * A transparent label that fills a rounded rectangle behind its text, optionally inside a rounded
 * ring of a second colour. The corner radius, the border width and the control size produce two
 * cached paths; UpdatePath rebuilds them whenever the radius, the width or the bounds change. The
 * fill brush is rebuilt by UpdateBrush whenever either colour is set. OnPaint fills the border path and then
 * the inner path, and the base label draws the text last. Because the brush starts out null,
 * nothing is filled until one of the two colours has been set.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.ComponentModel;

namespace Zalvetor.Exodus.UI.Controls
{
    public class LabelWithRoundedBorders : Label, IControlWithRoundedCorners
    {
        #region Constants

        private const int DefaultRoundedCornerRadius = 2;

        #endregion

        #region Members

        private int _roundedCornerRadius = DefaultRoundedCornerRadius;
        /// <summary>
        /// roundedPath is the area filled with the back colour. roundedBorderPath is the full
        /// outline and is used only while roundedBorderWidth is above zero.
        /// </summary>
        private GraphicsPath roundedPath;
        private GraphicsPath roundedBorderPath;
        private Brush brush;
        private Color _roundedBorderColor = Color.Transparent;
        private Color _roundedCornerBackColor;
        private int roundedBorderWidth;

        #endregion

        #region Ctor

        public LabelWithRoundedBorders()
        {
            SuspendLayout();
            // The control itself is transparent, so only the rounded shape is filled and the
            // parent shows through at the corners.
            BackColor = Color.Transparent;

            SetStyle(ControlStyles.UserPaint |
                     ControlStyles.AllPaintingInWmPaint |
                     ControlStyles.DoubleBuffer,
                     true);

            ResumeLayout();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Hidden from the designer and from serialization, but still settable in code; the
        /// constructor sets it to transparent.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Bindable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public override Color BackColor
        {
            get { return base.BackColor; }
            set { base.BackColor = value; }
        }

        [Browsable(false), Bindable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public override Image BackgroundImage
        {
            get { return base.BackgroundImage; }
            set { base.BackgroundImage = value; }
        }

        [Browsable(false), Bindable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public override ImageLayout BackgroundImageLayout
        {
            get { return base.BackgroundImageLayout; }
            set { base.BackgroundImageLayout = value; }
        }

        [DefaultValue(DefaultRoundedCornerRadius)]
        [Description("The radius of the rounded corners.")]
        [Category("Appearance")]
        public int RoundedCornerRadius
        {
            get { return _roundedCornerRadius; }
            set
            {
                _roundedCornerRadius = value;
                // The paths depend on the radius, so they must be rebuilt before the Invalidate
                // repaints the control.
                UpdatePath();
                Invalidate();
            }
        }

        [Description("The color of the background with rounded corners.")]
        [Category("Appearance")]
        public Color RoundedCornerBackColor
        {
            get { return _roundedCornerBackColor; }
            set
            {
                _roundedCornerBackColor = value;
                UpdateBrush();
                Invalidate();
            }
        }

       
        [Category("Appearance")]
        [Description("The color of the rounded border.")]
        public Color RoundedBorderColor
        {
            set
            {
                _roundedBorderColor = value;
                UpdateBrush();
                Invalidate();
            }
        }


        [Description("The width of the rounded border.")]
        [Category("Appearance")]
        public int RoundedBorderWidth
        {
            get { return roundedBorderWidth; }
            // The paths depend on the width, so they are rebuilt before the Invalidate repaints
            // the control.
            set
            {
                roundedBorderWidth = value;
                UpdatePath();
                Invalidate();
            }
        }

        #endregion

        #region Overriden Methods

        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
        {
            base.SetBoundsCore(x, y, width, height, specified);
            // Runs after the base call so that Width and Height already hold the new size when the
            // paths are built.
            UpdatePath();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && brush != null)
                brush.Dispose();
            base.Dispose(disposing);
        }

        #endregion

        #region Private Methods

        private void UpdatePath()
        {
            var radius = RoundedCornerRadius;

            if (roundedPath != null)
                roundedPath.Dispose();
            if (roundedBorderPath != null)
                roundedBorderPath.Dispose();
            roundedBorderPath = null;

            // A radius of zero or less clears roundedPath, which makes OnPaint skip all the
            // rounded drawing.
            if (radius > 0)
            {
                if (roundedBorderWidth > 0)
                {
                    RectangleF boundsOutline = new RectangleF(0, 0, Width, Height);
                    roundedBorderPath = Utils.CreatePathForRoundedRectangle(boundsOutline, radius, Corners.All);

                    // The inner rectangle is inset by the border width on every side and uses the
                    // same radius. For example, a 100×30 label with width 3 gives (3, 3, 94, 24);
                    // the gap between the two paths forms the visible ring.
                    RectangleF boundsInline = new RectangleF(roundedBorderWidth, roundedBorderWidth, Width - (roundedBorderWidth * 2), Height - (roundedBorderWidth * 2));
                    roundedPath = Utils.CreatePathForRoundedRectangle(boundsInline, radius, Corners.All);
                }
                else
                {
                    RectangleF bounds = new RectangleF(0, 0, Width, Height);
                    roundedPath = Utils.CreatePathForRoundedRectangle(bounds, radius, Corners.All);
                }
            }
            else
            {
                roundedPath = null;
            }
        }

        private void UpdateBrush()
        {
            // Both colour setters call this, but the brush holds only the back colour; the border
            // colour is read directly in OnPaint.
            if (brush != null)
                brush.Dispose();
            brush = new SolidBrush(RoundedCornerBackColor);
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            if (roundedPath != null && brush != null)
            {
                var graphics = pe.Graphics;
                // Saving and restoring the graphics state keeps the high-quality smoothing mode
                // from carrying over into the base label's text drawing.
                System.Drawing.Drawing2D.GraphicsState state = graphics.Save();
                try
                {
                    graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                    if (roundedBorderWidth > 0)
                        using (var borderBrush = new SolidBrush(_roundedBorderColor))
                            graphics.FillPath(borderBrush, roundedBorderPath);
                    // The inner fill is drawn after the border fill and covers its centre, so only
                    // the ring of border colour stays visible.
                    graphics.FillPath(brush, roundedPath);
                }
                finally
                {
                    graphics.Restore(state);
                }
            }

            base.OnPaint(pe);
        }

        #endregion
    }
}
