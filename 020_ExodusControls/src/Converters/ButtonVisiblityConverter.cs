/*
 * Decides whether one dialog button is shown by checking that its result belongs to the dialog's
 * button set. Both inputs are read through their string form, so enum values and enum names both
 * parse.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Exodus.Controls.Converters
{
    public class ButtonVisiblityConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType,
            object parameter, CultureInfo culture)
        {
            // values[0] is the button set and values[1] is the button's result. Fewer than two
            // values throws an index exception. A null value becomes an empty string, which fails
            // to parse.
            MessageBoxButton Button = new MessageBoxButton();
            MessageBoxResult Result = new MessageBoxResult();

            bool parseSuccess = Enum.TryParse(System.Convert.ToString(values[0]), out Button) &&
                Enum.TryParse(System.Convert.ToString(values[1]), out Result);

            // Both values must parse. Example: a set of OKCancel with a result of Yes parses, but
            // Yes is not in the set, so the button is Collapsed.
            if (parseSuccess)
            {
                switch (Button)
                {
                    case MessageBoxButton.OK:
                        return (Result == MessageBoxResult.OK) ? Visibility.Visible :
                            Visibility.Collapsed;

                    case MessageBoxButton.OKCancel:
                        return (Result == MessageBoxResult.OK ||
                            Result == MessageBoxResult.Cancel) ?
                            Visibility.Visible :
                            Visibility.Collapsed;

                    case MessageBoxButton.YesNo:
                        return (Result == MessageBoxResult.Yes ||
                            Result == MessageBoxResult.No) ? Visibility.Visible :
                            Visibility.Collapsed;

                    case MessageBoxButton.YesNoCancel:
                        return (Result == MessageBoxResult.Yes ||
                            Result == MessageBoxResult.No ||
                            Result == MessageBoxResult.Cancel) ? Visibility.Visible :
                            Visibility.Collapsed;
                }
            }
            // Reached when either value fails to parse or the button set matches no case above.
            return Visibility.Collapsed;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
