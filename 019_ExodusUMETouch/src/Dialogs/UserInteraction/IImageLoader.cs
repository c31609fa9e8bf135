/*
 * Loads the image at an address and hands it to onImageLoaded once it is there (see WebImageLoader).
 */
using System;
using System.Drawing;

namespace Exodus.UMETouch.Dialogs.UserInteraction
{
    public interface IImageLoader
    {
        void LoadImage(string url, Action<Image> onImageLoaded);
    }
}
