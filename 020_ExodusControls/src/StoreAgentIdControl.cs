/*
 * Asks for the store agent's id: a title, a subtitle, a text box (with a placeholder) and the ids
 * used recently as buttons that fill it in. OK is enabled while the text is MinLength to MaxLength
 * long (0 means no limit) and reports the id, which then heads the shared RecentIDs list. The first
 * focus on the text box raises TextInputRequired, so that the host can bring up a keyboard.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Exodus.Controls.Converters;

namespace Exodus.Controls
{
    public class StoreAgentIdControl : UserControl
    {
        private static List<string> _recentIDs = new List<string>();

        private readonly TextBlock _mainTitle;
        private readonly TextBlock _subTitle;
        private readonly ExtendedTextBox _textBox;
        private readonly WrapPanel _recentPanel;
        private readonly Button _okButton;
        private readonly Button _cancelButton;

        public event Action<string> OkClick;
        public event Action CancelClick;
        public event Action TextInputRequired;

        public StoreAgentIdControl()
        {
            Background = new SolidColorBrush(Colors.WhiteSmoke);
            FontSize = FontSizeProvider.ControlFontSize;

            _mainTitle = new TextBlock { FontSize = FontSizeProvider.MessageFontSize, FontWeight = FontWeights.Bold, Margin = new Thickness(10) };
            _subTitle = new TextBlock { TextWrapping = TextWrapping.Wrap, Margin = new Thickness(10, 0, 10, 10) };
            _textBox = new ExtendedTextBox { Margin = new Thickness(10), ShowPlaceHolder = true };
            _recentPanel = new WrapPanel { Margin = new Thickness(5) };
            _okButton = new Button { MinWidth = 100, Margin = new Thickness(5), IsEnabled = false };
            _cancelButton = new Button { MinWidth = 100, Margin = new Thickness(5) };

            _textBox.TextChanged += (s, e) => UpdateState();
            _textBox.GotFocus += (s, e) =>
            {
                var required = TextInputRequired;
                if (required != null)
                    required();
            };
            _okButton.Click += (s, e) => OnOk();
            _cancelButton.Click += (s, e) =>
            {
                var cancel = CancelClick;
                if (cancel != null)
                    cancel();
            };

            var buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            buttons.Children.Add(_okButton);
            buttons.Children.Add(_cancelButton);

            var layout = new StackPanel();
            layout.Children.Add(_mainTitle);
            layout.Children.Add(_subTitle);
            layout.Children.Add(_textBox);
            layout.Children.Add(_recentPanel);
            layout.Children.Add(buttons);
            Content = layout;

            Loaded += (s, e) => ShowRecentIDs();
        }

        /// <summary>
        /// Shared by every instance; the newest id first.
        /// </summary>
        public static List<string> RecentIDs
        {
            get { return _recentIDs; }
            set { _recentIDs = value ?? new List<string>(); }
        }

        public int MinLength { get; set; }

        public int MaxLength
        {
            get { return _textBox.MaxLength; }
            set { _textBox.MaxLength = value; UpdateState(); }
        }

        public string MainTitle
        {
            get { return _mainTitle.Text; }
            set { _mainTitle.Text = value; }
        }

        public string SubTitle
        {
            get { return _subTitle.Text; }
            set { _subTitle.Text = value; }
        }

        public string TextBoxPlaceHolder
        {
            get { return _textBox.PlaceHolderText; }
            set { _textBox.PlaceHolderText = value; }
        }

        public string OkButtonText
        {
            get { return (string)_okButton.Content; }
            set { _okButton.Content = value; }
        }

        public string CancelButtonText
        {
            get { return (string)_cancelButton.Content; }
            set { _cancelButton.Content = value; }
        }

        private void ShowRecentIDs()
        {
            _recentPanel.Children.Clear();
            foreach (string id in RecentIDs)
            {
                string current = id;
                var button = new Button { Content = id, Margin = new Thickness(5), MinWidth = 80 };
                button.Click += (s, e) => _textBox.Text = current;
                _recentPanel.Children.Add(button);
            }
        }

        private void UpdateState()
        {
            int length = _textBox.Text.Trim().Length;
            _textBox.ShowPlaceHolder = _textBox.Text.Length == 0;
            _okButton.IsEnabled = length > 0 && length >= MinLength && (MaxLength == 0 || length <= MaxLength);
        }

        private void OnOk()
        {
            string id = _textBox.Text.Trim();
            RecentIDs.Remove(id);
            RecentIDs.Insert(0, id);

            var ok = OkClick;
            if (ok != null)
                ok(id);
        }
    }
}
