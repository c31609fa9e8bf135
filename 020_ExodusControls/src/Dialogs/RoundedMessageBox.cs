/*
 * A message box in its own top-level window with rounded corners: a header, the message and a row
 * of buttons. ShowDialog blocks until a button closes it (or the window is closed otherwise) and
 * answers which button it was. The captions passed replace the standard ones, in button order.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Exodus.Controls.Dialogs
{
    public class RoundedMessageBox : Window
    {
        private MessageBoxResult _result;

        public RoundedMessageBox()
        {
            WindowStyle = WindowStyle.None;
            AllowsTransparency = true;
            Background = Brushes.Transparent;
            ResizeMode = ResizeMode.NoResize;
            SizeToContent = SizeToContent.WidthAndHeight;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            ShowInTaskbar = false;
        }

        /// <summary>
        /// Shows the box and waits for the user. Closing it without a button answers None.
        /// </summary>
        public MessageBoxResult ShowDialog(string title, string message, MessageBoxButton buttons, params string[] buttonCaptions)
        {
            Title = title;
            _result = MessageBoxResult.None;

            var buttonsPanel = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            MessageBoxResult[] results = GetResults(buttons);
            for (int i = 0; i < results.Length; i++)
            {
                string caption = buttonCaptions != null && i < buttonCaptions.Length ? buttonCaptions[i] : GetStandardCaption(results[i]);
                buttonsPanel.Children.Add(CreateButton(caption, results[i]));
            }

            var layout = new DockPanel { MinWidth = 300 };
            var header = new TextBlock { Text = title, FontSize = 20, FontWeight = FontWeights.Bold, Margin = new Thickness(0, 0, 0, 10) };
            DockPanel.SetDock(header, Dock.Top);
            DockPanel.SetDock(buttonsPanel, Dock.Bottom);
            layout.Children.Add(header);
            layout.Children.Add(buttonsPanel);
            layout.Children.Add(new TextBlock { Text = message, TextWrapping = TextWrapping.Wrap, MaxWidth = 600, Margin = new Thickness(0, 0, 0, 10) });

            Content = new Border
            {
                Background = Brushes.White,
                BorderBrush = Brushes.Gray,
                BorderThickness = new Thickness(2),
                CornerRadius = new CornerRadius(8),
                Padding = new Thickness(10),
                Child = layout
            };

            ShowDialog();
            return _result;
        }

        private Button CreateButton(string caption, MessageBoxResult result)
        {
            var button = new Button { Content = caption, MinWidth = 100, Margin = new Thickness(5) };
            button.Click += (s, e) =>
            {
                _result = result;
                Close();
            };
            return button;
        }

        private static MessageBoxResult[] GetResults(MessageBoxButton buttons)
        {
            switch (buttons)
            {
                case MessageBoxButton.OKCancel:
                    return new[] { MessageBoxResult.OK, MessageBoxResult.Cancel };
                case MessageBoxButton.YesNo:
                    return new[] { MessageBoxResult.Yes, MessageBoxResult.No };
                case MessageBoxButton.YesNoCancel:
                    return new[] { MessageBoxResult.Yes, MessageBoxResult.No, MessageBoxResult.Cancel };
                default:
                    return new[] { MessageBoxResult.OK };
            }
        }

        private static string GetStandardCaption(MessageBoxResult result)
        {
            switch (result)
            {
                case MessageBoxResult.Cancel:
                    return MessageDialog.ButtonCancel.Text;
                case MessageBoxResult.Yes:
                    return MessageDialog.ButtonYes.Text;
                case MessageBoxResult.No:
                    return MessageDialog.ButtonNo.Text;
                default:
                    return MessageDialog.ButtonOK.Text;
            }
        }
    }
}
