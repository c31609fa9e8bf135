/*
 * A RoundedPanel that also turns on DoubleBuffered when constructed.
 */
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Zalvetor.Exodus.UI.Controls
{
	public class SmoothRoundedPanel : RoundedPanel
	{
		public SmoothRoundedPanel()
		{
			DoubleBuffered = true;
		}
	}
}
