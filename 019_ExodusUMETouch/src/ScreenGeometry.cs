/*
 * Holds a window's size, state, position, topmost flag and style. Size and position are nullable,
 * so an unset value differs from zero.
 */
using System.Windows;

namespace Exodus.UMETouch
{
    struct ScreenGeometry
    {
        public double? Width { get; set; }
        public double? Height { get; set; }
        public WindowState WindowState { get; set; }
        public double? Left { get; set; }
        public double? Top { get; set; }
        public System.Drawing.Point? Location { get; set; }
        public bool Topmost { get; set; }
        public WindowStyle WindowStyle { get; set; }
    }
}
