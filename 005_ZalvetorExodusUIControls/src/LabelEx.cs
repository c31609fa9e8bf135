/*
 * Draws a separate VerticalText string in a vertical direction, placed inside the label according
 * to TextAlign and Padding. The measured size of that string is cached in stringSize and reset
 * whenever VerticalText or Font changes, so measuring happens only on the first paint after a
 * change. The vertical string is drawn before the base Label paint, so a non-empty Text is still
 * drawn over it as usual.
 */
using System;
using System.ComponentModel;
namespace Zalvetor.Exodus.UI.Controls
{
    #region Using Directives

    using System.Drawing;
    using System.Windows.Forms;

    #endregion

    public class LabelEx : Label
    {
        private string verticalText;
        private IContainer components;

        public LabelEx()
        {
            InitializeComponent();
            // DirectionVertical makes both MeasureString and DrawString lay the text out top to
            // bottom, and the same format is used for both so the measured size matches what is
            // drawn.
            stringFormat = new StringFormat { FormatFlags = StringFormatFlags.DirectionVertical };
        }

        [Category("Appearance")]
        [Description("Text that will be displayed verticaly (as if normal text was rotated 90 degrees clock-wise).")]
        [Localizable(true)]
        public string VerticalText
        {
            get { return verticalText; }
            set
            {
                // Only a real change clears the cached size and triggers a repaint.
                if (verticalText != value)
                {
                    verticalText = value;
                    stringSize = Size.Empty;
                    Invalidate();
                }
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (!string.IsNullOrEmpty(VerticalText))
            {
                DrawVerticalText(e.Graphics);
            }
            base.OnPaint(e);
        }

        protected override void OnFontChanged(EventArgs e)
        {
            stringSize = Size.Empty;
            base.OnFontChanged(e);
        }

        private void DrawVerticalText(Graphics graphics)
        {
            // measure string if not measured yet
            if (stringSize.IsEmpty)
            {
                var stringSizeF = graphics.MeasureString(VerticalText, Font, Point.Empty, stringFormat);
                // Rounds each dimension up, for example 19.2 by 80.6 becomes 20 by 81, so
                // positioning never assumes a smaller box than the drawn text.
                stringSize = Size.Ceiling(stringSizeF);
            }

            // calculate possible positions
            var left = Padding.Left;
            // The centered positions ignore Padding. Example: with Width 100 and a string width of
            // 20, centerH is 40; with Padding.Right 5, rigth is 75.
            var centerH = (Width - stringSize.Width) / 2;
            var rigth = Width - stringSize.Width - Padding.Right;
            var top = Padding.Top;
            var centerV = (Height - stringSize.Height) / 2;
            var bottom = Height - stringSize.Height - Padding.Bottom;

            // calculate position for string (by its alighnment in TextAlign property)
            int x, y;
            switch (TextAlign)
            {
                case ContentAlignment.TopLeft:
                    x = left;
                    y = top;
                    break;
                case ContentAlignment.TopCenter:
                    x = centerH;
                    y = top;
                    break;
                case ContentAlignment.TopRight:
                    x = rigth;
                    y = top;
                    break;
                case ContentAlignment.MiddleLeft:
                    x = left;
                    y = centerV;
                    break;
                case ContentAlignment.MiddleCenter:
                    x = centerH;
                    y = centerV;
                    break;
                case ContentAlignment.MiddleRight:
                    x = rigth;
                    y = centerV;
                    break;
                case ContentAlignment.BottomLeft:
                    x = left;
                    y = bottom;
                    break;
                case ContentAlignment.BottomCenter:
                    x = centerH;
                    y = bottom;
                    break;
                case ContentAlignment.BottomRight:
                    x = rigth;
                    y = bottom;
                    break;
                default:
                    // Any TextAlign value outside the nine named combinations throws during
                    // painting.
                    throw new ArgumentOutOfRangeException();
            }

            // draw string
            using (var brush = new SolidBrush(ForeColor))
            {
                graphics.DrawString(VerticalText, Font, brush, x, y, stringFormat);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
        }

        private Size stringSize;
        private StringFormat stringFormat;
    }
}
