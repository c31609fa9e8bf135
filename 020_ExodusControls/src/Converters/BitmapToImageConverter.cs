/*
 * Turns a Windows Forms bitmap into a WPF bitmap source through a GDI bitmap handle; every other
 * value passes through unchanged.
 */
using System;
using System.Globalization;
using System.Drawing;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Interop;
using System.Windows.Markup;
using System.Runtime.InteropServices;

namespace Exodus.Controls.Converters
{
    public class BitmapToImageConverter : BaseValueConverter
    {
        [DllImport("gdi32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool DeleteObject(IntPtr hObject);
        /// <summary>
        /// Converts bitmap to image
        /// </summary>
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is System.Drawing.Bitmap)
            {
                Bitmap bmp = value as Bitmap;
                if (bmp != null)
                {
                    // GetHbitmap creates a GDI bitmap handle from the Bitmap. Int32Rect.Empty
                    // takes the whole image and the empty size options keep its size.
                    IntPtr hBitmap = bmp.GetHbitmap();
                    try
                    {
                        return Imaging.CreateBitmapSourceFromHBitmap(hBitmap, IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
                    }
                    finally
                    {
                        DeleteObject(hBitmap);
                    }
                }
            }
            // Non-bitmap input, including null, is returned as it came.
            return value;
        }
    }
}
