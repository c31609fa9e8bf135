/*
 * A button for one content type: a background picture chosen by state (DisabledImage when
 * disabled, WaitingImage while Waiting and UseWaiting, SelectedImage when Selected, else
 * UnselectedImage) and three lines of text: the content type, its items and their size, each with
 * its own font and colours. Selected is set by the owner, typically in the board's click handler.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Zalvetor.Exodus.UI.Controls
{
    public class ContentButton : Control
    {
        private bool _selected;
        private bool _waiting;
        private bool _useWaiting = true;
        private string _contentTypeText = string.Empty;
        private string _contentItemsText = string.Empty;
        private string _itemsSizeText = string.Empty;

        public ContentButton()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.OptimizedDoubleBuffer |
                     ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
            BackColor = Color.Transparent;
            ContentTypeFont = ContentItemsFont = ItemsSizeFont = Font;
            ContentTypeForeColor = ContentItemsForeColor = ItemsSizeForeColor = ForeColor;
            ContentTypeBackColor = ContentItemsBackColor = ItemsSizeBackColor = Color.Transparent;
        }

        public event EventHandler SelectedChanged;

        [DefaultValue(false)]
        public bool Selected
        {
            get { return _selected; }
            set
            {
                if (_selected == value) return;
                _selected = value;
                Invalidate();
                if (SelectedChanged != null)
                    SelectedChanged(this, EventArgs.Empty);
            }
        }

        [DefaultValue(false)]
        public bool Waiting
        {
            get { return _waiting; }
            set { _waiting = value; Invalidate(); }
        }

        [DefaultValue(true)]
        public bool UseWaiting
        {
            get { return _useWaiting; }
            set { _useWaiting = value; Invalidate(); }
        }

        public Image SelectedImage { get; set; }
        public Image UnselectedImage { get; set; }
        public Image DisabledImage { get; set; }
        public Image WaitingImage { get; set; }

        public string ContentTypeText
        {
            get { return _contentTypeText; }
            set { _contentTypeText = value ?? string.Empty; Invalidate(); }
        }

        public string ContentItemsText
        {
            get { return _contentItemsText; }
            set { _contentItemsText = value ?? string.Empty; Invalidate(); }
        }

        public string ItemsSizeText
        {
            get { return _itemsSizeText; }
            set { _itemsSizeText = value ?? string.Empty; Invalidate(); }
        }

        public Font ContentTypeFont { get; set; }
        public Font ContentItemsFont { get; set; }
        public Font ItemsSizeFont { get; set; }
        public Color ContentTypeForeColor { get; set; }
        public Color ContentItemsForeColor { get; set; }
        public Color ItemsSizeForeColor { get; set; }
        public Color ContentTypeBackColor { get; set; }
        public Color ContentItemsBackColor { get; set; }
        public Color ItemsSizeBackColor { get; set; }

        /// <summary>
        /// The picture of the current state; null when that state has none.
        /// </summary>
        [Browsable(false)]
        public Image CurrentImage
        {
            get
            {
                if (!Enabled) return DisabledImage;
                if (UseWaiting && Waiting) return WaitingImage;
                return Selected ? SelectedImage : UnselectedImage;
            }
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            Invalidate();
            base.OnEnabledChanged(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            Image image = CurrentImage;
            if (image != null && Width > 0 && Height > 0)
                e.Graphics.DrawImage(image, ClientRectangle);

            // The content type on top, its items in the middle, their size at the bottom.
            Rectangle area = new Rectangle(Padding.Left, Padding.Top, Width - Padding.Horizontal, Height - Padding.Vertical);
            int lineHeight = Math.Max(1, area.Height / 3);
            DrawLine(e.Graphics, ContentTypeText, ContentTypeFont, ContentTypeForeColor, ContentTypeBackColor,
                     new Rectangle(area.Left, area.Top, area.Width, lineHeight));
            DrawLine(e.Graphics, ContentItemsText, ContentItemsFont, ContentItemsForeColor, ContentItemsBackColor,
                     new Rectangle(area.Left, area.Top + lineHeight, area.Width, lineHeight));
            DrawLine(e.Graphics, ItemsSizeText, ItemsSizeFont, ItemsSizeForeColor, ItemsSizeBackColor,
                     new Rectangle(area.Left, area.Top + 2 * lineHeight, area.Width, area.Height - 2 * lineHeight));
        }

        private static void DrawLine(Graphics g, string text, Font font, Color foreColor, Color backColor, Rectangle rect)
        {
            if (text.Length == 0 || rect.Width <= 0 || rect.Height <= 0) return;

            if (backColor.A != 0)
                using (var back = new SolidBrush(backColor))
                    g.FillRectangle(back, rect);
            using (var fore = new SolidBrush(foreColor))
            using (var format = new StringFormat { LineAlignment = StringAlignment.Center, Trimming = StringTrimming.EllipsisCharacter })
                g.DrawString(text, font, fore, rect, format);
        }
    }
}
