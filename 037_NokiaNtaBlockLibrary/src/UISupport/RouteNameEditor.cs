using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;

namespace Nokia.NtaBlockLibrary.UISupport
{
    /// <summary>
    /// Marks a route name longer than 16 characters red in the property grid.
    /// </summary>
    public class RouteNameEditor : UITypeEditor
    {
        public const int MaxRouteNameLength = 16;

        public override bool GetPaintValueSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override void PaintValue(PaintValueEventArgs e)
        {
            string name = e.Value as string;
            if (name != null && name.Length > MaxRouteNameLength)
                e.Graphics.FillRectangle(Brushes.Red, e.Bounds);
        }
    }
}
