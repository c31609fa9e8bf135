/*
 * Shows a property's name and value in two labels inside a rounded panel, and passes clicks on its
 * change button on to ButtonChangeClicked subscribers, which are left to choose the new value. The
 * constructor builds the child controls, then hooks Load. On Load, with layout suspended,
 * LowResSupport adapts the children's locations and sizes and the panel's corners, and the button
 * is disabled if Disabled is true. Disabled is read only at that moment, so it must be set before
 * the control loads.
 */
using System;
using System.ComponentModel;
using Zalvetor.Exodus.Utilities;
using System.Windows;
using System.Windows.Forms;
using System.Drawing;

namespace Zalvetor.Exodus.UI.Controls
{
    public class PropertyEditor_ListPicker : UserControl
    {
        #region Event Handlers

        public delegate void ButtonChangeClickDelegate(object sender, System.EventArgs e);
        public event ButtonChangeClickDelegate ButtonChangeClicked;

        #endregion

        #region Control Events

        private void PropertyEditor_ListPicker_Load(object sender, EventArgs e)
        {
            this.SuspendLayout();
            AdaptResolutions();

            if (this.Disabled)
            {
                exodusButtonChange.Enabled = false;
            }
            this.ResumeLayout();
        }

        private void AdaptResolutions()
        {
            LowResSupport.AdaptAnchoredLocationsAndSizes(new Control[] { this.tableLayoutPanel1, this.exodusButtonChange, this.smoothLabelName, this.smoothLabelValue }, this.roundedPanel1);
            LowResSupport.AdaptRoundedCorners(new IControlWithRoundedCorners[] { this.roundedPanel1 });
        }

        #endregion

        #region Public Methods

        [Localizable(true)]
        public string PropertyName
        {
            get { return smoothLabelName.Text; }
            set { smoothLabelName.Text = value; }
        }

        [Localizable(true)]
        public string PropertyValue
        {
            get { return smoothLabelValue.Text; }
            set { smoothLabelValue.Text = value; }
        }

        [Localizable(true)]
        public string ButtonText { get; set; }

        public bool Disabled { get; set; }

        #endregion

        #region Constructor

        public PropertyEditor_ListPicker()
        {
            InitializeComponent();
            // Adaptation waits for Load so it works on the locations and sizes already set from
            // the resources in InitializeComponent.
            Load += PropertyEditor_ListPicker_Load;
        }

        #endregion

        #region Event Invokers

        private void ButtonChangeClick(object sender, EventArgs e)
        {
            // Let the parent know that we have been clicked
            if (this.ButtonChangeClicked != null)
            {
                // The sender passed on is the button, not this control, since this handler is
                // hooked to the button's Click.
                ButtonChangeClicked(sender, e);
            }
        }

        #endregion

        #region Component Designer generated code

        private IContainer components;
        private RoundedPanel roundedPanel1;
        private ExodusButton exodusButtonChange;
        private SmoothLabel smoothLabelValue;
        private SmoothLabel smoothLabelName;
        /// <summary>
        /// In this grid the name sits at column 0 spanning rows 0 and 1, the button at column 1
        /// spanning the same rows, and the value at column 0, row 2.
        /// </summary>
        private TableLayoutPanel tableLayoutPanel1;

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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(PropertyEditor_ListPicker));
            this.roundedPanel1 = new RoundedPanel();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.smoothLabelName = new SmoothLabel();
            this.exodusButtonChange = new ExodusButton();
            this.smoothLabelValue = new SmoothLabel();
            this.roundedPanel1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // roundedPanel1
            // 
            this.roundedPanel1.Controls.Add(this.tableLayoutPanel1);
            resources.ApplyResources(this.roundedPanel1, "roundedPanel1");
            this.roundedPanel1.Name = "roundedPanel1";
            this.roundedPanel1.RoundedCornerBackColor = Color.Gainsboro;
            this.roundedPanel1.RoundedCornerRadius = 15;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.smoothLabelName, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.exodusButtonChange, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.smoothLabelValue, 0, 2);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // smoothLabelName
            // 
            resources.ApplyResources(this.smoothLabelName, "smoothLabelName");
            this.smoothLabelName.Font = GlobalUI.Default.MessageText;
            this.smoothLabelName.Name = "smoothLabelName";
            this.tableLayoutPanel1.SetRowSpan(this.smoothLabelName, 2);
            // 
            // exodusButtonChange
            // 
            resources.ApplyResources(this.exodusButtonChange, "exodusButtonChange");
            this.exodusButtonChange.Name = "exodusButtonChange";
            this.tableLayoutPanel1.SetRowSpan(this.exodusButtonChange, 2);
            this.exodusButtonChange.UseCompatibleTextRendering = true;
            this.exodusButtonChange.Click += new EventHandler(this.ButtonChangeClick);
            // 
            // smoothLabelValue
            // 
            resources.ApplyResources(this.smoothLabelValue, "smoothLabelValue");
            this.smoothLabelValue.Font = GlobalUI.Default.MessageText;
            this.smoothLabelValue.Name = "smoothLabelValue";
            // 
            // PropertyEditor_ListPicker
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.roundedPanel1);
            this.Name = "PropertyEditor_ListPicker";
            resources.ApplyResources(this, "$this");
            this.roundedPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
