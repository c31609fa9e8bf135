/*
 * The button images of the transfer-type page on PC hardware. The art is missing: each image is a
 * blank (transparent) placeholder of the buttons' size.
 */
using System.Drawing;

namespace Exodus.Core
{
    public static class PcResources
    {
        public static Bitmap backup_on { get { return Blank(); } }
        public static Bitmap backup_off { get { return Blank(); } }
        public static Bitmap restore_on { get { return Blank(); } }
        public static Bitmap restore_off { get { return Blank(); } }
        public static Bitmap install_on { get { return Blank(); } }
        public static Bitmap install_off { get { return Blank(); } }
        public static Bitmap transfer_on { get { return Blank(); } }
        public static Bitmap transfer_off { get { return Blank(); } }
        public static Bitmap diagnostics_on { get { return Blank(); } }
        public static Bitmap diagnostics_off { get { return Blank(); } }
        public static Bitmap PayBack_150_Clean { get { return Blank(); } }
        public static Bitmap PayBack_150_Hover_Clean { get { return Blank(); } }
        public static Bitmap Wipet_Icon { get { return Blank(); } }
        public static Bitmap Wipet_Icon_in { get { return Blank(); } }

        private static Bitmap Blank()
        {
            return new Bitmap(150, 150);
        }
    }
}
