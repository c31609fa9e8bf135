/*
 * Draws the keyboard icon at its natural size at the top-left of the button's rectangle, and uses
 * the same image when pressed and released.
 */
using Zalvetor.Exodus.UI.Controls;
using System.Windows.Forms;
using System.Drawing;
using ExodusKeyboard.Properties;

namespace ExodusKeyboard {
	class RestoreButton : NoneCtrlButton {
		public RestoreButton(Control parent)
			: base(parent) {
		}

		protected override void OnDrawUp(System.Drawing.Graphics gfx) {
			using (var bmp = Resources.keyboard_icon) {
				gfx.DrawImage(bmp, Rectangle.Left, Rectangle.Top, bmp.Width, bmp.Height);
			}
		}

		protected override void OnDrawDown(System.Drawing.Graphics gfx) {
			OnDrawUp(gfx);
		}
	}
}
