/*
 * Builds a rounded-rectangle path with all four corners rounded, then fills or outlines it with
 * high-quality smoothing inside a saved graphics state that is restored even if drawing throws.
 */
namespace Zalvetor.Exodus.UI.Controls
{
	using System;
	using System.Drawing;
	using System.Drawing.Drawing2D;

	public static class GraphicsExtension
	{
		private static void Handle(Graphics graphics, Rectangle rectangle, int cornerRadius, Action<GraphicsPath> handler)
		{
			GraphicsPath path = Utils.CreatePathForRoundedRectangle(rectangle, cornerRadius, Corners.All);

			GraphicsState state = graphics.Save();

			try
			{
				// Smoothing is set only after Save, so Restore returns the caller's own smoothing
				// mode.
				graphics.SmoothingMode = SmoothingMode.HighQuality;
				handler(path);
			}
			finally
			{
				graphics.Restore(state);
				path.Dispose();
			}
		}

		public static void FillRoundedRectangle(this Graphics graphics, Brush brush, Rectangle rectangle, int cornerRadius)
		{
			Handle(graphics, rectangle, cornerRadius, path =>
				{
					graphics.FillPath(brush, path);
				});
		}

		public static void DrawRoundedRectangle(this Graphics graphics, Pen pen, Rectangle rectangle, int cornerRadius)
		{
			Handle(graphics, rectangle, cornerRadius, path =>
			{
				// Differs from FillRoundedRectangle only in stroking the path with the pen.
				graphics.DrawPath(pen, path);
			});
		}
	}
}
