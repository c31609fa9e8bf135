/*
 * Draws a tab control with rounded-top tabs above a content area and a rounded-bottom strip that
 * can host one button panel. Each tab page has a TabInfo with its measured text size, shape path
 * and text position. Adding a tab, changing its text or changing TabFont remeasures it. Those
 * changes, the layout properties and resizes then call CalculateLayout, which rebuilds all shapes,
 * sets page and button-panel bounds, and invalidates. OnPaint only fills what CalculateLayout
 * computed, and OnMouseDown selects the tab whose path contains the click.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Zalvetor.Exodus.UI.Controls
{
    /// <summary>
    /// Flow panel that may only sit inside a RoundedTabControl, and that takes the parent's
    /// ButtonPanelRectangle as its bounds whatever bounds callers ask for.
    /// </summary>
    public class RoundedTabControlButtonPanel : FlowLayoutPanel
    {
        protected RoundedTabControl tabControl;

        protected override void OnParentChanged(EventArgs e)
        {
            var parent = this.Parent;

            // A null parent, as on removal, is allowed and clears the link; any other parent type
            // throws.
            this.tabControl = parent as RoundedTabControl;
            if (parent != null && this.tabControl == null)
                throw new NotSupportedException("RoundedTabControlButtonPanel cannot be a parent of any control other than RoundedTabControl.");

            base.OnParentChanged(e);
        }

        /// <summary>
        /// Replaces every requested bound with the parent's rectangle, so docking, anchoring or
        /// designer moves cannot shift the panel; when detached, the requested bounds pass through
        /// unchanged.
        /// </summary>
        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
        {
            var tabControl = this.tabControl;

            if (tabControl != null)
            {
                var rect = tabControl.ButtonPanelRectangle;
                x = rect.Left;
                y = rect.Top;
                width = rect.Width;
                height = rect.Height;
            }

            base.SetBoundsCore(x, y, width, height, specified);
        }
    }

    /// <summary>
    /// Tab pages and their order come from the ExodusTabControl base; this class supplies the
    /// shapes, painting and hit testing through the overridden hooks.
    /// </summary>
    public class RoundedTabControl : ExodusTabControl, IControlWithRoundedCorners
    {
        protected const int DefaultTabHorizontalSpacing = 2;
        protected const int DefaultTabMinimumHeight = 20;
        protected const int DefaultRoundedCornerRadius = 2;

        private const int DefaultRightOffset = 0;

        protected RoundedTabControlButtonPanel buttonPanel;

        /// <summary>
        /// Set once AdaptResolutions has run, so OnLayout applies the low-resolution adjustment a
        /// single time.
        /// </summary>
        private bool _adaptResolutions = false;

        protected static readonly Color DefaultContentBackColor = Color.White;

        protected static readonly Color DefaultTabActiveTextColor = Color.Black;
        protected static readonly Color DefaultTabInactiveTextColor = Color.Black;

        protected static readonly Color DefaultTabInactiveBackColor = Color.Silver;
        protected static readonly Color DefaultTabActiveBackColor = Color.White;

        protected static readonly Color DefaultBottomBackColor = Color.Silver;

        /// <summary>
        /// One TabInfo per tab page, added in OnTabAdded and removed in OnTabRemoved;
        /// CalculateLayout and OnPaint index it for every page, so each page in tabPages needs an
        /// entry.
        /// </summary>
        private readonly Dictionary<ExodusTabPage, TabInfo> tabsInfo = new Dictionary<ExodusTabPage, TabInfo>();

        private class TabInfo
        {
            /// <summary>
            /// The text measurement.
            /// </summary>
            public SizeF textMeasurement;
            /// <summary>
            /// The closed path, representing the tab shape.
            /// </summary>
            public GraphicsPath path;
            /// <summary>
            /// The top-left position where the text should be painted.
            /// </summary>
            public PointF textPos;

            /// <summary>
            /// Clears the path and text position.
            /// </summary>
            public void ClearPosition()
            {
                // Drops the shape of a hidden tab; CalculateLayout builds a new one when the tab
                // is visible again.
                if (this.path != null)
                {
                    this.path.Dispose();
                    this.path = null;
                }

                this.textPos = Point.Empty;
            }

            /// <summary>
            /// See <see cref="TabInfo"/>.
            /// </summary>
            public TabInfo()
            { }
        }

        public RoundedTabControl()
        {
            // SupportsTransparentBackColor is what allows BackColor to be set to Transparent on
            // the next line.
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);

            this.BackColor = Color.Transparent;

            this.ContentBackColor = RoundedTabControl.DefaultContentBackColor;
            this.BottomBackColor = RoundedTabControl.DefaultBottomBackColor;

            // The radius is set before TabMinimumHeight and BottomHeight because those setters
            // reject values smaller than the current radius.
            this.RoundedCornerRadius = RoundedTabControl.DefaultRoundedCornerRadius;

            this.TabHorizontalSpacing = RoundedTabControl.DefaultTabHorizontalSpacing;

            this.TabMinimumHeight = RoundedTabControl.DefaultTabMinimumHeight;
            this.TabFont = Control.DefaultFont;

            this.TabActiveTextColor = RoundedTabControl.DefaultTabActiveTextColor;
            this.TabInactiveTextColor = RoundedTabControl.DefaultTabInactiveTextColor;

            this.TabActiveBackColor = RoundedTabControl.DefaultTabActiveBackColor;
            this.TabInactiveBackColor = RoundedTabControl.DefaultTabInactiveBackColor;

            // 48 in low-resolution mode and 60 otherwise, as returned by DefaultBottomHeight.
            this.BottomHeight = this.DefaultBottomHeight;

            this.RightOffset = RoundedTabControl.DefaultRightOffset;
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            // Skipped in design mode, so the designer keeps the unadjusted values.
            if (!_adaptResolutions && false == Utils.IsDesignMode())
            {
                this.AdaptResolutions();
                _adaptResolutions = true;
            }

            base.OnLayout(e);
        }

        private void AdaptResolutions()
        {
            LowResSupport.AdaptRoundedTabControl(this);
        }

        /// <summary>
        /// Remeasures only the changed tab with a temporary Graphics, then lays out all tabs, since
        /// later tabs shift horizontally.
        /// </summary>
        protected override void OnTabTextChanged(ExodusTabPage tabPage)
        {
            using (Graphics g = this.CreateGraphics())
            {
                this.UpdateTextMeasurement(g, tabPage, this.tabsInfo[tabPage]);
            }

            this.CalculateLayout();
        }

        protected override void OnTabVisibilityChanged(ExodusTabPage tabPage)
        {
            this.CalculateLayout();
        }

        protected override void OnTabIndexChanged(ExodusTabPage tabPage)
        {
            base.OnTabIndexChanged(tabPage);
            this.CalculateLayout();
        }

        private void UpdateTextMeasurement(Graphics g, ExodusTabPage tabPage, TabInfo tabInfo)
        {
            tabInfo.textMeasurement = g.MeasureString(tabPage.Text, this.TabFont);
        }

        /// <summary>
        /// A second button panel throws; the first one is accepted without the base check, and all
        /// other controls go through the base class rule.
        /// </summary>
        protected override void CheckAddControl(Control control)
        {
            if (control as RoundedTabControlButtonPanel != null)
            {
                if (this.buttonPanel != null)
                    throw new InvalidOperationException("The control already has one button panel.");
            }
            else
                base.CheckAddControl(control);
        }

        /// <summary>
        /// Remembers the panel so CalculateLayout can position it; the panel's own SetBoundsCore
        /// reads ButtonPanelRectangle from this control.
        /// </summary>
        protected override void OnControlAdded(ControlEventArgs e)
        {
            RoundedTabControlButtonPanel buttonPanel = e.Control as RoundedTabControlButtonPanel;
            if (buttonPanel != null)
                this.buttonPanel = buttonPanel;

            base.OnControlAdded(e);
        }

        protected override void OnControlRemoved(ControlEventArgs e)
        {
            if (this.buttonPanel == e.Control)
                this.buttonPanel = null;

            base.OnControlRemoved(e);
        }

        /// <summary>
        /// Base registration runs first; the tab is then measured and stored in tabsInfo before
        /// CalculateLayout looks up every visible page. Dictionary.Add throws if the same page is
        /// added twice.
        /// </summary>
        protected override void OnTabAdded(ExodusTabPage tabPage)
        {
            base.OnTabAdded(tabPage);

            TabInfo tabInfo = new TabInfo();
            using (Graphics g = this.CreateGraphics())
            {
                this.UpdateTextMeasurement(g, tabPage, tabInfo);
            }
            this.tabsInfo.Add(tabPage, tabInfo);

            this.CalculateLayout();
        }

        protected override void OnTabRemoved(ExodusTabPage tabPage)
        {
            // CalculateLayout runs after the base removal, so neither the page list nor tabsInfo
            // still holds the page.
            this.tabsInfo.Remove(tabPage);
            base.OnTabRemoved(tabPage);

            this.CalculateLayout();
        }

        private int DefaultBottomHeight
        {
            get
            {
                if (LowResSupport.IsLowRes)
                {
                    return 48;
                }

                return 60;
            }
        }

        #region TabPageRectangle & ButtonPanelRectangle

        /// <summary>
        /// Set only by CalculateLayout; equals the content rectangle and is given to every tab page
        /// as its bounds.
        /// </summary>
        private Rectangle tabPageRect;

        public override Rectangle TabPageRectangle
        {
            get
            {
                return this.tabPageRect;
            }
        }

        /// <summary>
        /// Bottom strip narrowed by the corner radius on each side and 2 pixels at top and bottom;
        /// read by RoundedTabControlButtonPanel.SetBoundsCore.
        /// </summary>
        private Rectangle buttonPanelRect;

        public Rectangle ButtonPanelRectangle
        {
            get
            {
                return this.buttonPanelRect;
            }
        }

        #endregion

        #region CalculateLayout

        /// <summary>
        /// Results of CalculateLayout that OnPaint fills; they are not recomputed while painting.
        /// </summary>
        private float tabMaxContentHeight;
        private Rectangle contentRect;
        private GraphicsPath bottomPath;

        protected void CalculateLayout()
        {
            // Nothing is laid out while the control has zero size; the next SetBoundsCore call
            // lays it out again.
            if (this.Size.IsEmpty)
                return;

            // Tab height trace: radius 2, TabPadding 3 on every side (Vertical 6), tallest text 15
            // gives max(2, 15 + 6) = 21, then 21 + 6 = 27, and tabHeight = max(TabMinimumHeight
            // 20, 27) = 27.
            this.tabMaxContentHeight = this.roundedCornerRadius;
            foreach (var tabInfo in this.tabsInfo.Values)
            {
                this.tabMaxContentHeight = Math.Max(this.tabMaxContentHeight, tabInfo.textMeasurement.Height + this.tabPadding.Vertical);
            }
            this.tabMaxContentHeight += this.tabPadding.Vertical;

            int tabHeight = (int)Math.Max(this.tabMinHeight, Math.Ceiling(this.tabMaxContentHeight));

            // Tabs start at x = -0.5 and each next tab starts after the previous width plus
            // TabHorizontalSpacing; widths 40 and 30 with spacing 2 give lefts of -0.5 and 41.5.
            float left = -0.5f;

            foreach (ExodusTabPage tabPage in this.tabPages)
            {
                if (tabPage.Visible)
                {
                    TabInfo tabInfo = this.tabsInfo[tabPage];

                    // Width is the text width plus horizontal padding, but never less than twice
                    // the radius, so both rounded corners fit.
                    RectangleF rect = new RectangleF(left, 0, Math.Max(tabInfo.textMeasurement.Width + this.tabPadding.Horizontal, this.roundedCornerRadius * 2), tabHeight);
                    if (tabInfo.path != null) tabInfo.path.Dispose();
                    tabInfo.path = Utils.CreatePathForRoundedRectangle(rect, this.roundedCornerRadius, Corners.Top);
                    // Text is placed at the tab's left edge plus left padding and at the top
                    // padding; it is not centered.
                    tabInfo.textPos = new PointF(left + this.tabPadding.Left, this.tabPadding.Top);

                    left += rect.Width + this.tabHorizontalSpacing;
                }
            }

            // Worked layout: Width 300, Height 200, tabHeight 27, BottomHeight 60, RightOffset 0
            // and radius 2 give content (0, 27, 300, 113), bottom strip (0, 140, 300, 60) and
            // button panel (2, 142, 296, 56).
            this.contentRect = new Rectangle(0, tabHeight, this.Width - this.RightOffset, this.Height - tabHeight - this.BottomHeight);
            this.tabPageRect = contentRect;

            Rectangle rectBottom = new Rectangle(0, contentRect.Bottom, contentRect.Width, this.Height - contentRect.Bottom);
            // The bottom shape is built from a copy shifted half a pixel up and left; the button
            // panel rectangle uses the unshifted strip.
            RectangleF rectBottomBorder = new RectangleF(rectBottom.Left - 0.5f, rectBottom.Top - 0.5f, rectBottom.Width, rectBottom.Height);
            if (this.bottomPath != null) this.bottomPath.Dispose();
            this.bottomPath = Utils.CreatePathForRoundedRectangle(rectBottomBorder, this.roundedCornerRadius, Corners.Bottom);

            this.buttonPanelRect = new Rectangle(
                rectBottom.Left + this.RoundedCornerRadius,
                rectBottom.Top + 2,
                rectBottom.Width - this.RoundedCornerRadius * 2,
                rectBottom.Height - 2 - 2);

            // Every page gets the same bounds whether visible or not.
            foreach (ExodusTabPage tabPage in this.tabPages)
                tabPage.SetBounds(this.tabPageRect.Left, this.tabPageRect.Top, this.tabPageRect.Width, this.tabPageRect.Height);

            var buttonPanel = this.buttonPanel;
            if (buttonPanel != null)
                buttonPanel.SetBounds(this.buttonPanelRect.Left, this.buttonPanelRect.Top, this.buttonPanelRect.Width, this.buttonPanelRect.Height);

            this.Invalidate();
        }

        /// <summary>
        /// Every size or position change lays out the tabs and content again.
        /// </summary>
        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
        {
            base.SetBoundsCore(x, y, width, height, specified);
            this.CalculateLayout();
        }

        #endregion

        #region TabPadding

        private System.Windows.Forms.Padding tabPadding;

        [Description("The padding around the tab text."), Category("Appearance")]
        public System.Windows.Forms.Padding TabPadding
        {
            get
            {
                return this.tabPadding;
            }
            set
            {
                this.tabPadding = value;
                this.CalculateLayout();
            }
        }

        #endregion

        #region HorizontalSpacing

        private int tabHorizontalSpacing;

        [Description("The horizontal spacing between tabs."), Category("Appearance"), DefaultValue(DefaultTabHorizontalSpacing)]
        public int TabHorizontalSpacing
        {
            get
            {
                return this.tabHorizontalSpacing;
            }
            set
            {
                this.tabHorizontalSpacing = value;
                this.CalculateLayout();
            }
        }

        #endregion

        #region TabHeight

        private int tabMinHeight;

        [Description("The minimum height of the tab area."), Category("Appearance"), DefaultValue(DefaultTabMinimumHeight)]
        public int TabMinimumHeight
        {
            get
            {
                return this.tabMinHeight;
            }
            set
            {
                // The minimum tab height must cover the radius; a smaller value throws
                // ArgumentOutOfRangeException and leaves the field unchanged.
                if (value < this.RoundedCornerRadius)
                    throw new ArgumentOutOfRangeException("value", value, "Tab height cannot be smaller than the radius.");

                this.tabMinHeight = value;
                this.CalculateLayout();
            }
        }

        #endregion

        #region RoundedCornerRadius

        private int roundedCornerRadius;

        [Description("The radius of the rounded corners."), Category("Appearance"), DefaultValue(DefaultRoundedCornerRadius)]
        public int RoundedCornerRadius
        {
            get
            {
                return this.roundedCornerRadius;
            }
            set
            {
                if (value <= 0)
                    throw new ArgumentOutOfRangeException("value", value, "Radius must be larger than 0.");

                this.roundedCornerRadius = value;
                this.CalculateLayout();
            }
        }

        #endregion

        #region TabFont

        private Font tabFont;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool ShouldSerializeTabFont()
        {
            // Designer convention: TabFont is written to designer code only when it differs from
            // Control.DefaultFont.
            return this.TabFont.Equals(Control.DefaultFont) == false;
        }

        [Description("The font of the tab text."), Category("Appearance")]
        public Font TabFont
        {
            get
            {
                return this.tabFont;
            }
            set
            {
                // Null falls back to Control.DefaultFont, so measuring and painting always have a
                // font; every existing tab is then remeasured, because widths and heights depend
                // on the font.
                this.tabFont = value ?? Control.DefaultFont;

                using (Graphics g = this.CreateGraphics())
                {
                    foreach (var info in this.tabsInfo)
                    {
                        this.UpdateTextMeasurement(g, info.Key, info.Value);
                    }
                }

                this.CalculateLayout();
            }
        }

        #endregion

        #region TabInactiveTextColor

        private Color tabInactiveTextColor;
        private Brush tabInactiveTextBrush;

        /// <summary>
        /// Each color property below follows the same rule: it is serialized only when it differs
        /// from its Default constant.
        /// </summary>
        private bool ShouldSerializeTabInactiveTextColor()
        {
            return this.TabInactiveTextColor != RoundedTabControl.DefaultTabInactiveTextColor;
        }

        [Description("The text color of the inactive tab."), Category("Appearance")]
        public Color TabInactiveTextColor
        {
            get
            {
                return this.tabInactiveTextColor;
            }
            set
            {
                this.tabInactiveTextColor = value;
                // Each color setter builds the brush that OnPaint uses, so every color must be
                // assigned before the first paint, as the constructor does.
                if (this.tabInactiveTextBrush != null) this.tabInactiveTextBrush.Dispose();
                this.tabInactiveTextBrush = new SolidBrush(this.tabInactiveTextColor);
                this.Invalidate(true);
            }
        }

        #endregion

        #region TabActiveTextColor

        private Color tabActiveTextColor;
        private Brush tabActiveTextBrush;

        private bool ShouldSerializeTabActiveTextColor()
        {
            return this.TabActiveTextColor != RoundedTabControl.DefaultTabActiveTextColor;
        }

        [Description("The text color of the active tab."), Category("Appearance")]
        public Color TabActiveTextColor
        {
            get
            {
                return this.tabActiveTextColor;
            }
            set
            {
                this.tabActiveTextColor = value;
                if (this.tabActiveTextBrush != null) this.tabActiveTextBrush.Dispose();
                this.tabActiveTextBrush = new SolidBrush(this.tabActiveTextColor);
                this.Invalidate(true);
            }
        }


        #endregion

        #region TabInactiveBackColor

        private Color tabInactiveBackColor;
        private Brush tabInactiveBackBrush;

        private bool ShouldSerializeTabInactiveBackColor()
        {
            return this.TabInactiveBackColor != RoundedTabControl.DefaultTabInactiveBackColor;
        }

        [Description("The background color of the inactive tab."), Category("Appearance")]
        public Color TabInactiveBackColor
        {
            get
            {
                return this.tabInactiveBackColor;
            }
            set
            {
                this.tabInactiveBackColor = value;
                if (this.tabInactiveBackBrush != null) this.tabInactiveBackBrush.Dispose();
                this.tabInactiveBackBrush = new SolidBrush(this.tabInactiveBackColor);
                this.Invalidate(true);
            }
        }

        #endregion

        #region TabActiveBackColor

        private Color tabActiveBackColor;
        private Brush tabActiveBackBrush;

        private bool ShouldSerializeTabActiveBackColor()
        {
            return this.TabActiveBackColor != RoundedTabControl.DefaultTabActiveBackColor;
        }

        [Description("The background color of the active tab."), Category("Appearance")]
        public Color TabActiveBackColor
        {
            get
            {
                return this.tabActiveBackColor;
            }
            set
            {
                this.tabActiveBackColor = value;
                if (this.tabActiveBackBrush != null) this.tabActiveBackBrush.Dispose();
                this.tabActiveBackBrush = new SolidBrush(this.tabActiveBackColor);
                this.Invalidate(true);
            }
        }

        #endregion

        #region ContentBackColor

        private Color contentBackColor;
        private Brush contentBackBrush;

        public override Color ContentBackColor
        {
            get
            {
                return this.contentBackColor;
            }
            set
            {
                this.contentBackColor = value;

                // Passes the color to every current tab page, and builds the content brush used to
                // fill contentRect.
                foreach (ExodusTabPage tabPage in this.tabPages)
                {
                    tabPage.ContentBackColor = value;
                }

                if (this.contentBackBrush != null) this.contentBackBrush.Dispose();
                this.contentBackBrush = new SolidBrush(this.contentBackColor);
                this.Invalidate(true);
            }
        }

        #endregion

        #region BottomBackColor

        private Color bottomBackColor;
        private Brush bottomBackBrush;

        [Description("The color of the background for the bottom area."), Category("Appearance")]
        public Color BottomBackColor
        {
            get
            {
                return this.bottomBackColor;
            }
            set
            {
                this.bottomBackColor = value;
                if (this.bottomBackBrush != null) this.bottomBackBrush.Dispose();
                this.bottomBackBrush = new SolidBrush(this.bottomBackColor);
                this.Invalidate(true);
            }
        }

        #endregion

        #region BottomHeight

        private int bottomHeight;

        [Description("The height of the bottom area."), Category("Appearance")]
        public int BottomHeight
        {
            get
            {
                return this.bottomHeight;
            }
            set
            {
                // The bottom strip rounds its lower corners with the radius, so it cannot be
                // shorter than the radius.
                if (value < this.RoundedCornerRadius)
                    throw new ArgumentOutOfRangeException("value", value, "The height of the bottom area must be equal or greater than the radius.");

                this.bottomHeight = value;
                CalculateLayout();
            }
        }

        #endregion

        #region RightOffset

        /// <summary>
        /// Width removed from the right of the content and bottom areas; it takes effect at the
        /// next CalculateLayout, such as on a resize.
        /// </summary>
        [Description("The right offset."), Category("Appearance"), DefaultValue(DefaultRightOffset)]
        public int RightOffset { get; set; }

        #endregion

        #region Text

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                // Any assignment throws, so the control's own text cannot be set; the getter still
                // returns the base value.
                throw new NotSupportedException("This control does not support the Text property.");
            }
        }

        #endregion

        /// <summary>
        /// Checks each visible tab's path against the point and returns the first match, or null
        /// when the point is outside every tab, for example in the content area.
        /// </summary>
        public override ExodusTabPage TabHitTest(Point point)
        {
            foreach (var tabInfo in this.tabsInfo)
            {
                ExodusTabPage tabPage = tabInfo.Key;
                TabInfo info = tabInfo.Value;

                if (tabPage.Visible && info.path.IsVisible(point))
                    return tabPage;
            }

            return null;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // A click outside the tabs leaves the selection unchanged.
            ExodusTabPage newSelectedTab = this.TabHitTest(e.Location);
            if (newSelectedTab != null)
                this.SelectedTab = newSelectedTab;

            base.OnMouseDown(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            GraphicsState gs = g.Save();

            try
            {
                g.SmoothingMode = SmoothingMode.AntiAlias;

                // Tabs
                foreach (ExodusTabPage tabPage in this.tabPages)
                {
                    TabInfo info = this.tabsInfo[tabPage];

                    if (tabPage.Visible)
                    {
                        // The selected tab gets the active back and text brushes; every other
                        // visible tab gets the inactive ones.
                        bool isActiveTab = tabPage == this.SelectedTab;

                        Brush tabBackBrush = isActiveTab ? this.tabActiveBackBrush : this.tabInactiveBackBrush;
                        Brush tabTextBrush = isActiveTab ? this.tabActiveTextBrush : this.tabInactiveTextBrush;

                        g.FillPath(tabBackBrush, info.path);
                        g.DrawString(tabPage.Text, this.tabFont, tabTextBrush, info.textPos);
                    }
                    else
                    {
                        // Hidden tabs lose their path here; TabHitTest checks Visible before
                        // reading the path, so a cleared path is not tested.
                        this.tabsInfo[tabPage].ClearPosition();
                    }
                }

                // Content background
                g.FillRectangle(this.contentBackBrush, this.contentRect);

                // Bottom
                g.FillPath(this.bottomBackBrush, this.bottomPath);
            }
            finally
            {
                g.Restore(gs);
            }

            // Paint event subscribers draw after the tabs, content and bottom strip.
            base.OnPaint(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.tabInactiveTextBrush != null) this.tabInactiveTextBrush.Dispose();
                if (this.tabActiveTextBrush != null) this.tabActiveTextBrush.Dispose();
                if (this.tabInactiveBackBrush != null) this.tabInactiveBackBrush.Dispose();
                if (this.tabActiveBackBrush != null) this.tabActiveBackBrush.Dispose();
                if (this.contentBackBrush != null) this.contentBackBrush.Dispose();
                if (this.bottomBackBrush != null) this.bottomBackBrush.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
