/*
 * Turns a Windows Forms image into a WPF image source (through a PNG in memory).
 */
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Media.Imaging;

namespace Zalvetor.Exodus.Utilities.ExtensionMethods
{
    public static class ImageExtensions
    {
        public static BitmapImage ConvertToBitmapImage(this System.Drawing.Image image)
        {
            if (image == null)
                return null;
            var stream = new MemoryStream();
            image.Save(stream, ImageFormat.Png);
            stream.Position = 0;
            var bitmap = new BitmapImage();
            bitmap.BeginInit();
            bitmap.CacheOption = BitmapCacheOption.OnLoad;
            bitmap.StreamSource = stream;
            bitmap.EndInit();
            bitmap.Freeze();
            return bitmap;
        }
    }
}
