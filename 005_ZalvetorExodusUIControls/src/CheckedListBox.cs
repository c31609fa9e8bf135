/*
 * Owner-draws each entry as a rounded box in ItemBackColor with white text. A square the height of
 * the box is left at the left edge, where checked entries get an arrow symbol. The font of the
 * item text is shrunk one unit at a time, not below 9, to fit the remaining width. If the text is
 * still too wide, it is trimmed with an ellipsis. In the designer, placeholder text is shown with
 * every other entry checked.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Zalvetor.Exodus.UI.Controls
{
    public class CheckedListBox : System.Windows.Forms.CheckedListBox
    {
        private Color _itemBackColor = Color.FromArgb(88, 139, 178);
        private const int CornerRadius = 10;
        /// <summary>
        /// NoWrap keeps text on one line, so over-long text is cut at a word with an ellipsis
        /// instead of wrapping.
        /// </summary>
        private static readonly StringFormat StringFormat = new StringFormat(StringFormatFlags.NoWrap) { Trimming = StringTrimming.EllipsisWord };
        private const string CheckSymbol = "►";

        [Description("Item background color")]
        public Color ItemBackColor
        {
            get { return _itemBackColor; }
            set { _itemBackColor = value; }
        }

        public override int ItemHeight
        {
            get
            {
                // Rows are never shorter than 40 pixels, whatever the base value.
                return Math.Max(base.ItemHeight, 40);
            }
            set
            { base.ItemHeight = value; }
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            if (e.Index < 0)
                return;

            Graphics graph = e.Graphics;
            //set padding
            var boundsRectangle = e.Bounds;
            // Shrinks the box by 2 pixels on each side so adjacent rows show a gap.
            boundsRectangle.Inflate(-2, -2);

            //fill rectangle
            using (var backBrush = new SolidBrush(ItemBackColor))
                graph.FillRoundedRectangle(backBrush, boundsRectangle, CornerRadius);

            var drawBrush = new SolidBrush(Color.White);

            //re-constructing item text
            string item = GetItem(e.Index).ToString();
            Font itemFont; SizeF itemSize;

            MeasureItemSize(e, item, out itemFont, out itemSize);

            // Text starts one box-height right of the box edge and is centred vertically. For
            // example, a 36-pixel box with 16-pixel text starts 10 pixels down.
            Point itemStartPoint = new Point(boundsRectangle.X + boundsRectangle.Height, boundsRectangle.Y + (int)(boundsRectangle.Height - itemSize.Height) / 2);
            RectangleF itemRectangle = new RectangleF(itemStartPoint, itemSize);

            graph.DrawString(item, itemFont, drawBrush, itemRectangle, StringFormat);
            if (!ReferenceEquals(itemFont, e.Font))
                itemFont.Dispose();

            if (!GetItemChecked(e.Index))
            {
                drawBrush.Dispose();
                return;
            }

            //measuring symbol size
            SizeF size = graph.MeasureString(CheckSymbol, e.Font);

            //re-positioning RectangleF to draw text in the center
            PointF startPoint = new PointF(boundsRectangle.X + (boundsRectangle.Height - size.Width) / 2,
                boundsRectangle.Y + (boundsRectangle.Height - size.Height) / 2);

            // Centres the symbol in the left square, measured with the unshrunk font.
            var rtFirst = new RectangleF(startPoint, size);

            //drawing text
            graph.DrawString(CheckSymbol, e.Font, drawBrush, rtFirst);
            drawBrush.Dispose();
        }

        private object GetItem(int index)
        {
            return DesignMode ? "item" : Items[index];
        }

        private new bool GetItemChecked(int index)
        {
            // Even rows appear checked in the designer so the arrow can be seen there.
            return DesignMode ? index % 2 == 0 : base.GetItemChecked(index);
        }

        private static void MeasureItemSize(DrawItemEventArgs e, string item, out Font itemFont, out SizeF itemSize)
        {
            //start font measurement
            itemFont = e.Font;
            itemSize = e.Graphics.MeasureString(item, itemFont);

            var width = e.Bounds.Width - e.Bounds.Height;
            // A 14-unit font that never fits ends at 9 after five passes.
            while (itemSize.Width > width && itemFont.Size > 9)
            {
                var previousFont = itemFont;
                itemFont = ResizeFont(itemFont);
                if (!ReferenceEquals(previousFont, e.Font))
                    previousFont.Dispose();
                itemSize = e.Graphics.MeasureString(item, itemFont);
            }

            // Capping the measured width at the available space lets DrawString apply the ellipsis
            // trimming.
            if (itemSize.Width > width)
            {
                itemSize = e.Graphics.MeasureString(item, itemFont, width, StringFormat);
            }
        }

        private static Font ResizeFont(Font font)
        {
            return new Font(font.FontFamily, font.Size - 1, font.Style, font.Unit, font.GdiCharSet, font.GdiVerticalFont);
        }
    }
}
