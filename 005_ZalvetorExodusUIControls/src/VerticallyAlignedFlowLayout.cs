/*
 * Lays out a FlowLayoutPanel's children through a layout engine that the panel creates on first
 * request and keeps. The engine places the visible children in a single left-to-right row, each
 * centered on the horizontal midline of the display rectangle, and reads none of the panel's flow
 * or wrap settings.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Layout;

namespace Zalvetor.Exodus.UI.Controls
{
	public class VerticallyAlignedFlowLayout : FlowLayoutPanel
	{
		private VerticallyAlignedLayoutEngine layoutEngine;

		#region overrides
		public override LayoutEngine LayoutEngine
		{
			get
			{
				if (layoutEngine == null)
				{
					layoutEngine = new VerticallyAlignedLayoutEngine();
				}
				return layoutEngine;
			}
		}

		#endregion
	}

	public class VerticallyAlignedLayoutEngine : LayoutEngine
	{
		public override bool Layout(object container, LayoutEventArgs layoutEventArgs)
		{
			Control parentControl = (Control)container;

			Rectangle rectangle = parentControl.DisplayRectangle;
			Point currentLocation = rectangle.Location;
			foreach (Control c in parentControl.Controls)
			{
				// Every child with AutoSize, hidden ones included, is resized to its preferred
				// size for the display rectangle before placement.
				if (c.AutoSize)
				{
					c.Size = c.GetPreferredSize(rectangle.Size);
				}
			}

			int heightMiddle = rectangle.Height / 2;
			currentLocation.Offset(0, heightMiddle);
			foreach (Control control in parentControl.Controls)
			{
				if (control.Visible)
				{
					Padding margin = control.Margin;
					// With a display rectangle at (0,0) of height 100, a 20-high child with
					// 3-pixel margins lands at y 50 + 3 - 26/2 = 40, spanning 40 to 60 around the
					// midline.
					currentLocation.Offset(margin.Left, control.Margin.Top - (control.Height + control.Margin.Vertical) / 2);
					control.Location = currentLocation;
					currentLocation.X += control.Width + control.Margin.Right;

					currentLocation.Y = rectangle.Y + heightMiddle;
				}
			}
			// Returning false tells the caller that the parent needs no layout of its own.
			return false;
		}
	}
}
