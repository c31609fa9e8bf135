/*
 * A tab control whose row of tab headers scrolls sideways when it is wider than the control; the
 * template is the default style in Themes/Generic.xaml.
 */
using System.Windows;
using System.Windows.Controls;

namespace Exodus.Controls.Controls
{
    public class ScrollableTabControl : TabControl
    {
        static ScrollableTabControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ScrollableTabControl), new FrameworkPropertyMetadata(typeof(ScrollableTabControl)));
        }
    }
}
