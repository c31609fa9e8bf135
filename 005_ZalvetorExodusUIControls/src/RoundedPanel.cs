/*
 * Fills a cached GraphicsPath with a cached solid brush on top of the panel's transparent
 * background, so the panel shows as a rounded rectangle over its parent. The path is rebuilt
 * whenever the radius or the bounds change, and the brush whenever RoundedCornerBackColor is set.
 * OnPaint only reuses that pair and draws nothing until both exist. The background color and image
 * properties are hidden from the designer and editor, which leaves RoundedCornerRadius and
 * RoundedCornerBackColor as the appearance settings.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Zalvetor.Exodus.UI.Controls
{
	/// <summary>
	/// Provides a free standing Panel control derived from the .Net Forms Panel control class that paints 
	/// its background with rounded corners and implements IControlWithRoundedCorners
	/// </summary>
	public class RoundedPanel : Panel, IControlWithRoundedCorners
	{
		/// <summary>
		/// Two pixels; it is also the DefaultValue on RoundedCornerRadius, so the designer omits
		/// that property while it holds this value.
		/// </summary>
		private const int DefaultRoundedCornerRadius = 2;

		private GraphicsPath roundedPath;
		private Brush brush;
		/// <summary>
		/// Starts as the default Color, and no brush exists until the setter runs, so a new panel
		/// paints no rounded fill until RoundedCornerBackColor is assigned.
		/// </summary>
		private Color roundedCornerBackColor;

		private int roundedCornerRadius = DefaultRoundedCornerRadius;

		public RoundedPanel()
		{
			SuspendLayout();
			// The transparent back color lets the parent show through the corners that the rounded
			// path leaves unfilled.
			BackColor = Color.Transparent;
			// User painting, with all drawing done in WM_PAINT and optimized double buffering,
			// draws the fill off-screen and copies it in one step.
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
			ResumeLayout();
		}

		/// <summary>
		/// Gets or sets the background color for the control.
		/// </summary>
		/// <returns>A <see cref="T:System.Drawing.Color"/> that represents the background color of the control. The default is the value of the <see cref="P:System.Windows.Forms.Control.DefaultBackColor"/> property.</returns>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never), Bindable(false), Browsable(false)]
		public override Color BackColor { get { return base.BackColor; } set { base.BackColor = value; } }

		/// <summary>
		/// Gets or sets the background image for the control.
		/// </summary>
		/// <returns>An <see cref="T:System.Drawing.Image"/> that represents the image to display in the background of the control.</returns>
		[Bindable(false), Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public override Image BackgroundImage { get { return base.BackgroundImage; } set { base.BackgroundImage = value; } }

		/// <summary>
		/// Gets or sets the background image layout of the panel.
		/// </summary>
		/// <returns>One of the <see cref="T:System.Windows.Forms.ImageLayout"/> values. The default is <see cref="F:System.Windows.Forms.ImageLayout.Tile"/>.</returns>
		[Bindable(false), Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public override ImageLayout BackgroundImageLayout { get { return base.BackgroundImageLayout; } set { base.BackgroundImageLayout = value; } }

		[Category("Appearance")]
		[Description("The radius of the rounded corners.")]
		[DefaultValue(DefaultRoundedCornerRadius)]
		public int RoundedCornerRadius
		{
			get { return roundedCornerRadius; }
			set
			{
				roundedCornerRadius = value;
				// Rebuilds the path at once; a radius of 0 or less clears it, and then OnPaint
				// draws no fill at all rather than a square one.
				UpdatePath();
				Invalidate();
			}
		}

		[Category("Appearance"), Description("The color of the background with rounded corners.")]
		public Color RoundedCornerBackColor
		{
			get { return roundedCornerBackColor; }
			set
			{
				roundedCornerBackColor = value;
				UpdateBrush();
				Invalidate();
			}
		}

		protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
		{
			// The base call runs first so Width and Height already hold the new size when
			// UpdatePath reads them.
			base.SetBoundsCore(x, y, width, height, specified);
			UpdatePath();
		}

		private void UpdatePath()
		{
			int cornerRadius = RoundedCornerRadius;
			if (roundedPath != null)
				roundedPath.Dispose();
			if (cornerRadius > 0)
			{
				// The rectangle is the size of the control, shifted half a pixel up and left; for
				// a 100x40 panel the path spans -0.5 to 99.5 across and -0.5 to 39.5 down.
				RectangleF contentRect = new RectangleF(-0.5F, -0.5F, Width, Height);
				roundedPath = Utils.CreatePathForRoundedRectangle(contentRect, cornerRadius, Corners.All);
			}
			else roundedPath = null;
		}

		private void UpdateBrush()
		{
			if (brush != null)
				brush.Dispose();
			brush = new SolidBrush(RoundedCornerBackColor);
		}

		protected override void OnPaint(PaintEventArgs pe)
		{
			// Base painting runs last, so whatever it draws lands on top of the rounded fill.
			if (roundedPath == null || brush == null)
			{
				base.OnPaint(pe);
				return;
			}

			Graphics g = pe.Graphics;

			// Saving and restoring the state keeps the HighQuality smoothing mode from carrying
			// over to later drawing on the same Graphics.
			GraphicsState state = g.Save();
			try
			{
				g.SmoothingMode = SmoothingMode.HighQuality;
				g.FillPath(brush, roundedPath);
			}
			finally
			{
				g.Restore(state);
			}
			base.OnPaint(pe);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (roundedPath != null)
					roundedPath.Dispose();
				if (brush != null)
					brush.Dispose();
				roundedPath = null;
				brush = null;
			}
			base.Dispose(disposing);
		}
	}
}
