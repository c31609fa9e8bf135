/*
 * The body of a MessageDialog: the message text above a row of buttons, one per ButtonMetadata.
 * A click reports the metadata of the clicked button through ButtonClick.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Exodus.Controls.MetaData;

namespace Exodus.Controls.Dialogs
{
    public class MessageDialogContent : UserControl
    {
        private readonly TextBlock _text;
        private readonly StackPanel _buttonsPanel;
        private ButtonMetadata[] _buttons;

        public event Action<ButtonMetadata> ButtonClick;

        public MessageDialogContent()
        {
            _text = new TextBlock { TextWrapping = TextWrapping.Wrap, Margin = new Thickness(10) };
            _buttonsPanel = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };

            var layout = new DockPanel();
            DockPanel.SetDock(_buttonsPanel, Dock.Bottom);
            layout.Children.Add(_buttonsPanel);
            layout.Children.Add(_text);
            Content = layout;
        }

        public string Text
        {
            get { return _text.Text; }
            set { _text.Text = value; }
        }

        public ButtonMetadata[] Buttons
        {
            get { return _buttons; }
            set
            {
                _buttons = value ?? new ButtonMetadata[0];
                _buttonsPanel.Children.Clear();
                foreach (ButtonMetadata metadata in _buttons)
                    _buttonsPanel.Children.Add(CreateButton(metadata));
            }
        }

        private Button CreateButton(ButtonMetadata metadata)
        {
            var button = new Button { MinWidth = 100, Margin = new Thickness(5), DataContext = metadata };
            button.SetBinding(ContentProperty, new Binding("Text"));
            button.SetBinding(IsEnabledProperty, new Binding("Enabled"));
            button.SetBinding(VisibilityProperty, new Binding("Visible") { Converter = new BooleanToVisibilityConverter() });
            button.Click += (s, e) =>
            {
                var click = ButtonClick;
                if (click != null)
                    click(metadata);
            };
            return button;
        }
    }
}
