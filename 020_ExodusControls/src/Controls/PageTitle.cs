/*
 * A ContentControl that adds nothing beyond picking up its own default style, keyed to its type.
 */
using System.Windows.Controls;

namespace Exodus.Controls.Controls
{
    public class PageTitle : ContentControl
    {
        static PageTitle()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(PageTitle), new System.Windows.FrameworkPropertyMetadata(typeof(PageTitle)));
        }
    }
}
