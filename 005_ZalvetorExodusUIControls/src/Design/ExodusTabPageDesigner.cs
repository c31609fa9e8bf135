/*
 * Gives design-time support to ExodusTabPage by drawing a dashed outline around the page, so its
 * bounds stay visible on the design surface.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Windows.Forms.Design;

#pragma warning disable 1591

namespace Zalvetor.Exodus.UI.Controls.Design
{
    public class ExodusTabPageDesigner : ScrollableControlDesigner
    {
        private ExodusTabPage tp;

        protected override void OnPaintAdornments(PaintEventArgs e)
        {
            base.OnPaintAdornments(e);

            using (var pen = new Pen(SystemColors.ControlDark, 1.0f))
            {
                pen.DashStyle = DashStyle.Dash;
                // Width - 1 and Height - 1 keep the right and bottom edges inside the painted
                // area.
                e.Graphics.DrawRectangle(pen, 0, 0, tp.Width - 1, tp.Height - 1);
            }
        }

        public override void Initialize(IComponent component)
        {
            tp = component as ExodusTabPage;
            if (tp == null)
            {
                // The error is shown, but base initialisation still runs.
                DisplayError(new Exception("You attempted to use a ExodusTabPageDesigner with a class that does not inherit from ExodusTabPage."));
            }

            base.Initialize(component);
        }
    }
}
#pragma warning restore 1591
