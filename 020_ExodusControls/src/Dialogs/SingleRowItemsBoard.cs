/*
 * One row of buttons, one per item, that scrolls sideways; a click reports the item through
 * ItemSelected.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using Exodus.Controls.Converters;

namespace Exodus.Controls.Dialogs
{
    public class SingleRowItemsBoard : UserControl
    {
        private readonly StackPanel _row;
        private IEnumerable _items;

        public event Action<object> ItemSelected;

        public SingleRowItemsBoard()
        {
            _row = new StackPanel { Orientation = Orientation.Horizontal };
            Content = new ScrollViewer
            {
                HorizontalScrollBarVisibility = ScrollBarVisibility.Auto,
                VerticalScrollBarVisibility = ScrollBarVisibility.Disabled,
                PanningMode = PanningMode.HorizontalOnly,
                Content = _row
            };
        }

        public IEnumerable Items
        {
            get { return _items; }
            set
            {
                _items = value;
                _row.Children.Clear();
                if (value == null)
                    return;
                foreach (object item in value)
                {
                    object current = item;
                    var button = new Button { Content = item, Margin = new Thickness(5), MinWidth = 120, FontSize = FontSizeProvider.ControlFontSize };
                    button.Click += (s, e) =>
                    {
                        var selected = ItemSelected;
                        if (selected != null)
                            selected(current);
                    };
                    _row.Children.Add(button);
                }
            }
        }
    }
}
