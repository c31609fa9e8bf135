/*
 * Shows a rounded text bubble, optionally preceded by a waiting countdown, and keeps its size and
 * position in step with its content and its parent. Changes to text, padding, font or visibility
 * call UpdateSize, which measures the wrapped text and adds up the counter, gap, panel and margin
 * widths to set ClientSize. The resulting size change triggers UpdateAlign, which places the
 * control inside the parent's client area according to ParentAlign. UpdateParent moves the parent
 * SizeChanged subscription on every re-parenting, so resizing the parent also realigns the
 * tooltip.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Zalvetor.Exodus.UI.Controls
{
    public class SmartTooltip : UserControl
    {
        #region Properties

        /// <summary>
        /// This holds the parent whose SizeChanged is currently subscribed, so the handler can be
        /// removed after re-parenting.
        /// </summary>
        Control _parent;
        ContentAlignment _parentAlign;

        [Description("The text to display on the tooltip.")]
        [DefaultValue("Tooltip text")]
        [Category("Appearance")]
        public string TooltipText
        {
            get { return labelTooltip.Text; }
            set
            {
                if (value != labelTooltip.Text)
                {
                    labelTooltip.Text = value;
                    UpdateSize();
                }
            }
        }

        [Description("Reference to the waiting counter control.")]
        [Category("Misc")]
        public WaitingCountdown Counter
        {
            get { return waitingCountdown; }
        }

        private bool _isCounterVisible = true;

        [Category("Behavior")]
        [Description("Determines whether the waiting counter control is visible or hidden.")]
        public bool IsCounterVisible
        {
            get { return _isCounterVisible; }
            set
            {
                if (value != _isCounterVisible)
                {
                    _isCounterVisible = value;
                    waitingCountdown.Visible = value;
                    // Hiding the counter collapses the gap column to 0 while _backSpace keeps the
                    // remembered gap, and showing the counter restores it. For example, a gap of 3
                    // becomes 0 on hide and 3 again on show.
                    SpaceBetweenCounterAndTooltip = value ? _backSpace : 0;
                }
            }
        }

        [Description("The corner radius of the tooltip.")]
        [Category("Appearance")]
        public int TooltipRadius
        {
            get { return panelTooltip.RoundedCornerRadius; }
            set { panelTooltip.RoundedCornerRadius = value; }
        }

        [Description("The foreground color of the tooltip.")]
        [Category("Appearance")]
        public Color TooltipForeColor
        {
            get { return panelTooltip.ForeColor; }
            set { panelTooltip.ForeColor = value; }
        }

        [Description("The background color of the tooltip.")]
        [Category("Appearance")]
        public Color TooltipBackColor
        {
            get { return panelTooltip.RoundedCornerBackColor; }
            set { panelTooltip.RoundedCornerBackColor = value; }
        }

        [Category("Layout")]
        [Description("The interior spacing of the tooltip.")]
        public Padding TooltipPadding
        {
            get { return panelTooltip.Padding; }
            set
            {
                if (value != panelTooltip.Padding)
                {
                    panelTooltip.Padding = value;
                    UpdateSize();
                }
            }
        }

        /// <summary>
        /// This is the remembered gap between counter and bubble, and it is kept even while the
        /// counter is hidden.
        /// </summary>
        private int _backSpace;

        [Description("The space between the waiting countdown and the tooltip.")]
        [Category("Layout")]
        public int SpaceBetweenCounterAndTooltip
        {
            get { return IsCounterVisible ? _backSpace : 0; }
            set
            {
                // Negative values are ignored, and 0 is stored only while the counter is visible,
                // so the 0 passed on hide does not erase the remembered gap. The column width is
                // then taken from the getter, which gives 0 whenever the counter is hidden.
                if (IsCounterVisible && value == 0 || value > 0)
                    _backSpace = value;
                tableLayoutMain.ColumnStyles[1].Width = SpaceBetweenCounterAndTooltip;
                UpdateSize();
            }
        }

        [Category("Action")]
        [Description("Occures when the tooltip is clicked.")]
        public event EventHandler TooltipClick
        {
            // Only clicks on the label raise this event; clicks on the countdown or on padding
            // outside the label do not.
            add { labelTooltip.Click += value; }
            remove { labelTooltip.Click -= value; }
        }

        [Category("Appearance")]
        [DefaultValue(typeof(ContentAlignment), "MiddleCenter")]
        [Description("Determines the position of the control relative to its parent.")]
        public ContentAlignment ParentAlign
        {
            get { return _parentAlign; }
            set
            {
                if (value != ParentAlign)
                {
                    _parentAlign = value;
                    UpdateAlign(this, EventArgs.Empty);
                }
            }
        }

        #endregion

        private IContainer components;
        private DoubleBufferedTableLayoutPanel tableLayoutMain;
        private WaitingCountdown waitingCountdown;
        private RoundedPanel panelTooltip;
        private Label labelTooltip;

        public SmartTooltip()
        {
            InitializeComponent();

            _backSpace = (int)tableLayoutMain.ColumnStyles[1].Width;
            // The backing field starts at the enum's zero value, which is not a named
            // ContentAlignment member, so this assignment runs the setter. With no parent yet,
            // UpdateAlign returns without moving the control.
            ParentAlign = ContentAlignment.MiddleCenter;

            this.ParentChanged += (s, e) => UpdateParent();
            // Alignment depends on this control's own width and height, so a resize must place it
            // again.
            this.SizeChanged += (s, e) => UpdateAlign(s, e);
            this.FontChanged += (s, e) => UpdateSize();
            this.PaddingChanged += (s, e) => UpdateSize();
            // The size is recomputed only when the control becomes visible.
            this.VisibleChanged += (s, e) => { if (Visible) UpdateSize(); };
        }

        /// <summary>
        /// Removing the handler from the old parent before adding it to the new one keeps exactly
        /// one subscription. When Parent becomes null, _parent still holds the old reference, but
        /// that handler is already removed, and removing it again later has no effect.
        /// </summary>
        private void UpdateParent()
        {
            //Stop listenig to previous parent's resize events
            if (_parent != null)
                _parent.SizeChanged -= UpdateAlign;
            //Start listening to current parent's size events
            if (Parent != null)
            {
                _parent = Parent;
                _parent.SizeChanged += UpdateAlign;
                UpdateAlign(this, EventArgs.Empty);
            }
        }

        private void UpdateAlign(object sender, EventArgs e)
        {
            if (Parent == null)
                return;

            int x, y;
            // Shifting right by one halves the free space. For example, a parent width of 400 and
            // a control width of 172 give (400 - 172) >> 1 = 114. A control wider than its parent
            // gets a negative offset and overhangs both sides.
            int centerX = (Parent.ClientSize.Width - Width) >> 1;
            int centerY = (Parent.ClientSize.Height - Height) >> 1;

            switch (ParentAlign)
            {
                case ContentAlignment.BottomCenter:
                    x = centerX;
                    y = Parent.ClientSize.Height - Height;
                    break;
                case ContentAlignment.BottomLeft:
                    x = 0;
                    y = Parent.ClientSize.Height - Height;
                    break;
                case ContentAlignment.BottomRight:
                    x = Parent.ClientSize.Width - Width;
                    y = Parent.ClientSize.Height - Height;
                    break;
                case ContentAlignment.MiddleCenter:
                    x = centerX;
                    y = centerY;
                    break;
                case ContentAlignment.MiddleLeft:
                    x = 0;
                    y = centerY;
                    break;
                case ContentAlignment.MiddleRight:
                    x = Parent.ClientSize.Width - Width;
                    y = centerY;
                    break;
                case ContentAlignment.TopCenter:
                    x = centerX;
                    y = 0;
                    break;
                case ContentAlignment.TopLeft:
                    x = 0;
                    y = 0;
                    break;
                case ContentAlignment.TopRight:
                    x = Parent.ClientSize.Width - Width;
                    y = 0;
                    break;
                // Values outside the nine named alignments leave Location where it is.
                default:
                    x = Location.X;
                    y = Location.Y;
                    break;
            }
            //Setting location instead of Dock property because of inconsistent behaviour in VisualStudio's designer - can't delete ocasionally created Dock properties,
            //because will be serialized to the designer cs file.
            Location = new Point(x, y);
        }

        private void UpdateSize() {
            // The width adds the countdown's preferred width and margins (only when visible), the
            // gap, the bubble panel's current width and margins, and this control's padding. The
            // panel width itself is not recalculated here.
            var width = (IsCounterVisible ? waitingCountdown.PreferredSize.Width + waitingCountdown.Margin.Horizontal : 0) +
                SpaceBetweenCounterAndTooltip + panelTooltip.Width + panelTooltip.Margin.Horizontal + Padding.Horizontal;
            int height;
            using (Graphics graphics = CreateGraphics())
            {
                // Using the label width as the layout width makes long text wrap, so the height
                // grows with the number of lines. Size.Ceiling rounds up, so 40.3 becomes 41.
                SizeF stringSize = graphics.MeasureString(TooltipText, labelTooltip.Font, labelTooltip.Width);
                var bounds = Size.Ceiling(stringSize);
                // The taller of the countdown and the text is used, so a visible counter sets a
                // minimum height even for a single short line.
                height =
                    Math.Max((IsCounterVisible ? waitingCountdown.PreferredSize.Height + waitingCountdown.Margin.Vertical : 0), bounds.Height) +
                    labelTooltip.Margin.Vertical + TooltipPadding.Vertical + panelTooltip.Margin.Vertical + Padding.Vertical;
            }

            // When this changes the size, the resulting SizeChanged realigns the control against
            // its parent.
            ClientSize = new Size(width, height);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tableLayoutMain = new DoubleBufferedTableLayoutPanel(this.components);
            this.waitingCountdown = new WaitingCountdown();
            this.panelTooltip = new RoundedPanel();
            this.labelTooltip = new Label();
            this.tableLayoutMain.SuspendLayout();
            this.panelTooltip.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutMain
            // 
            this.tableLayoutMain.ColumnCount = 3;
            this.tableLayoutMain.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutMain.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 3F));
            this.tableLayoutMain.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutMain.Controls.Add(this.waitingCountdown, 0, 0);
            this.tableLayoutMain.Controls.Add(this.panelTooltip, 2, 0);
            this.tableLayoutMain.Dock = DockStyle.Fill;
            this.tableLayoutMain.Location = new Point(0, 0);
            this.tableLayoutMain.Margin = new Padding(0);
            this.tableLayoutMain.Name = "tableLayoutMain";
            this.tableLayoutMain.RowCount = 1;
            this.tableLayoutMain.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutMain.Size = new Size(172, 81);
            this.tableLayoutMain.TabIndex = 0;
            // 
            // waitingCountdown
            // 
            this.waitingCountdown.AutoSize = true;
            this.waitingCountdown.BackColor = Color.Transparent;
            this.waitingCountdown.Dock = DockStyle.Top;
            this.waitingCountdown.Font = new Font("Tahoma", 14.25F, FontStyle.Bold);
            this.waitingCountdown.Location = new Point(0, 0);
            this.waitingCountdown.Margin = new Padding(0);
            this.waitingCountdown.Name = "waitingCountdown";
            this.waitingCountdown.Size = new Size(34, 58);
            this.waitingCountdown.SpaceBetweenImageAndLabel = 3;
            this.waitingCountdown.TabIndex = 0;
            // 
            // panelTooltip
            // 
            this.panelTooltip.Controls.Add(this.labelTooltip);
            this.panelTooltip.Dock = DockStyle.Fill;
            this.panelTooltip.Location = new Point(37, 0);
            this.panelTooltip.Margin = new Padding(0);
            this.panelTooltip.Name = "panelTooltip";
            this.panelTooltip.RoundedCornerBackColor = Color.Transparent;
            this.panelTooltip.RoundedCornerRadius = 20;
            this.panelTooltip.Size = new Size(135, 81);
            this.panelTooltip.TabIndex = 1;
            // 
            // labelTooltip
            // 
            this.labelTooltip.Dock = DockStyle.Fill;
            this.labelTooltip.Location = new Point(0, 0);
            this.labelTooltip.Margin = new Padding(0);
            this.labelTooltip.Name = "labelTooltip";
            this.labelTooltip.Size = new Size(135, 81);
            this.labelTooltip.TabIndex = 0;
            this.labelTooltip.Text = "Tooltip text";
            this.labelTooltip.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // SmartTooltip
            // 
            this.AutoScaleDimensions = new SizeF(10F, 23F);
            this.AutoScaleMode = AutoScaleMode.None;
            this.AutoSize = true;
            this.BackColor = Color.Transparent;
            this.Controls.Add(this.tableLayoutMain);
            this.Font = new Font("Tahoma", 14.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(177)));
            this.Name = "SmartTooltip";
            this.Size = new Size(172, 81);
            this.tableLayoutMain.ResumeLayout(false);
            this.tableLayoutMain.PerformLayout();
            this.panelTooltip.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
