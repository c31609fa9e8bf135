/*
 * Draws a panel as a dialog: a title band with rounded top corners and, 3 pixels below it, a
 * content area with rounded bottom corners. Each appearance property stores its value and repaints
 * the panel and its children. TitleHeight and RoundedCornerRadius reject values that would break
 * the shapes. The inherited background properties are hidden from the designer, because OnPaint
 * fills both shapes itself before base painting and Paint handlers run on top.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Reflection;
using System.Windows.Forms;

namespace Zalvetor.Exodus.UI.Controls
{
    public class RoundedDialog : Panel, IControlWithRoundedCorners
    {
        /// <summary>
        /// Height in pixels of the title band; the TitleHeight setter keeps it at or above the
        /// corner radius.
        /// </summary>
        int _titleHeight = 20;
        /// <summary>
        /// Corner radius for both shapes; the setter refuses zero and negatives, and the initial
        /// value is 2.
        /// </summary>
        int _roundedCornerRadius = 2;
        Color _titleBackColor = Color.LightGray;
        Color _contentBackColor = Color.White;

        public RoundedDialog()
        {
            // Transparent so the corners cut off by the rounded paths, and the gap under the
            // title, show what lies behind the panel.
            this.BackColor = Color.Transparent;
            // All drawing happens in WM_PAINT into an off-screen buffer, so the filled shapes do
            // not flicker on resize.
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);

            // Turns on the protected Control.DoubleBuffered property through reflection, in
            // addition to the style flags above.
            typeof(Control).InvokeMember(
                "DoubleBuffered",
                BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.SetProperty,
                null, this, new object[] { true });
        }

        [Description("The height of the title area."), Category("Appearance")]
        public int TitleHeight
        {
            get
            {
                return _titleHeight;
            }
            set
            {
                // The title shape rounds its top corners with this radius, so a shorter band is
                // refused; with radius 2, a height of 1 throws and the old value stays.
                if (value < this.RoundedCornerRadius)
                    throw new ArgumentException("Title height cannot be smaller than the radius.");

                _titleHeight = value;
                // Invalidate(true) also repaints child controls, since they sit over the redrawn
                // shapes.
                this.Invalidate(true);
            }
        }

        [Description("The radius of the rounded corners."), Category("Appearance"), DefaultValue(2)]
        public int RoundedCornerRadius
        {
            get
            {
                return _roundedCornerRadius;
            }
            set
            {
                if (value <= 0)
                    throw new ArgumentException("Radius must be larger than 0.");

                _roundedCornerRadius = value;
                this.Invalidate(true);
            }
        }

        [Description("The color of the background for the title."), Category("Appearance")]
        public Color TitleBackColor
        {
            get
            {
                return _titleBackColor;
            }
            set
            {
                _titleBackColor = value;
                this.Invalidate(true);
            }
        }

        [Description("The color of the background for the content."), Category("Appearance")]
        public Color ContentBackColor
        {
            get
            {
                return _contentBackColor;
            }
            set
            {
                _contentBackColor = value;
                this.Invalidate(true);
            }
        }

        /// <summary>
        /// Kept so the constructor can set Transparent, but hidden from the designer and editor
        /// because the visible colors come from TitleBackColor and ContentBackColor.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Bindable(false)]
        public override Color BackColor
        {
            get
            {
                return base.BackColor;
            }
            set
            {
                base.BackColor = value;
            }
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), Bindable(false)]
        public override Image BackgroundImage
        {
            get
            {
                return base.BackgroundImage;
            }
            set
            {
                base.BackgroundImage = value;
            }
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), Bindable(false)]
        public override ImageLayout BackgroundImageLayout
        {
            get
            {
                return base.BackgroundImageLayout;
            }
            set
            {
                base.BackgroundImageLayout = value;
            }
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            if (this.RoundedCornerRadius > 0)
            {
                Graphics g = pe.Graphics;
                GraphicsState gs = g.Save();

                try
                {
                    g.SmoothingMode = SmoothingMode.HighQuality;

                    float titleHeight = this.TitleHeight;
                    RectangleF rectTitle = new RectangleF(0, 0, this.Width, titleHeight);
                    using (GraphicsPath pathTitle = Utils.CreatePathForRoundedRectangle(rectTitle, this.RoundedCornerRadius, Corners.Top))
                    using (SolidBrush brushTitle = new SolidBrush(this.TitleBackColor))
                        g.FillPath(brushTitle, pathTitle);

                    // Content starts 3 pixels below the title; with Height 100 and TitleHeight 20
                    // it spans y 23 to 100, a height of 77.
                    float contentTop = rectTitle.Bottom + 3.0f;
                    RectangleF rectContent = new RectangleF(0, contentTop, this.Width, this.Height - contentTop);
                    using (GraphicsPath pathContent = Utils.CreatePathForRoundedRectangle(rectContent, this.RoundedCornerRadius, Corners.Bottom))
                    using (SolidBrush brushContent = new SolidBrush(this.ContentBackColor))
                        g.FillPath(brushContent, pathContent);
                }
                finally
                {
                    // Restoring the saved state resets the smoothing mode before base painting
                    // runs.
                    g.Restore(gs);
                }
            }

            // Called after the custom fill, so Paint event subscribers draw over the title and
            // content shapes.
            base.OnPaint(pe);
        }
    }
}
