/*
 * Labels a button-board item with the drive's root name, such as E:\, and no image. Items must be
 * DriveInfo, or the cast throws.
 */
using System.IO;
using Zalvetor.Exodus.UI.Controls;

namespace Exodus.UMETouch
{
    class UsbDrivesFormatter : ITsButtonsBoardCustomFormatter
    {
        public void Format(object item, out string text, out System.Drawing.Image image)
        {
            var drive = (DriveInfo)item;
            text = drive.Name; 
            image = null;
        }
    }
}
