/*
 * Extends the standard text box with two dependency properties, ShowPlaceHolder (default false)
 * and PlaceHolderText (default null). Each is exposed through a property wrapper over GetValue and
 * SetValue, and the class itself draws nothing with either value.
 */
using System.Windows;
using System.Windows.Controls;

namespace Exodus.Controls
{
    public class ExtendedTextBox : TextBox
    {
        /// <summary>
        /// Data bindings and styles set these properties through SetValue directly and skip the
        /// property wrappers below, so any logic added to those setters will not always run.
        /// </summary>
        public static readonly DependencyProperty ShowPlaceHolderProperty = DependencyProperty.Register("ShowPlaceHolder", typeof(bool), typeof(ExtendedTextBox), new UIPropertyMetadata(false));
        public static readonly DependencyProperty PlaceHolderTextProperty = DependencyProperty.Register("PlaceHolderText", typeof(string), typeof(ExtendedTextBox), new UIPropertyMetadata(null));

        public ExtendedTextBox()
        {
        }

        public bool ShowPlaceHolder
        {
            get
            {
                return (bool)GetValue(ShowPlaceHolderProperty);
            }
            set
            {
                SetValue(ShowPlaceHolderProperty, value);
            }
        }

        public string PlaceHolderText
        {
            get
            {
                return (string)GetValue(PlaceHolderTextProperty);
            }
            set
            {
                SetValue(PlaceHolderTextProperty, value);
            }
        }
    }
}
