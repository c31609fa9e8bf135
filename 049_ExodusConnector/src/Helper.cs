using System.Windows.Forms;

namespace Exodus.Connector
{
    public static class Helper
    {
        /// <summary>The height of a full-HD (1080p) panel; lower screens use the low-res images.</summary>
        private const int FullHeight = 1080;

        /// <summary>True when the primary screen is lower than a 1080p panel.</summary>
        public static bool IsLowHeightResolution()
        {
            return Screen.PrimaryScreen.Bounds.Height < FullHeight;
        }
    }
}
