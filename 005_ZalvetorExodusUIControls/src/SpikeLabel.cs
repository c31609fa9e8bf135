/*
 * Draws a speech-bubble shape filled with LabelBackColor, with its text inside and a spike on the
 * side named by SpikeSide. Setters either only repaint or, when size or placement depends on them,
 * go through RecalculateBounds or AdjustSize into SetBoundsCore. SetBoundsCore decides the final
 * bounds in three steps: it places the label beside the AttachTo control, sizes it to its
 * preferred size under AutoSize, and clamps it into ParentBounds once that has been set. The
 * attached control's Move, SizeChanged and ParentChanged events re-run that placement, and those
 * handlers are removed on detach or dispose.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Zalvetor.Exodus.UI.Controls
{
	public class SpikeLabel : Control
	{
		#region Private Constants

		/// <summary>
		/// Defaults in pixels, applied through the setters in the constructor and matching the
		/// DefaultValue attributes, so the designer skips unchanged values.
		/// </summary>
		private const int DefaultSpikeHeight = 10;
		private const int DefaultSpikeBaseWidth = 10;
		private const int DefaultRoundedCornerRadius = 10;
		private const int DefaultSpikePosition = 15;

		#endregion

		#region Private Static Fields

		private static readonly Padding DefaultTextPadding = new Padding(5);
		private static readonly Color DefaultLabelBackColor = Color.White;

		#endregion

		#region Private Fields

		/// <summary>
		/// The control the label follows; while it is set, its Move, SizeChanged and ParentChanged
		/// events are subscribed to AttachedToControlUpdated.
		/// </summary>
		private Control attachTo;
		private int spikeHeight;
		private int spikeBaseWidth;
		private RectangleSide spikeSide;
		/// <summary>
		/// OnPaint passes this as the spike's position argument; SetBoundsCore shifts it whenever
		/// clamping moves the label sideways.
		/// </summary>
		private int mSpikePosition;
		private int mSpikeShift;
		private int roundedCornerRadius;
		private Padding textPadding;
		private Color labelBackColor;
		/// <summary>
		/// Clamping rectangle, in the same coordinates as the label's own bounds; the flag turns
		/// clamping on at the first assignment, and nothing in this class clears it.
		/// </summary>
		private Rectangle mParentBounds;
		private bool mParentBoundsSet;

		#endregion

		public SpikeLabel()
		{
			// SupportsTransparentBackColor has to be on before BackColor is set to
			// Color.Transparent at the end, because Control rejects a transparent back color
			// otherwise.
			SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint, true);

			SpikeHeight = DefaultSpikeHeight;
			SpikeBaseWidth = DefaultSpikeBaseWidth;
			RoundedCornerRadius = DefaultRoundedCornerRadius;
			SpikePosition = DefaultSpikePosition;
			TextPadding = DefaultTextPadding;
			LabelBackColor = DefaultLabelBackColor;
			BackColor = Color.Transparent;
		}

		/// <summary>
		/// Assigning does not move the label; the clamp applies from the next SetBoundsCore call,
		/// such as a move, a resize or RecalculateBounds.
		/// </summary>
		public Rectangle ParentBounds
		{
			get { return mParentBounds; }
			set
			{
				mParentBounds = value;
				mParentBoundsSet = true;
			}
		}

		#region Public Properties

		/// <summary>
		/// Re-exposed so the designer shows, serializes and localizes AutoSize;
		/// RefreshProperties.All refreshes the property grid, since a change can resize the label.
		/// </summary>
		[RefreshProperties(RefreshProperties.All)]
		[DefaultValue(false)]
		[Browsable(true)]
		[Localizable(true)]
		[EditorBrowsable(EditorBrowsableState.Always)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public override bool AutoSize { get { return base.AutoSize; } set { base.AutoSize = value; } }

		#endregion

		#region Overrides

		protected override void Dispose(bool disposing)
		{
			// Unsubscribing keeps the attached control's events from reaching this label after it
			// is disposed.
			if (disposing)
				DetachFromControl();
			base.Dispose(disposing);
		}

		[Description("The color of the label's background.")]
		[Category("Appearance")]
		public Color LabelBackColor
		{
			get { return labelBackColor; }
			set
			{
				labelBackColor = value;
				Invalidate();
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never), Bindable(false), Browsable(false)]
		public override Color BackColor { get { return base.BackColor; } set { base.BackColor = value; } }

		[Description("The radius of the rounded corners.")]
		[Category("Appearance")]
		[DefaultValue(DefaultRoundedCornerRadius)]
		public int RoundedCornerRadius
		{
			get { return roundedCornerRadius; }
			set
			{
				roundedCornerRadius = value;
				Invalidate();
			}
		}

		/// <summary>
		/// Shrinks rect inward by padding; (0,10,100,40) with Padding(5) becomes (5,15,90,30).
		/// </summary>
		private static void ApplyPadding(ref Rectangle rect, Padding padding)
		{
			rect.X += padding.Left;
			rect.Y += padding.Top;
			rect.Width -= padding.Left + padding.Right;
			rect.Height -= padding.Top + padding.Bottom;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

			// The bubble body is the client area minus a strip SpikeHeight deep on SpikeSide; a
			// 100x40 label with SpikeSide Top and SpikeHeight 10 gets a body of (0,10,100,30).
			Rectangle tooltipRect = new Rectangle(Point.Empty, Size);
			switch (SpikeSide)
			{
				case RectangleSide.Top:
					tooltipRect.Y += SpikeHeight;
					tooltipRect.Height -= SpikeHeight;
					break;
				case RectangleSide.Bottom:
					tooltipRect.Height -= SpikeHeight;
					break;
				case RectangleSide.Left:
					tooltipRect.X += SpikeHeight;
					tooltipRect.Width -= SpikeHeight;
					break;
				case RectangleSide.Right:
					tooltipRect.Width -= SpikeHeight;
					break;
				// Any other SpikeSide value aborts painting with an exception.
				default:
					throw new InvalidOperationException();
			}

			e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;

			using (GraphicsPath path = Utils.CreateTooltip(tooltipRect, RoundedCornerRadius, SpikeSide, SpikePosition, SpikeBaseWidth, SpikeHeight))
			using (SolidBrush brush = new SolidBrush(LabelBackColor))
			{
				e.Graphics.FillPath(brush, path);
			}

			Rectangle textBounds = tooltipRect;
			ApplyPadding(ref textBounds, TextPadding);

			// Text is centered vertically and aligned to the near edge inside the padded body.
			using (StringFormat format = new StringFormat
			{
				LineAlignment = StringAlignment.Center,
				Alignment = StringAlignment.Near
			})
			using (SolidBrush brush = new SolidBrush(ForeColor))
			{
				e.Graphics.DrawString(Text, Font, brush, textBounds, format);
			}
		}

		#endregion

		#region Public Properties

		[DefaultValue(DefaultSpikeBaseWidth)]
		public int SpikeBaseWidth
		{
			get { return spikeBaseWidth; }
			set
			{
				spikeBaseWidth = value;
				Invalidate();
			}
		}

		/// <summary>
		/// Designer serialization hook: TextPadding is written only when it differs from the
		/// five-pixel default, as a Padding value cannot appear in an attribute argument.
		/// </summary>
		private bool ShouldSerializeTextPadding()
		{
			return !TextPadding.Equals(DefaultTextPadding);
		}

		public Padding TextPadding
		{
			get { return textPadding; }
			set
			{
				// AdjustSize runs before Invalidate, so an AutoSize label takes its new size
				// before it repaints.
				textPadding = value;
				AdjustSize();
				Invalidate();
			}
		}

		[DefaultValue(DefaultSpikePosition)]
		public int SpikePosition
		{
			get { return mSpikePosition; }
			set
			{
				mSpikePosition = value;
				Invalidate();
			}
		}

		#endregion

		public override Size GetPreferredSize(Size proposedSize)
		{
			// Hidden labels ask for no space; proposedSize is otherwise ignored.
			if (!Visible)
				return Size.Empty;

			using (Graphics g = CreateGraphics())
			{
				Size preferredSize = Size.Empty;

				// Text measuring 60.3 by 13.2 rounds up to 61x14, and Padding(5) adds 10 each way
				// to give 71x24. SpikeSide Top with SpikeHeight 10 then gives 71x34; the spike
				// strip goes on the height for Top and Bottom and on the width for Left and Right.
				SizeF textSize = g.MeasureString(Text, Font);

				preferredSize.Width += (int)Math.Ceiling(textSize.Width);
				preferredSize.Height += (int)Math.Ceiling(textSize.Height);

				preferredSize.Width = preferredSize.Width + TextPadding.Horizontal;
				preferredSize.Height = preferredSize.Height + TextPadding.Vertical;

				switch (SpikeSide)
				{
					case RectangleSide.Top:
					case RectangleSide.Bottom:
						preferredSize.Height += SpikeHeight;
						break;
					case RectangleSide.Left:
					case RectangleSide.Right:
						preferredSize.Width += SpikeHeight;
						break;
				}

				return preferredSize;
			}
		}

		/// <summary>
		/// Designer serialization hook: SpikeSide is saved only while the label is attached to a
		/// control.
		/// </summary>
		private bool ShouldSerializeSpikeSide()
		{
			return AttachTo != null;
		}

		public RectangleSide SpikeSide
		{
			get { return spikeSide; }
			set
			{
				// Setting the current side does nothing; otherwise bounds are recomputed, because
				// both the attached placement and the preferred size depend on the side.
				if (spikeSide == value)
					return;

				spikeSide = value;
				Invalidate();
				RecalculateBounds();
			}
		}

		private void DetachFromControl()
		{
			if (attachTo == null)
				return;

			attachTo.Move -= AttachedToControlUpdated;
			attachTo.SizeChanged -= AttachedToControlUpdated;
			attachTo.ParentChanged -= AttachedToControlUpdated;
			attachTo = null;
		}

		public Control AttachTo
		{
			get
			{ return attachTo; }
			set
			{
				// Re-assigning the same control returns early, so the handlers are never
				// subscribed twice.
				if (ReferenceEquals(value, attachTo))
					return;

				DetachFromControl();
				attachTo = value;

				// Null only detaches; the label stays where it was.
				if (attachTo == null)
					return;

				attachTo.Move += AttachedToControlUpdated;
				attachTo.SizeChanged += AttachedToControlUpdated;
				attachTo.ParentChanged += AttachedToControlUpdated;
				// Positions the label beside the new control at once instead of waiting for its
				// next event.
				RecalculateBounds();
			}
		}

		private void AttachedToControlUpdated(object sender, EventArgs e)
		{
			RecalculateBounds();
		}

		protected override void OnParentChanged(EventArgs e)
		{
			base.OnParentChanged(e);
			// A new parent changes the coordinate space that the attached control's bounds are
			// mapped into.
			RecalculateBounds();
		}

		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
			AdjustSize();
		}

		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);
			AdjustSize();
		}

		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
			if (Visible)
				AdjustSize();
		}

		[DefaultValue(DefaultSpikeHeight)]
		public int SpikeHeight
		{
			get { return spikeHeight; }
			set
			{
				// Zero or negative heights throw ArgumentOutOfRangeException; a valid height
				// changes the body rectangle and the preferred size, so bounds are recomputed.
				if (value <= 0)
					throw new ArgumentOutOfRangeException("value");
				spikeHeight = value;
				RecalculateBounds();
				Invalidate();
			}
		}

		private void RecalculateBounds()
		{
			// Re-submits the current bounds so the attach, AutoSize and clamp rules in
			// SetBoundsCore run again.
			SetBoundsCore(Left, Top, Width, Height, BoundsSpecified.All);
		}

		private void AdjustSize()
		{
			if (!AutoSize)
				return;

			// The Size assignment also goes through SetBoundsCore, so attachment and clamping
			// still apply.
			Size = PreferredSize;
		}

		protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
		{
			// Placement needs both controls to have a parent; the attached bounds are mapped
			// through screen coordinates, so the two may sit in different containers.
			if (attachTo != null && attachTo.Parent != null && Parent != null)
			{
				Rectangle attachedBounds = attachTo.Parent.RectangleToScreen(attachTo.Bounds);
				Rectangle bounds = Parent.RectangleToClient(attachedBounds);

				// The spike side faces the target: Top puts the label below it, Bottom above, Left
				// to its right and Right to its left. A target at (50,20) sized 80x24 in the same
				// parent with SpikeSide Top puts the label at (50,44). Bottom and Right subtract
				// the label's final height or width.
				switch (SpikeSide)
				{
					case RectangleSide.Top:
						bounds.Offset(0, attachTo.Height);
						break;
					case RectangleSide.Bottom:
						bounds.Offset(0, -(AutoSize ? PreferredSize.Height : height));
						break;
					case RectangleSide.Left:
						bounds.Offset(attachTo.Width, 0);
						break;
					case RectangleSide.Right:
						bounds.Offset(-(AutoSize ? PreferredSize.Width : width), 0);
						break;
					default:
						throw new ArgumentOutOfRangeException();
				}

				// Only the location comes from the attached control; width and height stay as
				// requested.
				if (bounds.X != x)
				{
					specified |= BoundsSpecified.X;
					x = bounds.X;
				}

				if (bounds.Y != y)
				{
					specified |= BoundsSpecified.Y;
					y = bounds.Y;
				}
			}

			if (AutoSize)
			{
				// With AutoSize on, the requested size is replaced by the preferred size whatever
				// the caller passed.
				Size preferredSize = PreferredSize;
				if (width != preferredSize.Width)
				{
					specified |= BoundsSpecified.Width;
					width = preferredSize.Width;
				}

				if (height != preferredSize.Height)
				{
					specified |= BoundsSpecified.Height;
					height = preferredSize.Height;
				}
			}

			Rectangle newbounds = new Rectangle(x, y, width, height);

			if (mParentBoundsSet)
			{
				// Clamping moves the label without resizing it, and the spike position absorbs the
				// horizontal shift so the spike keeps pointing at the same spot. If x is -8 and
				// ParentBounds starts at 0, the label moves to 0 and a SpikePosition of 15 becomes
				// 7.
				newbounds = MoveToBounds(newbounds, mParentBounds);
				int shift = x - newbounds.Left;
				mSpikePosition += shift - mSpikeShift;
				mSpikeShift = shift;
			}

			base.SetBoundsCore(newbounds.Left, newbounds.Top, newbounds.Width, newbounds.Height, specified);
		}

		/// <summary>
		/// Pushes self inside bounds without changing its size; right and bottom are checked after
		/// left and top, so a rectangle larger than bounds ends flush with the right or bottom
		/// edge. Self (180,90,50,30) in bounds (0,0,200,100) becomes (150,70,50,30).
		/// </summary>
		private static Rectangle MoveToBounds(Rectangle self, Rectangle bounds)
		{
			int x = self.Left;

			int y = self.Top;
			int width = self.Width;
			int height = self.Height;

			if (x < bounds.Left)
			{
				int difference = bounds.Left - x;
				x += difference;
			}

			if (x + width > bounds.Left + bounds.Width)
			{
				int difference = x + width - (bounds.Left + bounds.Width);
				x -= difference;
			}

			if (y < bounds.Top)
			{
				int difference = bounds.Top - y;
				y += difference;
			}

			if (y + height > bounds.Top + bounds.Height)
			{
				int difference = y + height - (bounds.Top + bounds.Height);
				y -= difference;
			}

			return new Rectangle(x, y, width, height);
		}
	}
}
