/*
 * Arranges the visible controls of a container in rows that are centred both across and down.
 * Layout takes the direct child controls of the container and keeps the visible ones. It then splits
 * them into rows with Chunkify, measures each row's height and width, and places the controls left
 * to right from a centred start x, moving down one row at a time.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Layout;

namespace Zalvetor.Exodus.UI.Controls
{
	internal class CenterLayoutEngine2 : LayoutEngine
	{		
		public int ControlsPerRow { get; set; }
		public int RowSpacing { get; set; }
		public int ColumnSpacing { get; set; }

		public CenterLayoutEngine2(int controlsPerRow)
		{
			ControlsPerRow = controlsPerRow;
			RowSpacing = 5;
			ColumnSpacing = 5;
		}

		public override bool Layout(object container, LayoutEventArgs layoutEventArgs)
		{
			var parentControl = (Control)container;
			var controls = (from Control control in parentControl.Controls where control.Visible select control).ToList();
			var chunks = Chunkify(controls);
			var rowHeights = new List<int>();
			foreach (var chunk in chunks)
				rowHeights.Add(chunk.Max(ctrl => ctrl.Height));
			var rowWidths = new List<int>();
			foreach (var chunk in chunks)
				rowWidths.Add(chunk.Sum(ctrl => ctrl.Width) + (ColumnSpacing * chunk.Count())); 
			// The block of rows is centred on the summed row heights plus the spacing between rows; a
			// container 200 high with rows of 40 and 30 and spacing 5 starts at y = 100 - 37 = 63.
			int y = parentControl.Height / 2 - (rowHeights.Sum() + RowSpacing * (rowHeights.Count - 1)) / 2;
			var i = 0;
			foreach (var chunk in chunks)
			{
				var x = parentControl.Width / 2 - (rowWidths[i] / 2);
				foreach (var ctrl in chunk)
				{
					ctrl.Location = new System.Drawing.Point(x, y);
					x += ctrl.Width + ColumnSpacing;
				}
				y += rowHeights[i++] + RowSpacing;
			}
			// False tells the caller that the parent does not need to lay itself out again.
			return false;
		}

		/// <summary>
		/// Splits the controls into rows of at most five. Full rows of five are taken while more
		/// than ten remain, then the last six to ten are split into two near-even rows by the
		/// lookup; 13 controls give 5, then 8 are left, which become 4 and 4. An empty list gives
		/// no rows, and no row is ever empty, which the Max call in Layout relies on.
		/// </summary>
		public static List<List<Control>> Chunkify(List<Control> source)
		{
			var ret = new List<List<Control>>();
			if (source.Count == 0)
				return ret;
			var remainder = new List<Control>(source);
			const int controlsPerRow = 5;
			var lookup = new Dictionary<int, IntPair>();
			lookup[5] = new IntPair
			{
				A = 5,
				B = 0
			};
			lookup[6] = new IntPair
			{
				A = 3,
				B = 3
			};
			lookup[7] = new IntPair
			{
				A = 4,
				B = 3
			};
			lookup[8] = new IntPair
			{
				A = 4,
				B = 4
			};
			lookup[9] = new IntPair
			{
				A = 5,
				B = 4
			};
			lookup[10] = new IntPair
			{
				A = 5,
				B = 5
			};
			while (remainder.Count() > (controlsPerRow * 2))
			{
				ret.Add(remainder.Take(controlsPerRow).ToList());
				remainder = remainder.Skip(controlsPerRow).ToList();
			}
			if (remainder.Count() <= controlsPerRow)
				ret.Add(remainder);
			else
			{
				var finalCut = lookup[remainder.Count()];
				ret.Add(remainder.Take(finalCut.A).ToList());
				remainder = remainder.Skip(finalCut.A).ToList();
				ret.Add(remainder.Take(finalCut.B).ToList());
			}
			return ret;
		}

		/// <summary>
		/// Yields only controls without children, recursing depth-first into every container
		/// instead of yielding it.
		/// </summary>
		public static IEnumerable<Control> AllControls(Control.ControlCollection controls)
		{
			foreach (Control control in controls)
			{
				if (control.HasChildren)
				{
					foreach (var child in AllControls(control.Controls))
						yield return child;
				}
				else
					yield return control;
			}
		}

		private struct IntPair
		{
			public int A
			{
				get;
				set;
			}

			public int B
			{
				get;
				set;
			}
		}
	}
}
