/*
 * Places one button per item on a tall flow panel that holds every page stacked vertically, and
 * shows a single page by sliding that panel up inside a viewer panel that clips the rest. Setting
 * Items turns each item into a button, styled from DefaultButton and filled in by the converter,
 * then forces a full rebuild. Resizing reruns the grid calculation, which returns early when the
 * row and column counts do not change. BuildBoard works out rows, columns, page count and page
 * height, and MoveToPage and the navigation handlers rely on _pageHeight and CurrentPage staying
 * in step. Clicks on an item's button are reported with the item itself.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Zalvetor.Exodus.UI.Controls.Properties;

namespace Zalvetor.Exodus.UI.Controls
{
    public class DoubleImageButtonsBoard : UserControl
    {
        #region Fields
        private static readonly IDoubleImageButtonsBoardConverter DefaultConverter;
        /// <summary>
        /// Buttons in item order; each button's Tag holds its item, which is what Items and
        /// ButtonClick hand back.
        /// </summary>
        private readonly List<DoubleImageButton> _buttons;
        private int _currentPage;
        /// <summary>
        /// Pixel height of one page: button height plus margin, times RowCount. Page n starts at y
        /// = -n * _pageHeight.
        /// </summary>
        private int _pageHeight;
        /// <summary>
        /// Cached read-only snapshot of the items, cleared whenever the button list is rebuilt.
        /// </summary>
        private ReadOnlyCollection<object> _items;
        /// <summary>
        /// Pixels currently taken off each item button's width by the second build pass.
        /// </summary>
        private int _narrowedBy;

        private IContainer components;
        private DoubleBufferedTableLayoutPanel tableLayoutMain;
        private DoubleBufferedTableLayoutPanel tableLayoutNavigationPanel;
        private SmoothPanel panelButtonsViewer;
        private DoubleBufferedFlowLayoutPanel flowLayoutPanelButtons;
        private PictureButton buttonPrev;
        private PictureButton buttonNext;
        private SmoothLabel labelPageStatus;
        #endregion

        #region Properties
        [Browsable(false)]
        public int RowCount { get; private set; }

        [Browsable(false)]
        public int ColumnCount { get; private set; }

        [Category("Behavior")]
        [Description("Current viewed page of buttons.")]
        [DefaultValue(0)]
        public int CurrentPage
        {
            get { return _currentPage; }
            set
            {
                // While PageCount is still zero, before any build, any non-negative page is
                // accepted.
                if( value < 0 || (PageCount > 0 && value >= PageCount) )
                    throw new ArgumentOutOfRangeException(string.Format("Current page {0} is out of bounds [ 0 - {1} ].", value, PageCount));

                // Only a real change repositions the panel and refreshes the navigation strip.
                if( _currentPage != value )
                {
                    _currentPage = value;
                    MoveToPage();
                }
            }
        }

        [Browsable(false)]
        public int PageCount { get; private set; }

        [Category("Appearance")]
        [Description("Common characteristics for each board's button.")]
        public DoubleImageButton DefaultButton { get; private set; }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public System.Collections.IEnumerable Items
        {
            get
            {
                if( _items == null )
                {
                    // Built from the button tags on the first read after a rebuild, then reused
                    // until the next rebuild.
                    var array = _buttons.Select(i => i.Tag).ToArray();
                    _items = Array.AsReadOnly(array);
                }
                return _items;
            }
            set 
            {
                // Buttons are recreated first so that the forced build places the new set.
                RefreshItemList(value);
                BuildBoard(true);
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public IDoubleImageButtonsBoardConverter Converter { get; set; }
        #endregion

        #region Events
        [Category("Action")]
        [Description("Occures when a button is clicked.")]
        public event ButtonClickHandler ButtonClick;
        public delegate void ButtonClickHandler(object item);
        #endregion

        #region Constructors
        static DoubleImageButtonsBoard()
        {
            DefaultConverter = new DefaultDoubleImageButtonsBoardConverter();
        }

        public DoubleImageButtonsBoard()
        {
            // Kept as a real child far off screen so it has a live font and size to copy, and it
            // sizes the grid when no item buttons exist.
            DefaultButton = new DoubleImageButton {Location = new Point(-1000, -1000)};
            Controls.Add(DefaultButton);

            // The Size assignment in here runs SetBoundsCore, and thus BuildBoard, before _buttons
            // is assigned, which is why BuildBoard tests _buttons for null.
            InitializeComponent();
            _buttons = new List<DoubleImageButton>();

            buttonPrev.Click += buttonPrev_Click;
            buttonNext.Click += buttonNext_Click;
        }
        #endregion

        #region Override Methods
        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
        {
            base.SetBoundsCore(x, y, width, height, specified);
            // Not forced, so the rebuild stops early unless the new size changes the row or column
            // count.
            BuildBoard(false);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();

            base.Dispose(disposing);
        }
        #endregion

        #region Board Methods
        private void RefreshItemList(System.Collections.IEnumerable items)
        {
            // A null list throws before anything is cleared, so the current buttons stay in place.
            if ( items == null )
                throw new ArgumentNullException("items");

            _items = null;

            IDoubleImageButtonsBoardConverter converter = Converter ?? DefaultConverter;

            _buttons.ForEach(b => { Font font = b.Font; b.Dispose(); font.Dispose(); });
            _buttons.Clear();
            _narrowedBy = 0;

            foreach (object item in items)
            {
                // Each button copies the template's look; the font is cloned so every button owns
                // its own Font object.
                var button = new DoubleImageButton
                                 {
                                     Font = (Font)DefaultButton.Font.Clone(),
                                     BackColor = DefaultButton.BackColor,
                                     ForeColor = DefaultButton.ForeColor,
                                     Padding = DefaultButton.Padding,
                                     Margin = DefaultButton.Margin,
                                     Size = DefaultButton.Size,
                                     ImageSize = DefaultButton.ImageSize,
                                     Tag = item
                                 };

                button.Click += button_Click;
                // The converter runs after Tag and styling are set, so it can override any of
                // them.
                converter.Convert(item, button);
                _buttons.Add(button);
            }
        }

        private void BuildBoard(bool forceBuild)
        {
            if( DesignMode )
            {
                UpdateNavigationControls();
                return;
            }

            if (forceBuild)
            {
                flowLayoutPanelButtons.Controls.Clear();
                flowLayoutPanelButtons.Location = System.Drawing.Point.Empty;
                _buttons.ForEach(i => flowLayoutPanelButtons.Controls.Add(i));
            }

            Control firstItem = flowLayoutPanelButtons.Controls.Count > 0 ? flowLayoutPanelButtons.Controls[0] : DefaultButton;
            
            Size buttonTotalSize = firstItem.Size + firstItem.Margin.Size;
            if (firstItem != DefaultButton)
                buttonTotalSize.Width += _narrowedBy;
            
            int oldRowCount = RowCount;
            int oldColumnCount = ColumnCount;
            
            int viewerWidth = 0;

            bool complete = false;
            bool firstTime = true;

            // Index of the first item on the current page in the old layout, so that item
            // stays in view after the grid changes.
            int oldShowItemsCount = CurrentPage * (ColumnCount * RowCount);

            while (!complete)
            {
                viewerWidth = panelButtonsViewer.ClientSize.Width;

                // The first pass assumes the navigation strip is hidden and adds its width back if
                // it is showing now. The second pass assumes the strip is shown and takes its
                // width away if it is currently hidden.
                if (firstTime)
                {
                    if (tableLayoutNavigationPanel.Visible)
                        viewerWidth += tableLayoutNavigationPanel.Width + tableLayoutNavigationPanel.Margin.Horizontal;
                }
                else if (!tableLayoutNavigationPanel.Visible)
                    viewerWidth -= (tableLayoutNavigationPanel.Width + tableLayoutNavigationPanel.Margin.Horizontal);

                int newColumnCount = viewerWidth / buttonTotalSize.Width;
                
                if (newColumnCount == 0)
                    newColumnCount = 1;
                
                int newRowCount = panelButtonsViewer.ClientSize.Height / buttonTotalSize.Height;

                if (newRowCount == 0)
                    newRowCount = 1;

                // A resize that leaves the grid unchanged does no work.
                if (!forceBuild && newColumnCount == ColumnCount && newRowCount == RowCount)
                    return;

                // Only on the second pass, when items span several pages: every button is narrowed
                // so another column fits. Example: viewerWidth 330 and total width 100 give
                // separator 100 - 30 = 70 and per button (int)(70 / 3.3) = 21. Widths become 79,
                // and the column count becomes 330 / 79 = 4 instead of 3.
                if (_buttons != null && _buttons.Count > 0 && !firstTime)
                {
                    int separator = buttonTotalSize.Width - (viewerWidth % buttonTotalSize.Width);
                    int separatorPerButton = (int)(separator / (viewerWidth / (double)buttonTotalSize.Width));
                    buttonTotalSize.Width -= separatorPerButton;
                    newColumnCount = viewerWidth / buttonTotalSize.Width;

                    foreach (DoubleImageButton b in _buttons)
                        b.Width += _narrowedBy - separatorPerButton;
                    _narrowedBy = separatorPerButton;
                }

                ColumnCount = newColumnCount;
                RowCount = newRowCount;

                int showItemsCount = ColumnCount * RowCount;

                PageCount = _buttons == null ? 0 : (int)Math.Ceiling((double)_buttons.Count / showItemsCount);

                if (PageCount == 0)
                    PageCount = 1;

                // Example: page 2 with 6 per page starts at item 12. With 8 per page it becomes
                // page 12 / 8 = 1. Min keeps the value in range so the setter never throws.
                CurrentPage = Math.Min(oldShowItemsCount / showItemsCount, PageCount - 1);

                // Everything fits on one page without the strip, so stop. Otherwise restore the
                // old counts so the second pass's unchanged-grid check compares against the grid
                // from before this call, then recompute with the strip's width removed.
                if (PageCount == 1 || !firstTime)
                    complete = true;
                else
                {
                    firstTime = false;
                    RowCount = oldRowCount;
                    ColumnCount = oldColumnCount;
                }
            }

            if (firstTime && _narrowedBy != 0)
            {
                foreach (DoubleImageButton b in _buttons)
                    b.Width += _narrowedBy;
                _narrowedBy = 0;
            }

            _pageHeight = buttonTotalSize.Height * RowCount;

            flowLayoutPanelButtons.Width = viewerWidth;
            // Tall enough to hold every page stacked; the viewer panel clips it to one page.
            flowLayoutPanelButtons.Height = _pageHeight * PageCount;

            MoveToPage();
        }

        private void UpdateNavigationControls()
        {
            // In design mode the strip is always shown with both buttons enabled, so it can be
            // seen and edited.
            bool visible = DesignMode || PageCount > 1;

            tableLayoutNavigationPanel.Visible = visible;

            if (visible)
            {
                buttonPrev.Enabled = DesignMode || CurrentPage > 0;
                buttonNext.Enabled = DesignMode || CurrentPage + 1 < PageCount;
                // Shown one-based, for example "1 / 3" on the first of three pages.
                labelPageStatus.Text = string.Format("{0} / {1}", CurrentPage + 1, PageCount);
            }
        }

        #endregion

        #region Private Methods
        private void button_Click(object sender, EventArgs e)
        {
            // With no handler attached, a click is simply ignored.
            if( ButtonClick != null )
            {
                object tag = ((DoubleImageButton) sender).Tag;
                ButtonClick(tag);
            }
        }

        private void buttonPrev_Click(object sender, EventArgs e)
        {
            // The bound check keeps the CurrentPage setter from throwing on the first page; the
            // setter then repositions the panel itself.
            if(CurrentPage > 0 )
            {
                flowLayoutPanelButtons.Location = new Point(0, flowLayoutPanelButtons.Location.Y + _pageHeight);
                --CurrentPage;
                UpdateNavigationControls();
            }
        }

        private void buttonNext_Click(object sender, EventArgs e)
        {
            // Same guard at the last page.
            if( CurrentPage + 1 < PageCount )
            {
                flowLayoutPanelButtons.Location = new Point(0, flowLayoutPanelButtons.Location.Y - _pageHeight);
                ++CurrentPage;
                UpdateNavigationControls();
            }
        }

        private void MoveToPage()
        {
            // Example: with _pageHeight 200 and page 2, the panel sits at y = -400, so its third
            // band of buttons fills the viewer.
            flowLayoutPanelButtons.Location = new Point(0, -(_pageHeight * CurrentPage));
            UpdateNavigationControls();
        }

        #endregion

        #region Component Designer generated code
        /// <summary>
        /// The navigation strip starts hidden; UpdateNavigationControls shows it once there is more
        /// than one page.
        /// </summary>
        private void InitializeComponent()
        {
            tableLayoutMain = new DoubleBufferedTableLayoutPanel();
            tableLayoutNavigationPanel = new DoubleBufferedTableLayoutPanel();
            buttonPrev = new PictureButton();
            buttonNext = new PictureButton();
            labelPageStatus = new SmoothLabel();
            panelButtonsViewer = new SmoothPanel();
            flowLayoutPanelButtons = new DoubleBufferedFlowLayoutPanel();
            tableLayoutMain.SuspendLayout();
            tableLayoutNavigationPanel.SuspendLayout();
            panelButtonsViewer.SuspendLayout();
            SuspendLayout();
            // 
            // tableLayoutMain
            // 
            tableLayoutMain.BackColor = Color.Transparent;
            tableLayoutMain.ColumnCount = 2;
            tableLayoutMain.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tableLayoutMain.ColumnStyles.Add(new ColumnStyle());
            tableLayoutMain.Controls.Add(tableLayoutNavigationPanel, 1, 0);
            tableLayoutMain.Controls.Add(panelButtonsViewer, 0, 0);
            tableLayoutMain.Dock = DockStyle.Fill;
            tableLayoutMain.Location = new Point(0, 0);
            tableLayoutMain.Margin = new Padding(0);
            tableLayoutMain.Name = "tableLayoutMain";
            tableLayoutMain.RowCount = 1;
            tableLayoutMain.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tableLayoutMain.Size = new Size(415, 258);
            tableLayoutMain.TabIndex = 0;
            // 
            // tableLayoutNavigationPanel
            // 
            tableLayoutNavigationPanel.BackColor = Color.Transparent;
            tableLayoutNavigationPanel.ColumnCount = 1;
            tableLayoutNavigationPanel.ColumnStyles.Add(new ColumnStyle());
            tableLayoutNavigationPanel.Controls.Add(buttonPrev, 0, 0);
            tableLayoutNavigationPanel.Controls.Add(buttonNext, 0, 2);
            tableLayoutNavigationPanel.Controls.Add(labelPageStatus, 0, 1);
            tableLayoutNavigationPanel.Dock = DockStyle.Right;
            tableLayoutNavigationPanel.Location = new Point(337, 0);
            tableLayoutNavigationPanel.Margin = new Padding(0);
            tableLayoutNavigationPanel.Name = "tableLayoutNavigationPanel";
            tableLayoutNavigationPanel.Padding = new Padding(10, 0, 0, 0);
            tableLayoutNavigationPanel.RowCount = 3;
            tableLayoutNavigationPanel.RowStyles.Add(new RowStyle());
            tableLayoutNavigationPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tableLayoutNavigationPanel.RowStyles.Add(new RowStyle());
            tableLayoutNavigationPanel.Size = new Size(78, 258);
            tableLayoutNavigationPanel.TabIndex = 1;
            tableLayoutNavigationPanel.Visible = false;
            // 
            // buttonPrev
            // 
            buttonPrev.Anchor = AnchorStyles.Top;
            buttonPrev.Location = new Point(10, 0);
            buttonPrev.Margin = new Padding(0);
            buttonPrev.Name = "buttonPrev";
            buttonPrev.PressedImage = Resources.scrollUpOn;
            buttonPrev.ReleasedImage = Resources.scrollUpOff;
            buttonPrev.Size = new Size(70, 70);
            buttonPrev.TabIndex = 0;
            // 
            // buttonNext
            // 
            buttonNext.Anchor = AnchorStyles.Bottom;
            buttonNext.Location = new Point(10, 188);
            buttonNext.Margin = new Padding(0);
            buttonNext.Name = "buttonNext";
            buttonNext.PressedImage = Resources.scrollDownOn;
            buttonNext.ReleasedImage = Resources.scrollDownOff;
            buttonNext.Size = new Size(70, 70);
            buttonNext.TabIndex = 1;
            // 
            // labelPageStatus
            // 
            labelPageStatus.AutoSize = true;
            labelPageStatus.BackColor = Color.Transparent;
            labelPageStatus.Dock = DockStyle.Fill;
            labelPageStatus.Location = new Point(10, 73);
            labelPageStatus.Margin = new Padding(0, 3, 0, 3);
            labelPageStatus.Name = "labelPageStatus";
            labelPageStatus.Size = new Size(70, 112);
            labelPageStatus.TabIndex = 2;
            labelPageStatus.Text = "0 / 0";
            labelPageStatus.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // panelButtonsViewer
            // 
            panelButtonsViewer.Controls.Add(flowLayoutPanelButtons);
            panelButtonsViewer.Dock = DockStyle.Fill;
            panelButtonsViewer.Location = new Point(0, 0);
            panelButtonsViewer.Margin = new Padding(0);
            panelButtonsViewer.Name = "panelButtonsViewer";
            panelButtonsViewer.Size = new Size(337, 258);
            panelButtonsViewer.TabIndex = 2;
            // 
            // flowLayoutPanelButtons
            // 
            flowLayoutPanelButtons.BackColor = Color.Transparent;
            flowLayoutPanelButtons.Location = new Point(0, 0);
            flowLayoutPanelButtons.Margin = new Padding(0);
            flowLayoutPanelButtons.Name = "flowLayoutPanelButtons";
            flowLayoutPanelButtons.Size = new Size(331, 252);
            flowLayoutPanelButtons.TabIndex = 0;
            // 
            // DoubleImageButtonsBoard
            // 
            AutoScaleMode = AutoScaleMode.None;
            BackColor = Color.Transparent;
            Controls.Add(tableLayoutMain);
            Margin = new Padding(0);
            Name = "DoubleImageButtonsBoard";
            Size = new Size(415, 258);
            tableLayoutMain.ResumeLayout(false);
            tableLayoutNavigationPanel.ResumeLayout(false);
            tableLayoutNavigationPanel.PerformLayout();
            panelButtonsViewer.ResumeLayout(false);
            ResumeLayout(false);
        }
        #endregion
    }
}
