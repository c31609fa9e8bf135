/*
 * Holds a highlight style: pressed and released images, font, back colour and a fore colour whose
 * setter also keeps a matching solid brush.
 */
using System.Drawing;

namespace Zalvetor.Exodus.UI.Controls
{
    public class HighlightInfo
    {
        private Color _foreColor;

        public bool Active;

        public Image PressedImage;

        public Image ReleasedImage;

        public Font Font;

        public Color BackColor;

        public Color ForeColor
        {
            get
            {
                return _foreColor;
            }

            set
            {
                _foreColor = value;
                if (ForeColorBrush != null) ForeColorBrush.Dispose();
                ForeColorBrush = new SolidBrush(_foreColor);
            }
        }

        /// <summary>
        /// Stays null until ForeColor is first set.
        /// </summary>
        public Brush ForeColorBrush { get; private set; }
    }
}
