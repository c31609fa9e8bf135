/*
 * A framed dialog (header above its content) shown modally over the main window, or over a given
 * element, through a PopUp adorner. ShowDialog returns at once; Closed tells when it is gone.
 * Its look is the default style in Themes/Generic.xaml.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Exodus.Controls.Dialogs
{
    public class PopupDialog : ContentControl
    {
        public static readonly DependencyProperty HeaderProperty =
            DependencyProperty.Register("Header", typeof(object), typeof(PopupDialog), new UIPropertyMetadata(null));

        public static readonly DependencyProperty VerticalDialogAlignmentProperty =
            DependencyProperty.Register("VerticalDialogAlignment", typeof(VerticalAlignment), typeof(PopupDialog),
                                        new UIPropertyMetadata(VerticalAlignment.Center));

        private PopUp _popup;

        public event Action Closed;

        static PopupDialog()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(PopupDialog), new FrameworkPropertyMetadata(typeof(PopupDialog)));
        }

        public PopupDialog(object content, string header)
        {
            Content = content;
            Header = header;
        }

        public object Header
        {
            get { return GetValue(HeaderProperty); }
            set { SetValue(HeaderProperty, value); }
        }

        public VerticalAlignment VerticalDialogAlignment
        {
            get { return (VerticalAlignment)GetValue(VerticalDialogAlignmentProperty); }
            set { SetValue(VerticalDialogAlignmentProperty, value); }
        }

        /// <summary>
        /// Covers the main window's content.
        /// </summary>
        public void ShowDialog()
        {
            ShowDialog(Application.Current.MainWindow.Content as FrameworkElement);
        }

        /// <summary>
        /// Covers the given element. A dialog already showing is left as it is.
        /// </summary>
        public void ShowDialog(FrameworkElement parent)
        {
            if (_popup != null)
                return;

            _popup = new PopUp(parent);
            _popup.Closed += OnPopupClosed;
            _popup.Show(this);
        }

        public void Close()
        {
            if (_popup != null)
                _popup.Close();
        }

        private void OnPopupClosed()
        {
            _popup.Closed -= OnPopupClosed;
            _popup = null;

            var closed = Closed;
            if (closed != null)
                closed();
        }
    }
}
