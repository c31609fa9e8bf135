/*
 * A button of the main window's top menu, drawn by its default style in Themes/Generic.xaml.
 */
using System.Windows;
using System.Windows.Controls;

namespace Exodus.Controls.Controls
{
    public class MenuButton : Button
    {
        static MenuButton()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(MenuButton), new FrameworkPropertyMetadata(typeof(MenuButton)));
        }
    }
}
