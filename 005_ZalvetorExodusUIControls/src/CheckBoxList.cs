/*
 * A vertical column of image-drawn toggle buttons: mouse presses mark a row as pressed, and a
 * release on the same row flips its checked state, while a registered window message checks or
 * unchecks rows in bulk through SelectItem. Layout is a fixed pitch of the "on" bitmap's height
 * plus VerticalButtonMargin, and GetCheckboxByPosition, OnPaint, GetPreferredSize and
 * SetBoundsCore all rely on it. Each paint finds the largest font that fits the labels here, then
 * lowers it to the smallest found by the other lists in the shared ListParent list, so grouped
 * columns draw text at one size. Every assignment to CheckBox.Checked raises the list's
 * CheckStateChanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Zalvetor.Exodus.UI.Controls.Properties;
using Exodus.Types;
using log4net;

namespace Zalvetor.Exodus.UI.Controls
{
    public class CheckBoxList : UserControl
    {
        private readonly ILog log = LogManager.GetLogger("CheckBoxList");

        /// <summary>
        /// Shared with the other lists of a group and read in OnPaint to match font sizes across
        /// them.
        /// </summary>
        private List<CheckBoxList> _listParent;
        public List<CheckBoxList> ListParent
        {
            // Detaches this control from the old list before joining the new one, and never adds
            // it twice; assigning null only detaches.
            set
            {
                if (_listParent != null && _listParent.Contains(this))
                    _listParent.Remove(this);

                _listParent = value;

                if (_listParent != null && !_listParent.Contains(this))
                    _listParent.Add(this);
            }
        }

        /// <summary>
        /// The list order is the drawing order, so an index here is a row position, which is
        /// separate from a CheckBox's Id.
        /// </summary>
        private readonly List<CheckBox> checkBoxes = new List<CheckBox>();

        public sealed class CheckBox : IIdable
        {
            /// <summary>
            /// Kept so that setting Checked can raise the owning list's CheckStateChanged.
            /// </summary>
            private readonly CheckBoxList parent;

            internal CheckBox(CheckBoxList parent)
            {
                this.parent = parent;

                // Goes through the Checked setter, so constructing an item already raises
                // CheckStateChanged on the parent if anything is subscribed.
                Checked = false;
                UserSelected = false;
                Enabled = true;
            }

            internal CheckBox(CheckBoxList parent, int id, string text)
            {
                this.parent = parent;

                Checked = false;
                Enabled = true;
                Id = id;
                Text = text;
            }

            public int Id { get; set; }
            public string Text { get; set; }
            public bool Enabled { get; set; }
            /// <summary>
            /// True while a mouse press rests on this row; OnPaint draws it with the "on" image
            /// even when unchecked.
            /// </summary>
            public bool UserSelected { get; set; }

            private bool @checked;
            /// <summary>
            /// Sets the state without raising CheckStateChanged and without repainting.
            /// </summary>
            public bool CheckedWithoutUpdate { set { @checked = value; } }
            public bool Checked
            {
                get
                {
                    return @checked;
                }
                set
                {
                    @checked = value;
                    // Raised on every assignment, even when the value is unchanged, with the
                    // CheckBox itself as sender rather than the list.
                    if (parent.CheckStateChanged != null)
                        parent.CheckStateChanged(this, EventArgs.Empty);
                }
            }

            public int GetIntID() { return Id; }
            public int GetIntKey() { return GetIntID(); }
        }

        public IList<CheckBox> CheckBoxes { get { return checkBoxes; } }

        public int EnabledCount
        {
            get
            {
                int count = 0;

                foreach (CheckBox item in CheckBoxes)
                {
                    if (item.Enabled)
                        count++;
                }

                return count;
            }
        }

        /// <summary>
        /// Row index of the button under the current mouse press, or -1 when no press is active.
        /// </summary>
        private int lastSelectedIndex = -1;

        [DefaultValue(5), Category("Appearance"), Description("The vertical margin separating the buttons.")]
        public int VerticalButtonMargin
        {
            get { return _verticalButtonMargin; }
            set { _verticalButtonMargin = value; Invalidate(true); }
        }

        /// <summary>
        /// Taken from the "on" bitmap in the static constructor; every row and hit test uses this
        /// size.
        /// </summary>
        private readonly static int buttonHeight;
        private readonly static int buttonWidth;

        public int ButtonHeight
        {
            get { return CheckBoxList.buttonHeight; }
        }

        private int _verticalButtonMargin;
        private readonly static Font font;
        private readonly static Brush brush;
        private readonly static StringFormat stringFmt;

        private IContainer components;

        public CheckBoxList()
        {
            this.DoubleBuffered = true;

            // The setter calls Invalidate(true), which is why this goes through the property.
            VerticalButtonMargin = 5;
            InitializeComponent();
            // Routes the registered window message, via WndProc, to this control's own SelectItem;
            // further handlers can join through SelectByID.
            this.SelectByID += SelectItem;
        }

        private SelectByIDDlgt selectById;
        private readonly static uint mSelectByIDMsg;

        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);

            // WParam carries the id or bit mask, and LParam carries the MessageParameters flags.
            if (m.Msg == mSelectByIDMsg && selectById != null)
                selectById((int)m.WParam, (MessageParameters)(int)m.LParam);
        }

        static CheckBoxList()
        {
            font = GlobalUI.Default.ControlButtons;
            brush = new SolidBrush(Color.White);
            stringFmt = new StringFormat()
            {
                Alignment = StringAlignment.Center,
                LineAlignment = StringAlignment.Center,
                Trimming = StringTrimming.EllipsisCharacter,
                FormatFlags = StringFormatFlags.NoWrap
            };

            mSelectByIDMsg = WindowsMessagesRegistrar.GetMessage("TSBUTTONSBOARD_SELECT_BY_ID");

            // The bitmap is disposed right away because only its dimensions are kept.
            Bitmap bmp = Resources.buttonContentOn;
            try
            {
                buttonHeight = bmp.Height;
                buttonWidth = bmp.Width;
            }
            finally
            {
                if (bmp != null) bmp.Dispose();
            }
        }

        /// <summary>
        /// For each enabled row, Mask mode matches when the row's id shares any bit with id,
        /// otherwise only an exact match counts; Select decides whether matches are checked or
        /// unchecked. Example: id 6 with Mask and Select checks rows with ids 2 or 4 but not 8,
        /// since 8 &amp; 6 is 0. Disabled rows are never changed, each match raises
        /// CheckStateChanged, and Refresh repaints at once.
        /// </summary>
        protected virtual void SelectItem(int id, MessageParameters parameter)
        {
            foreach (var cb in CheckBoxes)
            {
                if (!cb.Enabled)
                    continue;
                bool select = (parameter & MessageParameters.Select) != 0;
                bool mask = (parameter & MessageParameters.Mask) != 0;
                bool key = (parameter & MessageParameters.Key) != 0;
                int cbId = cb.GetIntID();
                int cbKey = cb.GetIntKey();
                // With Key set, the key replaces the id unless it equals int.MinValue; GetIntKey
                // here returns the id itself.
                cbId = key && (cbKey != int.MinValue) ? cbKey : cbId;

                if ((mask && ((cbId & id) != 0)) || (!mask && (cbId == id)))
                    cb.Checked = select;
            }
            Refresh();
        }

        public event EventHandler CheckStateChanged;

        public delegate void SelectByIDDlgt(int id, MessageParameters parameter);
        /// <summary>
        /// Handlers are stored in selectById, which WndProc calls directly when the message
        /// arrives.
        /// </summary>
        public event SelectByIDDlgt SelectByID
        {
            add
            {
                selectById += value;
            }
            remove
            {
                selectById -= value;
            }
        }

        /// <summary>
        /// Returns the checkbox with the given id.
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public CheckBox this[int id]
        {
            // Linear search by Id, not by row index; the first match wins if Ids repeat, and a
            // missing Id throws rather than returning null.
            get
            {
                foreach (var checkBox in CheckBoxes)
                {
                    if (checkBox.Id == id)
                        return checkBox;
                }

                throw new ArgumentException("Checkbox with given ID not found.");
            }
        }

        /// <summary>
        /// Returns whether there's a checkbox with the given id.
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool ContainsID(int id)
        {
            // Same search as the indexer, so callers can test for an Id before using the indexer,
            // which throws.
            foreach (var checkBox in CheckBoxes)
            {
                if (checkBox.Id == id)
                    return true;
            }
            return false;
        }
        
        /// <summary>
        /// Returns a row index or -1 for points outside the image width, past the last row, or in
        /// the margin below a button. Example with buttonHeight 40 and margin 5: y 93 gives row 2
        /// (93 / 45, offset 3), while y 88 gives row 1 at offset 43, which falls in the gap and
        /// returns -1.
        /// </summary>
        private int GetCheckboxByPosition(int x, int y)
        {
            if (x < 0 || x >= buttonWidth || y < 0)
                return -1;
            int checkboxId = y / (buttonHeight + VerticalButtonMargin);
            if (checkboxId < 0 || checkboxId >= CheckBoxes.Count)
                return -1;

            int boxStart = checkboxId * (buttonHeight + VerticalButtonMargin);
            if (y - boxStart >= buttonHeight)
                return -1;
            return checkboxId;
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            bool invalidate = false;
            int checkboxId = GetCheckboxByPosition(e.X, e.Y);

            if (e.Button == MouseButtons.Left)
            {
                //mouseUp by dragging over board
                if (lastSelectedIndex != -1 && lastSelectedIndex != checkboxId)
                {
                    // Releasing away from the pressed row cancels the press without toggling.
                    CheckBoxes[lastSelectedIndex].UserSelected = false;
                    lastSelectedIndex = -1;
                    invalidate = true;
                }

                // A release on the same enabled row that was pressed toggles it; lastSelectedIndex
                // is left on that row until OnMouseMove sees the pointer leave.
                if (checkboxId != -1 && CheckBoxes[checkboxId].Enabled && lastSelectedIndex == checkboxId)
                {
                    CheckBoxes[checkboxId].UserSelected = false;
                    CheckBoxes[checkboxId].Checked = !CheckBoxes[checkboxId].Checked;
                    invalidate = true;
                }
            }
            if (invalidate)
                Invalidate();

            base.OnMouseUp(e);
        }

        /// <summary>
        /// Marks the pressed row even when it is disabled, but OnPaint still draws disabled rows
        /// with the disabled image.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                int checkboxId = GetCheckboxByPosition(e.X, e.Y);

                if (checkboxId != lastSelectedIndex)
                {
                    if (lastSelectedIndex != -1)
                        CheckBoxes[lastSelectedIndex].UserSelected = false;
                    if (checkboxId != -1)
                        CheckBoxes[checkboxId].UserSelected = true;
                    lastSelectedIndex = checkboxId;
                    Invalidate();
                }
            }
            base.OnMouseDown(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            int checkboxId = GetCheckboxByPosition(e.X, e.Y);
            
            // Leaving the pressed row cancels the press even while the button is held, and coming
            // back does not restore it.
            if (checkboxId != lastSelectedIndex && lastSelectedIndex != -1)
            {
                CheckBoxes[lastSelectedIndex].UserSelected = false;
                lastSelectedIndex = -1;
                Invalidate();
            }
            base.OnMouseMove(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (!DesignMode)
            {
                int curY = 0;

                // Largest font that fits this list's labels, then lowered below to the smallest
                // that any other list in the group reports.
                Font maxFont = GetMaxCommonFontSize(e.Graphics);

                Font tempFont = null;
                if (_listParent != null)
                {
                    foreach (CheckBoxList listBox in _listParent)
                    {
                        if (listBox != this)
                        {
                            // Each sibling measures with its own Graphics through the public
                            // overload.
                            tempFont = listBox.GetMaxCommonFontSize();
                            if (tempFont.Size < maxFont.Size)
                            {
                                if (maxFont != font)
                                    maxFont.Dispose();
                                maxFont = tempFont;
                            }
                            else if (tempFont != font)
                                tempFont.Dispose();
                        }
                    }
                }

                foreach (CheckBox button in checkBoxes)
                {
                    Image img;

                    // Disabled overrides checked and pressed; a pressed but unchecked row looks
                    // the same as a checked one.
                    if (button.Enabled && (button.Checked || button.UserSelected))
                        img = Resources.buttonContentOn;
                    else if (button.Enabled)
                        img = Resources.buttonContentOff;
                    else
                        img = Resources.buttonContentDisabled;

                    if (img != null)
                    {
                        RectangleF buttonRectangle = new RectangleF(0, curY, img.Width, img.Height);
                        e.Graphics.DrawImage(img, buttonRectangle);
                        RectangleF textRectangle = GetTextRectangle(buttonRectangle, curY);

                        e.Graphics.DrawString(button.Text, maxFont, brush, textRectangle, stringFmt);
                        img.Dispose();

                        // Advances by the shared buttonHeight, not the drawn image's height, to
                        // stay in step with hit testing.
                        curY += buttonHeight + VerticalButtonMargin;
                    }
                }
                if (maxFont != font)
                    maxFont.Dispose();
            }
            else
            {
                // Design mode has no items, so it fills the current height with sample rows
                // cycling through the disabled, off and on images.
                int buttonCount = (Height + VerticalButtonMargin) / CheckBoxList.buttonHeight;
                int curY = 0;

                for (int i = 0; i < buttonCount; i++)
                {
                    Image img = null;
                    switch (i % 3)
                    {
                        case 0: img = Resources.buttonContentDisabled; break;
                        case 1: img = Resources.buttonContentOff; break;
                        case 2: img = Resources.buttonContentOn; break;
                    }

                    RectangleF buttonRectangle = new RectangleF(0, curY, img.Width, img.Height);
                    e.Graphics.DrawImage(img, buttonRectangle);
                    e.Graphics.DrawString(String.Format("Sample {0}", i), font, brush, buttonRectangle, stringFmt);
                    img.Dispose();
                    curY += buttonHeight + VerticalButtonMargin;
                }
            }

            base.OnPaint(e);
        }

        /// <summary>
        /// Measures with a Graphics created on this control, so another list can ask for this
        /// list's font without a paint event.
        /// </summary>
        public Font GetMaxCommonFontSize()
        {
            using (Graphics graphics = this.CreateGraphics())
            {
                return GetMaxCommonFontSize(graphics);
            }
        }

        /// <summary>
        /// Starts from the default font and takes the smallest per-label fit, but only fits of size
        /// 11 or more. Example: default 14, one label fits at 12, another needs 9, so the result is
        /// 12, and the longer label is cut with an ellipsis by stringFmt. With no items the default
        /// font is returned.
        /// </summary>
        private Font GetMaxCommonFontSize(Graphics graphics)
        {
            Font maxFont = font;
            Image tempImage = Resources.buttonContentOn;
            RectangleF buttonRectangle = new RectangleF(0, 0, tempImage.Width, tempImage.Height);
            tempImage.Dispose();
            RectangleF textRectangle = GetTextRectangle(buttonRectangle, 0);

            foreach (var button in checkBoxes)
            {
                Font textFont = GetLabelFontByRectSize(button.Text, textRectangle.Size, graphics);

                if (textFont.Size < maxFont.Size && textFont.Size >= 11)
                {
                    if (maxFont != font)
                        maxFont.Dispose();
                    maxFont = textFont;
                }
                else if (textFont != font)
                    textFont.Dispose();
            }

            return maxFont;
        }

        /// <summary>
        /// Insets the text 5 from the left, top and bottom and 20 from the right; curY replaces the
        /// button rectangle's Y. Example: a 200 by 40 button at curY 45 gives the text box (5, 50,
        /// 175, 30).
        /// </summary>
        private RectangleF GetTextRectangle(RectangleF buttonRectangle, int curY)
        {
            short textStartX = 5;
            short textStartY = 5;
            short logoEndX = 20;

            float width = buttonRectangle.Width - textStartX - logoEndX;
            float height = buttonRectangle.Height - 2 * textStartY;
            return new RectangleF(textStartX, curY + textStartY, width, height);
        }

        public override Size GetPreferredSize(Size proposedSize)
        {
            Size res = base.GetPreferredSize(proposedSize);
            res.Width = buttonWidth;
            // Example: 3 items of height 40 with margin 5 give 3 * 40 + 2 * 5 = 130, with no
            // margin after the last row.
            res.Height = checkBoxes.Count == 0 ? 0 : checkBoxes.Count * buttonHeight + VerticalButtonMargin * (checkBoxes.Count - 1);
            return res;
        }

        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
        {
            // Prevent adjustment of width.
            width = buttonWidth;

            // Adjust height to fit exactly the buttons.
            int adjustedButtonCount = (height + VerticalButtonMargin) / (buttonHeight + VerticalButtonMargin);
            // Snaps the requested height down to whole buttons. Example with height 40 and margin
            // 5: a request of 140 gives (140 + 5) / 45 = 3 buttons and a height of 130.
            height = buttonHeight * adjustedButtonCount + VerticalButtonMargin * (adjustedButtonCount - 1);

            base.SetBoundsCore(x, y, width, height, specified);
        }

        public void Add(int id, String text)
        {
            // Adds an enabled, unchecked item at the bottom with no duplicate-Id check and no
            // repaint.
            checkBoxes.Add(new CheckBox(this, id, text));
        }

        public void Add(int id, String text, bool addEnabled, bool addChecked)
        {
            CheckBox item = new CheckBox(this, id, text);
            item.Enabled = addEnabled;
            // Raises CheckStateChanged before the item has been added to the list.
            item.Checked = addChecked;
            checkBoxes.Add(item);
        }

        /// <summary>
        /// Lowers the size one point at a time, using this control's Font.Style, until the measured
        /// width is strictly less than the rectangle width. Example: a label 180 wide at 14 points
        /// in a 175 wide box is measured again at 13, 12 and so on.
        /// </summary>
        private Font GetLabelFontByRectSize(String text, SizeF rectSize, Graphics g)
        {
            Font currentFont = font;
            int width = MeasureDisplayStringWidth(g, text, currentFont);

            while (width >= rectSize.Width)
            {
                float newSize = currentFont.SizeInPoints - 1;
                Font previousFont = currentFont;
                currentFont = new Font(currentFont.FontFamily, newSize, this.Font.Style);
                if (previousFont != font)
                    previousFont.Dispose();
                width = MeasureDisplayStringWidth(g, text, currentFont);
            }
            return currentFont;
        }

        /// <summary>
        /// Measures the whole string as one character range in a 1000 by 1000 layout box, so the
        /// result is the right edge of the drawn glyphs, including any leading offset.
        /// </summary>
        private int MeasureDisplayStringWidth(Graphics graphics, string text, Font font)
        {
            StringFormat format = new StringFormat();
            RectangleF rect = new RectangleF(0, 0, 1000, 1000);
            CharacterRange[] ranges = { new CharacterRange(0, text.Length) };

            Region[] regions = new Region[1];
            format.SetMeasurableCharacterRanges(ranges);

            regions = graphics.MeasureCharacterRanges(text, font, rect, format);    // graphics might throw exception when getting an empty string.
            format.Dispose();
            if (regions.Length == 0)
            {
                log.Warn("MeasureDisplayStringWidth: empty region, probably a measure on an empty string.");
                return 1;
            }

            rect = regions[0].GetBounds(graphics);
            foreach (Region region in regions)
                region.Dispose();
            // Adding 1 before truncating rounds up in effect: a right edge of 120.4 gives 121.
            return (int)(rect.Right + 1.0f);
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // CheckBoxList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Name = "CheckBoxList";
            this.Size = new System.Drawing.Size(290, 394);
            this.ResumeLayout(false);
        }
    }
}
