/*
 * Turns a diagnostic OptionItem into the look of a DoubleImageButton: caption text, white-on-navy
 * colours, left and right images fetched from their addresses, and a size chosen by screen
 * resolution. Convert does the shared work and then calls one of two abstract hooks. The small and
 * large subclasses differ only in button width. Images arrive through the injected IImageLoader,
 * so they may be set on the button after Convert has returned.
 */
using System.Drawing;
using System.Windows.Forms;
using Zalvetor.Exodus.UI.Controls;
using Exodus.Core.Helpers;
using Exodus.DiagnosticsClient.DiagnosticsService;

namespace Exodus.UMETouch.Dialogs.UserInteraction
{
    public abstract class DoubleImageButtonConverter : IDoubleImageButtonsBoardConverter
    {
        private readonly IImageLoader _imageLoader;

        #region IDoubleImageButtonsBoardConverter Members

        protected DoubleImageButtonConverter(IImageLoader imageLoader)
        {
            _imageLoader = imageLoader;
        }

        public void Convert(object item, DoubleImageButton button)
        {
            // Any other item type is rejected with an ArgumentException naming both the expected
            // type and the actual type.
            var optionItem = item as OptionItem;
            if (optionItem == null)
            {
                throw new System.ArgumentException(
                    string.Format("Expected '{0}' data type rather than '{1}'.",
                        typeof (OptionItem).FullName, item.GetType().FullName));
            }

            button.ButtonText = optionItem.Caption;

            // Empty or missing addresses are skipped, leaving that side of the button without an
            // image.
            if (!string.IsNullOrEmpty(optionItem.ContextImageUrl))
            {
                // The lambda captures the button, so the button is updated whenever the loader
                // calls back. With WebImageLoader, that happens on a thread-pool thread.
                _imageLoader.LoadImage(optionItem.ContextImageUrl, image => button.LeftImage = image);
            }

            if (!string.IsNullOrEmpty(optionItem.StatusImageUrl))
            {
                _imageLoader.LoadImage(optionItem.StatusImageUrl, image => button.RightImage = image);
            }

            button.ForeColor = Color.White;
            button.BackColor = Color.Navy;

            // LowresHelper decides which hook runs. Each hook sets image size, button size and
            // margin together.
            if (LowresHelper.IsLowRes)
            {
                HandleLowRes(optionItem, button);
            }
            else
            {
                HandleHighRes(optionItem, button);
            }
        }

        #endregion

        protected abstract void HandleLowRes(OptionItem item, DoubleImageButton button);

        protected abstract void HandleHighRes(OptionItem item, DoubleImageButton button);
    }

    public class SmallDoubleImageButtonConverter : DoubleImageButtonConverter
    {
        public SmallDoubleImageButtonConverter(IImageLoader imageLoader)
            : base(imageLoader)
        {
        }

        /// <summary>
        /// Low-resolution values are about three quarters of the high-resolution ones: 36 is 48 ×
        /// 0.75, and 225 is about 286 × 0.79.
        /// </summary>
        protected override void HandleLowRes(OptionItem item, DoubleImageButton button)
        {
            button.ImageSize = new Size(36, 36);
            button.Size = new Size(225, 46);
            button.Margin = new Padding(6, 3, 0, 3);
        }

        protected override void HandleHighRes(OptionItem item, DoubleImageButton button)
        {
            button.ImageSize = new Size(48, 48);
            button.Size = new Size(286, 58);
            button.Margin = new Padding(8, 4, 0, 4);
        }
    }

    public class LargeDoubleImageButtonConverter : DoubleImageButtonConverter
    {
        public LargeDoubleImageButtonConverter(IImageLoader imageLoader)
            : base(imageLoader)
        {
        }

        /// <summary>
        /// Heights, images and margins match the small converter; only the width differs. It is 340
        /// here against 225, and 433 against 286 at high resolution.
        /// </summary>
        protected override void HandleLowRes(OptionItem item, DoubleImageButton button)
        {
            button.ImageSize = new Size(36, 36);
            button.Size = new Size(340, 46);
            button.Margin = new Padding(6, 3, 0, 3);
        }

        protected override void HandleHighRes(OptionItem item, DoubleImageButton button)
        {
            button.ImageSize = new Size(48, 48);
            button.Size = new Size(433, 58);
            button.Margin = new Padding(8, 4, 0, 4);
        }
    }
}
