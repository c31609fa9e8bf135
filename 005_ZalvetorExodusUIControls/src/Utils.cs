/*
 * Builds GraphicsPath outlines for custom-drawn controls and reports whether the code runs inside
 * the design tool. Each outline is traced clockwise from the top-left. Each rounded corner is a
 * quarter arc in a square, twice the radius on a side, that is slid from corner to corner.
 * Straight edges are shortened only beside rounded corners. The speech bubble splices a downward
 * spike into the bottom edge, while the tooltip appends its spike as a separate triangle. Each
 * call returns a new path that no one else keeps.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Zalvetor.Exodus.UI.Controls
{
	public static class Utils
	{
        /// <summary>
        /// A non-positive radius throws before any path is built. Corners left out of
        /// roundedCorners stay square because the neighbouring edges run right to the corner point.
        /// Example with rectF (0,0,100,50), r 10 and all corners: the top edge runs from x 10 to
        /// 90, and the corner box moves from (0,0) to (80,0), (80,30) and (0,30).
        /// </summary>
        public static GraphicsPath CreatePathForRoundedRectangle(RectangleF rectF, int roundedCornerRadius, Corners roundedCorners)
        {
            if (roundedCornerRadius <= 0) throw new ArgumentOutOfRangeException("roundedCornerRadius");

            int r = roundedCornerRadius; // For readability's sake...
            bool topLeft = roundedCorners.HasFlag(Corners.TopLeft);
            bool topRight = roundedCorners.HasFlag(Corners.TopRight);
            bool bottomLeft = roundedCorners.HasFlag(Corners.BottomLeft);
            bool bottomRight = roundedCorners.HasFlag(Corners.BottomRight);

            GraphicsPath path = new GraphicsPath();
            path.StartFigure();
            RectangleF cornerRectF = new RectangleF(rectF.X, rectF.Y, r * 2, r * 2);
            // Angles start at three o'clock and sweep clockwise, so 180 plus 90 traces the
            // top-left quarter.
            if (topLeft) path.AddArc(cornerRectF, 180, 90);
            path.AddLine(rectF.Left + (topLeft ? r : 0), rectF.Top, rectF.Right - (topRight ? r : 0), rectF.Top);
            // Offsets are relative to the previous position, so reordering these steps puts arcs
            // in the wrong corners.
            cornerRectF.Offset(rectF.Width - cornerRectF.Width, 0);
            if (topRight) path.AddArc(cornerRectF, 270, 90);
            path.AddLine(rectF.Right, rectF.Top + (topRight ? r : 0), rectF.Right, rectF.Bottom - (bottomRight ? r : 0));
            cornerRectF.Offset(0, rectF.Height - cornerRectF.Height);
            if (bottomRight) path.AddArc(cornerRectF, 0, 90);
            path.AddLine(rectF.Right - (bottomRight ? r : 0), rectF.Bottom, rectF.Left + (bottomLeft ? r : 0), rectF.Bottom);
            cornerRectF.Offset(-rectF.Width + cornerRectF.Width, 0);
            if (bottomLeft) path.AddArc(cornerRectF, 90, 90);
            path.AddLine(rectF.Left, rectF.Bottom - (bottomLeft ? r : 0), rectF.Left, rectF.Top + (topLeft ? r : 0));
            path.CloseFigure();

            return path;
        }

        public static GraphicsPath CreatePathForRoundedRectangle(RectangleF rectF, int roundedCornerRadius)
        {
            return CreatePathForRoundedRectangle(rectF, roundedCornerRadius, Corners.All);
        }

        /// <summary>
        /// Integer twin of the RectangleF overload, with the same tracing and rules.
        /// </summary>
        public static GraphicsPath CreatePathForRoundedRectangle(Rectangle rect, int roundedCornerRadius, Corners roundedCorners)
        {
            if (roundedCornerRadius <= 0) throw new ArgumentOutOfRangeException("roundedCornerRadius");

            int r = roundedCornerRadius; // For readability's sake...
            bool topLeft = roundedCorners.HasFlag(Corners.TopLeft);
            bool topRight = roundedCorners.HasFlag(Corners.TopRight);
            bool bottomLeft = roundedCorners.HasFlag(Corners.BottomLeft);
            bool bottomRight = roundedCorners.HasFlag(Corners.BottomRight);

            GraphicsPath path = new GraphicsPath();
            path.StartFigure();
            Rectangle cornerRect = new Rectangle(rect.X, rect.Y, r * 2, r * 2);
            if (topLeft) path.AddArc(cornerRect, 180, 90);
            path.AddLine(rect.Left + (topLeft ? r : 0), rect.Top, rect.Right - (topRight ? r : 0), rect.Top);
            cornerRect.Offset(rect.Width - cornerRect.Width, 0);
            if (topRight) path.AddArc(cornerRect, 270, 90);
            path.AddLine(rect.Right, rect.Top + (topRight ? r : 0), rect.Right, rect.Bottom - (bottomRight ? r : 0));
            cornerRect.Offset(0, rect.Height - cornerRect.Height);
            if (bottomRight) path.AddArc(cornerRect, 0, 90);
            path.AddLine(rect.Right - (bottomRight ? r : 0), rect.Bottom, rect.Left + (bottomLeft ? r : 0), rect.Bottom);
            cornerRect.Offset(-rect.Width + cornerRect.Width, 0);
            if (bottomLeft) path.AddArc(cornerRect, 90, 90);
            path.AddLine(rect.Left, rect.Bottom - (bottomLeft ? r : 0), rect.Left, rect.Top + (topLeft ? r : 0));
            path.CloseFigure();

            return path;
        }

        public static GraphicsPath CreatePathForRoundedRectangle(Rectangle rect, int roundedCornerRadius)
        {
            return CreatePathForRoundedRectangle(rect, roundedCornerRadius, Corners.All);
        }

		/// <summary>
		/// Always rounds all four corners and cuts a spike into the bottom edge, spikeHeight tall
		/// with a base twice that. A zero spikeLocation gives a symmetric spike at the centre, and
		/// a nonzero one gives a right-angled spike shifted that far.
		/// </summary>
		public static GraphicsPath CreatePathForSpeechBubble(Rectangle rect, int roundedCornerRadius, int spikeLocation, int spikeHeight)
		{
			if (roundedCornerRadius <= 0) throw new ArgumentOutOfRangeException("roundedCornerRadius");

			int r = roundedCornerRadius;

			GraphicsPath path = new GraphicsPath();
			path.StartFigure();
			Rectangle cornerRect = new Rectangle(rect.X, rect.Y, r * 2, r * 2);
			path.AddArc(cornerRect, 180, 90);
			path.AddLine(rect.Left + r, rect.Top, rect.Right - r, rect.Top);
			cornerRect.Offset(rect.Width - cornerRect.Width, 0);
			path.AddArc(cornerRect, 270, 90);
			path.AddLine(rect.Right, rect.Top + r, rect.Right, rect.Bottom - r);
			cornerRect.Offset(0, rect.Height - cornerRect.Height);
			path.AddArc(cornerRect, 0, 90);

			int spikeBaseWidth = spikeHeight * 2;
			int rectCenter = rect.Left + rect.Width / 2;
			int spikeRight;
			int spikeLeft;
			int spikeCenter;
			// Example with rect (0,0,200,100), r 10, spikeHeight 10 and spikeLocation 50:
			// spikeRight = min(160, 190) = 160 and spikeLeft 140, with the tip under 160. The
			// clamp keeps the base off the bottom-right arc.
			if (spikeLocation > 0)
			{
				spikeRight = Math.Min(rectCenter + spikeLocation + spikeBaseWidth / 2, rect.Right - r);
				spikeLeft = spikeRight - spikeBaseWidth;
				spikeCenter = spikeRight;
			}
			else if (spikeLocation < 0)
			{
				// Mirrors the positive case, clamped so the base stays clear of the bottom-left
				// arc.
				spikeLeft = Math.Max(rectCenter + spikeLocation - spikeBaseWidth / 2, rect.Left + r);
				spikeRight = spikeLeft + spikeBaseWidth;
				spikeCenter = spikeLeft;
			}
			else
			{
				spikeRight = rectCenter + spikeBaseWidth / 2;
				spikeLeft = rectCenter - spikeBaseWidth / 2;
				spikeCenter = rectCenter;
			}

			// Despite its name, this tip lies spikeHeight below the bottom edge.
			Point spikeCenterTop = new Point(spikeCenter, rect.Bottom + spikeHeight);
			Point spikeBottomRight = new Point(spikeRight, rect.Bottom);
			Point spikeBottomLeft = new Point(spikeLeft, rect.Bottom);

			// The bottom edge runs right to left to keep the figure clockwise, with the spike
			// drawn in between.
			path.AddLine(rect.Right - r, rect.Bottom, spikeBottomRight.X, spikeBottomRight.Y);
			path.AddLine(spikeBottomRight, spikeCenterTop);
			path.AddLine(spikeCenterTop, spikeBottomLeft);
			path.AddLine(spikeBottomLeft.X, rect.Bottom, rect.Left + r, rect.Bottom);
			cornerRect.Offset(-rect.Width + cornerRect.Width, 0);
			path.AddArc(cornerRect, 90, 90);
			path.AddLine(rect.Left, rect.Bottom - r, rect.Left, rect.Top + r);
			path.CloseFigure();

			return path;
		}

        /// <summary>
        /// AddSpike appends the spike as its own triangle, so a fill covers both shapes but a
        /// stroke also draws the triangle's base along the edge.
        /// </summary>
        public static GraphicsPath CreateTooltip(Rectangle rect, int roundedCornerRadius, RectangleSide spikeSide, int spikePosition, int spikeBaseWidth, int spikeHeight)
        {
            GraphicsPath tooltipPath = CreatePathForRoundedRectangle(rect, roundedCornerRadius);
            AddSpike(tooltipPath, rect, spikeSide, spikePosition, spikeBaseWidth, spikeHeight);
            return tooltipPath;
        }

		/// <summary>
		/// Returns true when the lower-cased, trimmed process name contains devenv. The Process
		/// object is disposed once its name has been read.
		/// </summary>
		public static bool IsDesignMode()
		{
		    var process = Process.GetCurrentProcess();
		    var isProcessDevelop = process.ProcessName.ToLower().Trim().Contains("devenv");

            process.Dispose();

		    return isProcessDevelop;
        }
		
	    /// <summary>
	    /// spikePosition runs from the left edge for the top and bottom sides, or from the top edge
	    /// for the left and right sides, to the start of the base. The tip sits mid-base,
	    /// spikeHeight outside the edge. Example: Top side, rect (0,20,100,50), position 30, base
	    /// 20, height 8 gives (30,20), (40,12), (50,20).
	    /// </summary>
	    private static void AddSpike(GraphicsPath path, Rectangle rect, RectangleSide spikeSide, int spikePosition, int spikeBaseWidth, int spikeHeight)
        {
            if (spikeHeight <= 0) throw new ArgumentOutOfRangeException("spikeHeight");
            if (spikeBaseWidth <= 0) throw new ArgumentOutOfRangeException("spikeBaseWidth");

            Point[] spikePoints;
            switch (spikeSide)
            {
                case RectangleSide.Top:
                    spikePoints = new[]
					{
						new Point(rect.Left + spikePosition, rect.Top),
						new Point(rect.Left + spikePosition + spikeBaseWidth / 2, rect.Top - spikeHeight),
						new Point(rect.Left + spikePosition + spikeBaseWidth, rect.Top),
					};
                    break;

                case RectangleSide.Bottom:
                    spikePoints = new[]
						{
							new Point(rect.Left + spikePosition, rect.Bottom),
							new Point(rect.Left + spikePosition + spikeBaseWidth / 2, rect.Bottom + spikeHeight),
							new Point(rect.Left + spikePosition + spikeBaseWidth, rect.Bottom),
						};
                    break;

                case RectangleSide.Left:
                    spikePoints = new[]
						{
							new Point(rect.Left, rect.Top + spikePosition),
							new Point(rect.Left - spikeHeight, rect.Top + spikePosition + spikeBaseWidth / 2),
							new Point(rect.Left, rect.Top + spikePosition + spikeBaseWidth),
						};
                    break;

                case RectangleSide.Right:
                    spikePoints = new[]
						{
							new Point(rect.Right, rect.Top + spikePosition),
							new Point(rect.Right + spikeHeight, rect.Top + spikePosition + spikeBaseWidth / 2),
							new Point(rect.Right, rect.Top + spikePosition + spikeBaseWidth),
						};
                    break;

                // Throws before the path is touched, so it is left unchanged.
                default:
                    throw new ArgumentOutOfRangeException("spikeSide");
            }

            path.StartFigure();
            path.AddPolygon(spikePoints);
            path.CloseFigure();
        }
    }
}
