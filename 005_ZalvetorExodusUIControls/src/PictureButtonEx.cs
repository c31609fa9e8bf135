/*
 * A PictureButton with text: Caption in the button's Font, centred (CenterHorizontalText,
 * CenterVerticalText) within the padded area, InnerText below it in InnerTextFont, and Text with
 * BottomOverlayImage in BottomTextRectangle in BottomTextFont. While pressed, the texts move by
 * BottomTextPressedOffset. SupportsDoubleClick turns quick second clicks into DoubleClick instead
 * of a second Click.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Zalvetor.Exodus.UI.Controls
{
    public class PictureButtonEx : PictureButton
    {
        private string _caption = string.Empty;
        private string _innerText = string.Empty;
        private Font _bottomTextFont;
        private Font _innerTextFont;
        private Rectangle _bottomTextRectangle;
        private Image _bottomOverlayImage;
        private bool _centerHorizontalText = true;
        private bool _centerVerticalText = true;

        public PictureButtonEx()
        {
            _bottomTextFont = Font;
            _innerTextFont = Font;
        }

        public string Caption
        {
            get { return _caption; }
            set { _caption = value ?? string.Empty; Invalidate(); }
        }

        public string InnerText
        {
            get { return _innerText; }
            set { _innerText = value ?? string.Empty; Invalidate(); }
        }

        public Font BottomTextFont
        {
            get { return _bottomTextFont; }
            set { _bottomTextFont = value; Invalidate(); }
        }

        public Font InnerTextFont
        {
            get { return _innerTextFont; }
            set { _innerTextFont = value; Invalidate(); }
        }

        public Rectangle BottomTextRectangle
        {
            get { return _bottomTextRectangle; }
            set { _bottomTextRectangle = value; Invalidate(); }
        }

        [DefaultValue(null)]
        public Image BottomOverlayImage
        {
            get { return _bottomOverlayImage; }
            set { _bottomOverlayImage = value; Invalidate(); }
        }

        public Point BottomTextPressedOffset { get; set; }

        public int InnerTextHorizontalShift { get; set; }

        public int InnerTextSpacingFromCaption { get; set; }

        [DefaultValue(true)]
        public bool CenterHorizontalText
        {
            get { return _centerHorizontalText; }
            set { _centerHorizontalText = value; Invalidate(); }
        }

        [DefaultValue(true)]
        public bool CenterVerticalText
        {
            get { return _centerVerticalText; }
            set { _centerVerticalText = value; Invalidate(); }
        }

        [DefaultValue(false)]
        public bool SupportsDoubleClick
        {
            get { return GetStyle(ControlStyles.StandardDoubleClick); }
            set { SetStyle(ControlStyles.StandardDoubleClick, value); }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            Invalidate();
            base.OnTextChanged(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            Point offset = Pressed ? BottomTextPressedOffset : Point.Empty;
            Graphics g = e.Graphics;
            using (var brush = new SolidBrush(Enabled ? ForeColor : SystemColors.GrayText))
            {
                Rectangle area = new Rectangle(Padding.Left + offset.X, Padding.Top + offset.Y,
                                               Width - Padding.Horizontal, Height - Padding.Vertical);
                SizeF captionSize = g.MeasureString(Caption, Font, area.Width);
                SizeF innerSize = InnerText.Length == 0 ? SizeF.Empty : g.MeasureString(InnerText, InnerTextFont, area.Width);
                float blockHeight = captionSize.Height + (InnerText.Length == 0 ? 0 : InnerTextSpacingFromCaption + innerSize.Height);

                float top = CenterVerticalText ? area.Top + (area.Height - blockHeight) / 2 : area.Top;
                float captionLeft = CenterHorizontalText ? area.Left + (area.Width - captionSize.Width) / 2 : area.Left;
                g.DrawString(Caption, Font, brush, new RectangleF(captionLeft, top, captionSize.Width, captionSize.Height));

                if (InnerText.Length != 0)
                {
                    float innerLeft = (CenterHorizontalText ? area.Left + (area.Width - innerSize.Width) / 2 : area.Left) + InnerTextHorizontalShift;
                    g.DrawString(InnerText, InnerTextFont, brush,
                                 new RectangleF(innerLeft, top + captionSize.Height + InnerTextSpacingFromCaption, innerSize.Width, innerSize.Height));
                }

                Rectangle bottom = BottomTextRectangle;
                bottom.Offset(offset);
                if (BottomOverlayImage != null && bottom.Width > 0 && bottom.Height > 0)
                    g.DrawImage(BottomOverlayImage, bottom);
                if (!string.IsNullOrEmpty(Text) && bottom.Width > 0 && bottom.Height > 0)
                    using (var format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
                        g.DrawString(Text, BottomTextFont, brush, bottom, format);
            }
        }
    }
}
