/*
 * Compares a bound value, converted to double, against CompareWithValue with the operator chosen
 * in Equality, and returns the result as a boolean. Both settings are plain properties, normally
 * set where the converter is declared in XAML.
 */
using System;
using System.Globalization;

namespace Exodus.Controls.Converters
{
    public class EqualityConverter : BaseValueConverter
    {
        public enum EqualityType
        {
            Less,
            LessOrEquals,
            Equals,
            Greater,
            GreaterOrEquals
        }

        public EqualityConverter()
        {
        }

        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var valueDouble = System.Convert.ToDouble(value);

            // Example: with Equality set to Greater and CompareWithValue set to 10, the value "12"
            // gives true. Equals compares the doubles exactly, with no tolerance.
            switch (Equality)
            {
                case EqualityType.Less:
                    return valueDouble < CompareWithValue;
                case EqualityType.LessOrEquals:
                    return valueDouble <= CompareWithValue;
                case EqualityType.Equals:
                    return valueDouble == CompareWithValue;
                case EqualityType.Greater:
                    return valueDouble > CompareWithValue;
                case EqualityType.GreaterOrEquals:
                    return valueDouble >= CompareWithValue;
            }

            // Reached only for an Equality value outside the named members.
            return false;

        }
        

        
        /// <summary>
        /// Defaults to Less, the first member.
        /// </summary>
        public EqualityType Equality { get; set; }

        /// <summary>
        /// Defaults to 0.
        /// </summary>
        public double CompareWithValue { get; set; }        
    }
}
