/*
 * A borderless pop-up window with rounded corners, shown modally over the kiosk's window.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Exodus.UMETouch.Controls
{
    public class RoundedPopupDialog : Form
    {
        private const int CornerRadius = 20;

        public RoundedPopupDialog()
        {
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            BackColor = Color.White;
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);

            // The window is cut to a rounded rectangle of its current size.
            using (var path = new GraphicsPath())
            {
                var diameter = CornerRadius * 2;
                path.AddArc(0, 0, diameter, diameter, 180, 90);
                path.AddArc(Width - diameter, 0, diameter, diameter, 270, 90);
                path.AddArc(Width - diameter, Height - diameter, diameter, diameter, 0, 90);
                path.AddArc(0, Height - diameter, diameter, diameter, 90, 90);
                path.CloseFigure();
                Region = new Region(path);
            }
        }
    }
}
