/*
 * The multi-binding counterpart of BaseValueConverter. Subclasses supply Convert, ConvertBack
 * throws unless overridden, and ProvideValue returns the instance itself, so the converter can be
 * written inline in XAML.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;

namespace Exodus.Controls.Converters
{
    public abstract class BaseMultiValueConverter : MarkupExtension, IMultiValueConverter
    {
        public abstract object Convert(object[] values, Type targetType, object parameter, CultureInfo culture);

        public virtual object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
