/*
 * Draws a label-based button from three images per look: a left cap at its natural size, a right
 * cap against the right edge, and a filler stretched across the gap between them. Mouse down sets
 * a pressed flag and mouse up or leave clears it, and each change invalidates the control. OnPaint
 * then picks the pressed, normal or disabled image set and shifts the text by PressedTextOffset
 * while the button is pressed. Text is drawn with a cached StringFormat that is rebuilt whenever
 * TextAlign changes. Sizing keeps the control at least as wide as its preferred width.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.ComponentModel;

namespace Zalvetor.Exodus.UI.Controls
{
	[DefaultProperty("Text")]
	public class ScalablePictureButton : Label
	{

		#region Local Fields
		/// <summary>
		/// True from a mouse down until the next mouse up or mouse leave; OnPaint reads it to
		/// choose the images and to offset the text.
		/// </summary>
		private bool pressed;
		private SolidBrush textBrush;
		private StringFormat stringFmt;
		#endregion

		#region Constructors
		public ScalablePictureButton()
		{
			// Double buffering composes the images and the text off screen before showing them, so
			// a repaint does not flicker.
			DoubleBuffered = true;
			// A transparent background lets the parent show through any area the images do not
			// cover.
			BackColor = Color.Transparent;
			textBrush = new SolidBrush(ForeColor);
			InitializeStringFormat();
		}
		#endregion

		#region Overrides
		/// <summary>
		/// BackColor is kept but hidden from the designer, property grid and binding, so the
		/// transparent value set in the constructor is not edited or serialized.
		/// </summary>
		[Browsable(false)]
		[Bindable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override Color BackColor
		{
			get { return base.BackColor; }
			set { base.BackColor = value; }
		}

		public override Color ForeColor
		{
			get { return base.ForeColor; }
			set
			{
				// OnPaint draws with textBrush rather than ForeColor, so the brush must be
				// replaced here for a new color to show.
				if (textBrush != null) textBrush.Dispose();
				textBrush = new SolidBrush(value);
				base.ForeColor = value;
			}
		}

		private void SetDepressedState()
		{
			if (pressed)
			{
				pressed = false;
			}
		}

		private void SetPressedState()
		{
			if (!pressed)
			{
				pressed = true;
			}
		}
		#endregion

		#region Event Overrides
		/// <summary>
		/// Occurs when the button is pressed and the mouse pointer is over it.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			SetPressedState();

			// The flag is set before Invalidate because the repaint reads it to choose the pressed
			// images.
			Invalidate();
			base.OnMouseDown(e);
		}

		/// <summary>
		/// Occurs when the mouse button is released anywhere on the form.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			// Any mouse button releases the pressed look; OnMouseLeave does the same, so dragging
			// off a held button also restores the normal images.
			SetDepressedState();

			Invalidate();
			base.OnMouseUp(e);
		}

		/// <summary>
		/// Occurs after the control is no longer active and the mouse pointer is no longer over the control.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnMouseLeave(System.EventArgs e)
		{
			SetDepressedState();

			Invalidate();
			base.OnMouseLeave(e);
		}
		#endregion

		#region Properties Overrides
		/// <summary>
		/// Gets or sets the image for the left part of the button.
		/// </summary>
		[Category("Appearance")]
		[Description("Left image for the button.")]
		public virtual Image LeftImage { get; set; }

		/// <summary>
		/// Gets or sets the image for the right part of the button.
		/// </summary>
		[Category("Appearance")]
		[Description("Right image for the button.")]
		public virtual Image RightImage { get; set; }

		/// <summary>
		/// Gets or sets the image for the filler part of the button.
		/// </summary>
		[Category("Appearance")]
		[Description("Filler image for the button.")]
		public virtual Image FillerImage { get; set; }

		/// <summary>
		/// Gets or sets the left image for the pressed button.
		/// </summary>
		[Category("Appearance")]
		[Description("Left image for the pressed button.")]
		public virtual Image LeftImagePressed { get; set; }

		/// <summary>
		/// Gets or sets the right image for the pressed button.
		/// </summary>
		[Category("Appearance")]
		[Description("Right image for the pressed button.")]
		public virtual Image RightImagePressed { get; set; }

		/// <summary>
		/// Gets or sets the filler image for the pressed button.
		/// </summary>
		[Category("Appearance")]
		[Description("Filler image for the pressed button.")]
		public virtual Image FillerImagePressed { get; set; }

		/// <summary>
		/// Gets or sets the left image for the disabled button.
		/// </summary>
		[Category("Appearance")]
		[Description("Left image for the disabled button.")]
		public virtual Image LeftImageDisabled { get; set; }

		/// <summary>
		/// Gets or sets the right image for the disabled button.
		/// </summary>
		[Category("Appearance")]
		[Description("Right image for the disabled button.")]
		public virtual Image RightImageDisabled { get; set; }

		/// <summary>
		/// Gets or sets the filler image for the disabled button.
		/// </summary>
		[Category("Appearance")]
		[Description("Filler image for the disabled button.")]
		public virtual Image FillerImageDisabled { get; set; }

		/// <summary>
		/// Gets or sets an offset to be applied to the text in the button when pressed.
		/// </summary>
		[Category("Appearance")]
		[Description("The number to pixels offset the text when the button is pressed.")]
		public virtual Point PressedTextOffset { get; set; }
		#endregion

		#region Private Methods
		/// <summary>
		/// Sets up the string format which is used when rendering the text.
		/// </summary>
		private void InitializeStringFormat()
		{
			stringFmt = new StringFormat();
			// NoWrap keeps the text on a single line even when it is wider than the text area.
			stringFmt.FormatFlags |= StringFormatFlags.NoWrap;

			// apply text alignment for text, to match text alignment for label.
			switch (TextAlign)
			{
				// The horizontal word of each name (Left, Center, Right) sets Alignment to Near,
				// Center or Far, and the vertical word (Top, Middle, Bottom) sets LineAlignment
				// to Near, Center or Far; for example TopRight gives Alignment Far and
				// LineAlignment Near.
				case ContentAlignment.BottomCenter:
					stringFmt.Alignment = StringAlignment.Center;
					stringFmt.LineAlignment = StringAlignment.Far;
					break;
				case ContentAlignment.BottomLeft:
					stringFmt.Alignment = StringAlignment.Near;
					stringFmt.LineAlignment = StringAlignment.Far;
					break;
				case ContentAlignment.BottomRight:
					stringFmt.Alignment = StringAlignment.Far;
					stringFmt.LineAlignment = StringAlignment.Far;
					break;
				case ContentAlignment.MiddleCenter:
					stringFmt.Alignment = StringAlignment.Center;
					stringFmt.LineAlignment = StringAlignment.Center;
					break;
				case ContentAlignment.MiddleLeft:
					stringFmt.Alignment = StringAlignment.Near;
					stringFmt.LineAlignment = StringAlignment.Center;
					break;
				case ContentAlignment.MiddleRight:
					stringFmt.Alignment = StringAlignment.Far;
					stringFmt.LineAlignment = StringAlignment.Center;
					break;
				case ContentAlignment.TopCenter:
					stringFmt.Alignment = StringAlignment.Center;
					stringFmt.LineAlignment = StringAlignment.Near;
					break;
				case ContentAlignment.TopLeft:
					stringFmt.Alignment = StringAlignment.Near;
					stringFmt.LineAlignment = StringAlignment.Near;
					break;
                case ContentAlignment.TopRight:
					stringFmt.Alignment = StringAlignment.Far;
					stringFmt.LineAlignment = StringAlignment.Near;
					break;
			}
		}

		protected override void OnTextAlignChanged(System.EventArgs e)
		{
			// The constructor only captured the alignment current at that time, so the format is
			// rebuilt here to follow later TextAlign changes.
			InitializeStringFormat();
		}
		#endregion

		#region Drawing
		protected override void OnPaint(PaintEventArgs pe)
		{
			Graphics g = pe.Graphics;

			Image leftImage, rightImage, fillerImage;

			// Enabled is checked before pressed, so a disabled button always uses the disabled
			// set; any image in the chosen set may be null, and each part is drawn only when
			// present.
			if (Enabled)
			{
				if (pressed)
				{
					// draw pressed button
					leftImage = LeftImagePressed;
					rightImage = RightImagePressed;
					fillerImage = FillerImagePressed;
				}
				else
				{
					// draw mouse up button
					leftImage = LeftImage;
					rightImage = RightImage;
					fillerImage = FillerImage;
				}
			}
			else
			{
				// draw disabled button
				leftImage = LeftImageDisabled;
				rightImage = RightImageDisabled;
				fillerImage = FillerImageDisabled;
			}

			// draw left image
			if (leftImage != null)
			{
				g.DrawImage(leftImage, 0, 0, leftImage.Width, leftImage.Height);
			}

			// draw right image
			if (rightImage != null)
			{
				g.DrawImage(rightImage, Width - rightImage.Width, 0, rightImage.Width, rightImage.Height);
			}

			// draw fill image
			if (leftImage != null && rightImage != null && fillerImage != null)
			{
				// calculate the portion of button eligible for padding image
				int toPad = Width - leftImage.Width - rightImage.Width;

				// Nearest neighbour scaling widens the filler by repeating pixels instead of
				// blending them, which keeps its edges sharp.
				g.InterpolationMode = InterpolationMode.NearestNeighbor;
				g.PixelOffsetMode = PixelOffsetMode.None;

				// render the full padding image at once, the control's width is sure to be equal or larger
				g.DrawImage(fillerImage, leftImage.Width, 0, toPad, fillerImage.Height);
			}

			// draw the text on the button
			RectangleF textRect = new RectangleF(Padding.Left, Padding.Top, Width - Padding.Left - Padding.Right, Height - Padding.Top - Padding.Bottom);

			// offset the text position for the pressed state when needed.
			if (pressed)
			{
				// For example an offset of (1, 1) moves the text one pixel right and one pixel
				// down while the button is held.
				textRect.X += PressedTextOffset.X;
				textRect.Y += PressedTextOffset.Y;
			}

			g.DrawString(Text, Font, textBrush, textRect, stringFmt);
		}
		#endregion

		public override Size GetPreferredSize(Size proposedSize)
		{
			// The label's own preferred size is only ever raised here: the height to at least the
			// normal filler height, and the width to at least both normal caps side by side.
			Size result = base.GetPreferredSize(proposedSize);

			if (FillerImage != null)
			{
				result.Height = Math.Max(result.Height, FillerImage.Height);
			}

			if (LeftImage != null && RightImage != null)
			{
				result.Width = Math.Max(result.Width, LeftImage.Width + RightImage.Width);
			}

			return result;
		}

        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
        {
            // The height is always replaced with PreferredHeight, so any height set by a caller or
            // the designer is ignored, and the width never drops below PreferredWidth.
            height = PreferredHeight;
            width = Math.Max(width, PreferredWidth);

            base.SetBoundsCore(x, y, width, height, specified);
        }

		protected override void Dispose(bool disposing)
		{
			if (disposing && textBrush != null)
				textBrush.Dispose();
			base.Dispose(disposing);
		}
	}
}
