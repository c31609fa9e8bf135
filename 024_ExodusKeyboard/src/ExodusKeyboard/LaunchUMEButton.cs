/*
 * Button that draws one shared icon centred in its area and looks the same whether up or down.
 */
using System.Drawing;
using ExodusKeyboard.Properties;
using System.Windows.Forms;

namespace ExodusKeyboard
{
    class LaunchUMEButton : NoneCtrlButton
    {
        /// <summary>
        /// Sets the icon once for all instances; assigning Image later changes it for every button.
        /// </summary>
        static LaunchUMEButton()
        {
            Image = Resources.exodus_icon;
        }

        public LaunchUMEButton(Control parent)
            : base(parent)
        {
        }

        #region Members
        public static Image Image
        {
            get;
            set;
        }

        #endregion Members

        #region Drawing
        protected override void OnDrawUp(System.Drawing.Graphics gfx)
        {
            // Centres the icon; for example, a 64-pixel area and a 32-pixel icon give an offset of
            // 16 on each axis.
            int x = Rectangle.Width / 2 - Image.Width / 2;
            int y = Rectangle.Height / 2 - Image.Height / 2;
            gfx.DrawImage(Image, x, y, Image.Width, Image.Height);
        }
        #endregion Drawing

        #region Event Handling
        protected override void OnDrawDown(Graphics gfx)
        {
            OnDrawUp(gfx);
        }
        #endregion Event Handling
    }
}
