/*
 * Turns a bound phone-models container into a WPF bitmap so a list can show that group's picture.
 * Any other value, or any exception while fetching or converting the image, is swallowed and the
 * original value is passed back unchanged.
 */
using System;
using System.Drawing;
using System.Globalization;
using Zalvetor.Exodus.Utilities.ExtensionMethods;
using Exodus.Core.Helpers;
using Exodus.Types;
using Exodus.Controls.Converters;

namespace Exodus.UMETouch.Converters
{
    public class PhoneModelsContainerToImageConverter : BaseValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                var phoneModelsContainer = value as IPhoneModelsContainer;

                if (phoneModelsContainer != null)
                {
                    string tempStr;
                    // The name returned through the out parameter is discarded; only the image is
                    // used.
                    Image img = PhoneModelHelper.GetPhoneModelsContainerImage(phoneModelsContainer, out tempStr);

                    return img.ConvertToBitmapImage();
                }
            }
            catch (Exception)
            {
            }

            return value;
        }
    }
}
