/*
 * Draws label text in a font that is shrunk in 0.1-point steps until the wrapped text fits the
 * client height minus padding. Changing Font, Text or TextAlign reruns the measurement. TextAlign
 * is also mapped onto a StringFormat that both measuring and painting use, so the text is laid out
 * the same way in each. When AutoSize is on, the shrinking and the custom painting are skipped and
 * the base Label draws itself.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Zalvetor.Exodus.UI.Controls
{
    public class AutoFontSizeLabel : Label
    {
        private const float Step = 0.1f;

        /// <summary>
        /// Shared by measurement and painting; SetStringFormatAlignment keeps it in step with
        /// TextAlign.
        /// </summary>
        private readonly StringFormat _stringFormat = new StringFormat();
        /// <summary>
        /// The font that is painted. It starts as Font and is replaced by smaller copies during
        /// measurement.
        /// </summary>
        private Font actualFont;
        /// <summary>
        /// True when actualFont is a smaller copy created during measurement rather than Font.
        /// </summary>
        private bool ownsActualFont;

        public AutoFontSizeLabel()
        {
            // Sets up the StringFormat for the default alignment, because the TextAlign setter
            // only runs on later assignments.
            SetStringFormatAlignment(TextAlign);
        }

        public override Font Font
        {
            set
            {
                base.Font = value;
                InvalidateFontMeasurement();
            }
        }

        public override string Text
        {
            set
            {
                base.Text = value;
                InvalidateFontMeasurement();
            }
        }

        public override ContentAlignment TextAlign
        {
            set
            {
                base.TextAlign = value;
                SetStringFormatAlignment(value);
                InvalidateFontMeasurement();
            }
        }

        /// <summary>
        /// Maps Top/Middle/Bottom to LineAlignment Near/Center/Far and Left/Center/Right to
        /// Alignment Near/Center/Far. Any other value throws.
        /// </summary>
        private void SetStringFormatAlignment(ContentAlignment contentAlignment)
        {
            switch (contentAlignment)
            {
                case ContentAlignment.BottomCenter:
                    _stringFormat.LineAlignment = StringAlignment.Far;
                    _stringFormat.Alignment = StringAlignment.Center;
                    break;
                case ContentAlignment.BottomLeft:
                    _stringFormat.LineAlignment = StringAlignment.Far;
                    _stringFormat.Alignment = StringAlignment.Near;
                    break;
                case ContentAlignment.BottomRight:
                    _stringFormat.LineAlignment = StringAlignment.Far;
                    _stringFormat.Alignment = StringAlignment.Far;
                    break;
                case ContentAlignment.MiddleCenter:
                    _stringFormat.LineAlignment = StringAlignment.Center;
                    _stringFormat.Alignment = StringAlignment.Center;
                    break;
                case ContentAlignment.MiddleLeft:
                    _stringFormat.LineAlignment = StringAlignment.Center;
                    _stringFormat.Alignment = StringAlignment.Near;
                    break;
                case ContentAlignment.MiddleRight:
                    _stringFormat.LineAlignment = StringAlignment.Center;
                    _stringFormat.Alignment = StringAlignment.Far;
                    break;
                case ContentAlignment.TopCenter:
                    _stringFormat.LineAlignment = StringAlignment.Near;
                    _stringFormat.Alignment = StringAlignment.Center;
                    break;
                case ContentAlignment.TopLeft:
                    _stringFormat.LineAlignment = StringAlignment.Near;
                    _stringFormat.Alignment = StringAlignment.Near;
                    break;
                case ContentAlignment.TopRight:
                    _stringFormat.LineAlignment = StringAlignment.Near;
                    _stringFormat.Alignment = StringAlignment.Far;
                    break;
                default:
                    throw new ArgumentOutOfRangeException("contentAlignment");
            }
        }

        private void InvalidateFontMeasurement()
        {
            // With AutoSize the label grows to fit the text, so no shrinking is needed.
            if (AutoSize)
            {
                return;
            }

            if (ownsActualFont)
            {
                actualFont.Dispose();
            }
            actualFont = Font;
            ownsActualFont = false;
            // calculate different sizing to accommodate label padding
            int height = Height - Padding.Vertical;

            // Each pass restarts from Font and measures the text wrapped to the padded width. If
            // it is taller than the padded height, the font drops by Step and the pass repeats.
            // For example, a 12pt font that needs three reductions ends at 11.7pt.
            while (true)
            {
                using (Graphics graphics = CreateGraphics())
                {
                    SizeF sizeF = graphics.MeasureString(Text, actualFont, Width - Padding.Horizontal, _stringFormat);
                    if (sizeF.Height > height)
                    {
                        var newSize = actualFont.SizeInPoints - Step;
                        if (newSize < Step)
                        {
                            break;
                        }
                        var previousFont = actualFont;
                        actualFont = new Font(Font.FontFamily, newSize, previousFont.Style, GraphicsUnit.Point);
                        if (ownsActualFont)
                        {
                            previousFont.Dispose();
                        }
                        ownsActualFont = true;
                        continue;
                    }
                }

                // Reached once the measured height fits, leaving actualFont as the size to paint.
                break;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (AutoSize)
            {
                base.OnPaint(e);
                return;
            }

            // Draws inside the client rectangle reduced by the padding values, with the same
            // StringFormat used when measuring.
            using (Brush brush = new SolidBrush(ForeColor))
            {
                var rectangle = ClientRectangle;
                var padding = Padding;
                rectangle = new Rectangle(rectangle.Left + padding.Left, rectangle.Top + padding.Top,
                    rectangle.Width - padding.Horizontal, rectangle.Height - padding.Vertical);
                e.Graphics.DrawString(Text, actualFont, brush, rectangle, _stringFormat);
            }
        }
    }
}
