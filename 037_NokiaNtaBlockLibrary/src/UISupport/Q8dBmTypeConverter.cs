using System;
using System.ComponentModel;
using System.Globalization;
using Nokia.NtaBlockLibrary.Utility;

namespace Nokia.NtaBlockLibrary.UISupport
{
    /// <summary>
    /// Shows a level stored in Q8 format (dBm times 256, in a short) as dBm text in the property
    /// grid, and turns the dBm typed in back into the Q8 short.
    /// </summary>
    public class Q8dBmTypeConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(string) || base.CanConvertTo(context, destinationType);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is short)
                return NumberConversions.ConvertQ8ToDouble((short)value).ToString("0.###", culture ?? CultureInfo.CurrentCulture);
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string text = value as string;
            if (text == null)
                return base.ConvertFrom(context, culture, value);
            double dBm = double.Parse(text.Trim(), NumberStyles.Float, culture ?? CultureInfo.CurrentCulture);
            return NumberConversions.ConvertDoubleToQ8(dBm);
        }
    }
}
