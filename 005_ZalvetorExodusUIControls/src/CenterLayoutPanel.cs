/*
 * CenterLayoutPanel hands layout to a CenterLayoutEngine2, constructed with 5 on first request and
 * reused, and lays out again when its handle is created. RatioLayoutEngine places visible children
 * in one row and offsets the row by a fraction of the free space in each direction.
 * CenterLayoutEngine fixes both fractions at 0.5 to center the row.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Layout;

namespace Zalvetor.Exodus.UI.Controls
{
	public class CenterLayoutPanel : Panel
	{
		private CenterLayoutEngine2 layoutEngine;

		protected override void OnHandleCreated(System.EventArgs e)
		{
			// Lays the children out once the handle exists, before base raises HandleCreated.
			PerformLayout();			
			base.OnHandleCreated(e);
		}
		public override LayoutEngine LayoutEngine
		{
			get
			{
				if (layoutEngine == null)
				{
					layoutEngine = new CenterLayoutEngine2(5);
				}
				return layoutEngine;
			}
		}
	}

	public class RatioLayoutEngine : LayoutEngine
	{
		private readonly double _horizontalRatio;
		private readonly double _verticalRatio;

		public RatioLayoutEngine(double horizontalRatio, double verticalRatio)
		{
			_horizontalRatio = horizontalRatio;
			_verticalRatio = verticalRatio;
		}

		public override bool Layout(object container, LayoutEventArgs layoutEventArgs)
		{
			Control parentControl = (Control)container;

			Rectangle rectangle = parentControl.DisplayRectangle;
			Point currentLocation = rectangle.Location;

			int width = 0;
			int height = 0;
			foreach (Control c in parentControl.Controls)
			{
				if (c.Visible)
				{
					if (c.AutoSize)
					{
						c.Size = c.GetPreferredSize(rectangle.Size);
					}
					width += c.Margin.Left + c.Width + c.Margin.Right;
					// Row height is the tallest child without margins, while row width includes
					// each child's left and right margins.
					height = System.Math.Max(height, c.Size.Height);
				}
			}

			// The offset is free space times the ratio. A 300x100 display holding two 50x20
			// children with 3-pixel margins gives a row 112 wide, so the row starts at x 94 and y
			// 40, and the first child lands at (97,43). A row wider than the display gives a
			// negative offset.
			int renderY = (int) ((rectangle.Height - height)*_verticalRatio);

			currentLocation.Offset((int) ((rectangle.Width - width)*_horizontalRatio), renderY);
			foreach (Control control in parentControl.Controls)
			{
				if (control.Visible)
				{
					Padding margin = control.Margin;
					currentLocation.Offset(margin.Left, control.Margin.Top);
					control.Location = currentLocation;
					currentLocation.X += control.Width + control.Margin.Right;
					currentLocation.Y = rectangle.Y + renderY;
				}
			}

			return false;
		}
	}

	public class CenterLayoutEngine : RatioLayoutEngine
	{
		public CenterLayoutEngine()
			: base(0.5, 0.5)
		{
		}
	}
}
