/*
 * A panel created with the transparent extended window style that skips background painting, so
 * what lies beneath it shows through.
 */
using System.Windows.Forms;

namespace Zalvetor.Exodus.UI.Controls
{
	public class TransparentPanel : Panel
	{
		public TransparentPanel()
			: base()
		{
		}

		protected override CreateParams CreateParams
		{
			get
			{
				CreateParams cp = base.CreateParams;
				cp.ExStyle |= 0x00000020; // Turn on WS_EX_TRANSPARENT

				return cp;
			}
		}

		protected override void OnPaintBackground(PaintEventArgs e)
		{
		}
	}
}
