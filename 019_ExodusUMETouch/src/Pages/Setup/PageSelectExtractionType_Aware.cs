/*
 * Shows a touch page with four buttons in a two-by-two grid: phone extraction, SIM collection,
 * exit and settings. The two extraction buttons pass a trigger and a transfer type to the base
 * page's selection logic, while exit closes the owner window and settings opens the main window's
 * settings dialog. ConnectToState saves the phone button's plain caption, then subscribes to the
 * aware state's detection and disconnect events. Each detection rebuilds that caption from the
 * saved text, and a disconnect restores it. On low resolutions, AdaptResolutions rescales the grid
 * and buttons and then centres them vertically.
 */
using Exodus.Types;
using System;
using Zalvetor.Exodus.UI.Controls;
using System.ComponentModel;
using System.Windows.Forms;

namespace Exodus.UMETouch.Pages.Setup
{
    public class PageSelectExtractionType_Aware : PageSelectTransferTypeBase
    {
        /// <summary>
        /// Builds the controls without an owner or state, so it wires up no state events.
        /// </summary>
        protected PageSelectExtractionType_Aware()
        {
            InitializeComponent();
        }

        public PageSelectExtractionType_Aware(MainWindow owner, Core.States.Ufed.StateSelectExtractTypeAware state)
            : base(owner, state)
        {
            InitializeComponent();
        }

        /// <summary>
        /// Order matters: the panel is scaled against the page, the buttons against the already
        /// scaled panel, and centring runs last so it reads the adapted panel height.
        /// </summary>
        protected override void AdaptResolutions()
        {
            base.AdaptResolutions();

            Zalvetor.Exodus.UI.Controls.LowResSupport.AdaptAnchoredLocationsAndSizes(new Control[] { this.tableLayoutPanel }, this);
            Zalvetor.Exodus.UI.Controls.LowResSupport.AdaptAnchoredLocationsAndSizes(new Control[] { this.buttonExtractPhone, this.buttonExtractSim, this.buttonExit, this.buttonSettings }, this.tableLayoutPanel);
            Zalvetor.Exodus.UI.Controls.LowResSupport.AdaptPictureButtonEx(new PictureButtonEx[] { this.buttonExtractPhone, this.buttonExtractSim, this.buttonExit, this.buttonSettings });

            CenterTableLayoutPanel();
        }

        /// <summary>
        /// Example: page height 600 with PanelUrs hidden gives margin 600 - 269 = 331 and panel top
        /// 165. With PanelUrs visible and 60 high, the total is 329 and the margin 271, so the
        /// panel top is 135 and PanelUrs starts right below it at 404.
        /// </summary>
        private void CenterTableLayoutPanel()
        {
            int all = tableLayoutPanel.Height;
            if (this.PanelUrs.Visible)
            {
                all += this.PanelUrs.Height;
            }

            int margin = this.Height - all;
            int half_margin = margin / 2;
            this.tableLayoutPanel.Top = half_margin;
            if (this.PanelUrs.Visible)
            {
                this.PanelUrs.Top = this.tableLayoutPanel.Top + this.tableLayoutPanel.Height;
            }
        }

        //override original virtual SetCaption
        protected override void SetCaption()
        {
            _owner.Caption = FormatStandardCaption("Select Extraction Type", Side.Source, false, false);
        }

        #region button event handlers

        private void buttonExit_Click(object sender, EventArgs e)
        {
            _owner.Close();
        }

        private void buttonSettings_Click(object sender, EventArgs e)
        {
            App.MainWindow.ShowSettingsDialog();
        }

        private void buttonExtractPhone_Click(object sender, EventArgs e)
        {
            SetSelectedTransferType(Core.States.StateSelectTransferTypeTriggers.Backup, TransferType.Backup);
        }

        private void buttonExtractSim_Click(object sender, EventArgs e)
        {
            SetSelectedTransferType(Core.States.StateSelectTransferTypeTriggersUfed.ExtractSim , TransferType.ExtractSim);
        }
        #endregion

        /// <summary>
        /// Plain phone caption, taken before any detection text is appended; both handlers build
        /// from it so texts never pile up.
        /// </summary>
        private string mOldbuttonExtractPhoneText;

        public override void ConnectToState()
        {
            // Read before base.ConnectToState and the event subscriptions, so no detection suffix
            // can be captured.
            mOldbuttonExtractPhoneText = buttonExtractPhone.Caption;

            base.ConnectToState();

            // This cast throws InvalidCastException unless the value is a
            // StateSelectExtractTypeAware.
            Core.States.Ufed.StateSelectExtractTypeAware aware = (Core.States.Ufed.StateSelectExtractTypeAware)_state;
            aware.DeviceAutoDetected += new EventHandler<Core.States.Ufed.AutoDetectionEventArgs>(DeviceAutoDetectedHandler);
            aware.DeviceDisconnected += new EventHandler(DeviceDisconnectedHandler);
        }

        void DeviceDisconnectedHandler(object sender, EventArgs e)
        {
            buttonExtractPhone.CenterVerticalText = false;
            buttonExtractPhone.Caption = mOldbuttonExtractPhoneText;
        }

        /// <summary>
        /// Zero models appends "(not detectable)". One model gives e.g. "Extract phone data from"
        /// plus a line " (Family Model)". Several models show "(...)". Every case switches to two
        /// lines, so the text is centred vertically.
        /// </summary>
        void DeviceAutoDetectedHandler(object sender, Core.States.Ufed.AutoDetectionEventArgs e)
        {
            if (e.ModelsContainers.Count == 0)
            {
                buttonExtractPhone.CenterVerticalText = true;
                buttonExtractPhone.Caption = mOldbuttonExtractPhoneText + Environment.NewLine + "(not detectable)";
                return;
            }
            if (e.ModelsContainers.Count == 1)
            {
                buttonExtractPhone.CenterVerticalText = true;
                buttonExtractPhone.Caption = mOldbuttonExtractPhoneText + " from" + Environment.NewLine + " (" + e.ModelsContainers[0].FamilyDisplayName + " " + e.ModelsContainers[0].Name + ")";
                return;

            }
            buttonExtractPhone.CenterVerticalText = true;
            buttonExtractPhone.Caption = mOldbuttonExtractPhoneText + " from" + Environment.NewLine + "(...)";
        }
        #region refactored code

        private IContainer components = null;

        private TableLayoutPanel tableLayoutPanel;
        private PictureButtonEx buttonExtractPhone;
        private PictureButtonEx buttonSettings;
        private PictureButtonEx buttonExit;
        private PictureButtonEx buttonExtractSim;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components holds only designer-created disposables; the controls themselves are
            // disposed by the base class.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The grid is filled by column and row: phone (0,0), SIM (1,0), exit (0,1) and settings
        /// (1,1).
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.buttonSettings = new Zalvetor.Exodus.UI.Controls.PictureButtonEx();
            this.buttonExit = new Zalvetor.Exodus.UI.Controls.PictureButtonEx();
            this.buttonExtractPhone = new Zalvetor.Exodus.UI.Controls.PictureButtonEx();
            this.buttonExtractSim = new Zalvetor.Exodus.UI.Controls.PictureButtonEx();
            this.tableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel
            // 
            this.tableLayoutPanel.ColumnCount = 2;
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel.Controls.Add(this.buttonSettings, 1, 1);
            this.tableLayoutPanel.Controls.Add(this.buttonExit, 0, 1);
            this.tableLayoutPanel.Controls.Add(this.buttonExtractPhone, 0, 0);
            this.tableLayoutPanel.Controls.Add(this.buttonExtractSim, 1, 0);
            this.tableLayoutPanel.Location = new System.Drawing.Point(0, 13);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            this.tableLayoutPanel.RowCount = 3;
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50.59524F));
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 49.40476F));
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 82F));
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel.Size = new System.Drawing.Size(950, 269);
            this.tableLayoutPanel.TabIndex = 8;
            // 
            // buttonSettings
            // 
            this.buttonSettings.BottomOverlayImage = null;
            this.buttonSettings.BottomTextFont = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonSettings.BottomTextPressedOffset = new System.Drawing.Point(2, 2);
            this.buttonSettings.BottomTextRectangle = new System.Drawing.Rectangle(19, 174, 131, 17);
            this.buttonSettings.Caption = "Settings";
            this.buttonSettings.Font = new System.Drawing.Font("Arial", 21F, System.Drawing.FontStyle.Bold);
            this.buttonSettings.ForeColor = System.Drawing.Color.Gray;
            this.buttonSettings.InnerText = "";
            this.buttonSettings.InnerTextFont = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonSettings.InnerTextHorizontalShift = 0;
            this.buttonSettings.InnerTextSpacingFromCaption = 2;
            this.buttonSettings.Location = new System.Drawing.Point(478, 97);
            this.buttonSettings.Name = "buttonSettings";
            this.buttonSettings.Padding = new System.Windows.Forms.Padding(0, 20, 0, 0);
            this.buttonSettings.PressedImage = global::Exodus.UMETouch.Properties.Resources.btn_without_image_pressed;
            this.buttonSettings.ReleasedImage = global::Exodus.UMETouch.Properties.Resources.btn_without_image;
            this.buttonSettings.Size = new System.Drawing.Size(470, 90);
            this.buttonSettings.TabIndex = 16;
            this.buttonSettings.Click += new System.EventHandler(this.buttonSettings_Click);
            // 
            // buttonExit
            // 
            this.buttonExit.BottomOverlayImage = null;
            this.buttonExit.BottomTextFont = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonExit.BottomTextPressedOffset = new System.Drawing.Point(2, 2);
            this.buttonExit.BottomTextRectangle = new System.Drawing.Rectangle(19, 174, 131, 17);
            this.buttonExit.Caption = "Exit";
            this.buttonExit.Font = new System.Drawing.Font("Arial", 21F, System.Drawing.FontStyle.Bold);
            this.buttonExit.ForeColor = System.Drawing.Color.Gray;
            this.buttonExit.InnerText = "";
            this.buttonExit.InnerTextFont = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonExit.InnerTextHorizontalShift = 0;
            this.buttonExit.InnerTextSpacingFromCaption = 2;
            this.buttonExit.Location = new System.Drawing.Point(3, 97);
            this.buttonExit.Name = "buttonExit";
            this.buttonExit.Padding = new System.Windows.Forms.Padding(0, 20, 0, 0);
            this.buttonExit.PressedImage = global::Exodus.UMETouch.Properties.Resources.btn_without_image_pressed;
            this.buttonExit.ReleasedImage = global::Exodus.UMETouch.Properties.Resources.btn_without_image;
            this.buttonExit.Size = new System.Drawing.Size(470, 90);
            this.buttonExit.TabIndex = 13;
            this.buttonExit.Click += new System.EventHandler(this.buttonExit_Click);
            // 
            // buttonExtractPhone
            // 
            this.buttonExtractPhone.BottomOverlayImage = null;
            this.buttonExtractPhone.BottomTextFont = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonExtractPhone.BottomTextPressedOffset = new System.Drawing.Point(2, 2);
            this.buttonExtractPhone.BottomTextRectangle = new System.Drawing.Rectangle(19, 174, 131, 17);
            this.buttonExtractPhone.Caption = "Extract phone data";
            this.buttonExtractPhone.Font = new System.Drawing.Font("Arial", 21F, System.Drawing.FontStyle.Bold);
            this.buttonExtractPhone.ForeColor = System.Drawing.Color.Gray;
            this.buttonExtractPhone.InnerText = "";
            this.buttonExtractPhone.InnerTextFont = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonExtractPhone.InnerTextHorizontalShift = 0;
            this.buttonExtractPhone.InnerTextSpacingFromCaption = 2;
            this.buttonExtractPhone.Location = new System.Drawing.Point(3, 3);
            this.buttonExtractPhone.Name = "buttonExtractPhone";
            this.buttonExtractPhone.Padding = new System.Windows.Forms.Padding(0, 20, 0, 0);
            this.buttonExtractPhone.PressedImage = global::Exodus.UMETouch.Properties.Resources.btn_without_image_pressed;
            this.buttonExtractPhone.ReleasedImage = global::Exodus.UMETouch.Properties.Resources.btn_without_image;
            this.buttonExtractPhone.Size = new System.Drawing.Size(470, 90);
            this.buttonExtractPhone.TabIndex = 12;
            this.buttonExtractPhone.Click += new System.EventHandler(this.buttonExtractPhone_Click);
            // 
            // buttonExtractSim
            // 
            this.buttonExtractSim.BottomOverlayImage = null;
            this.buttonExtractSim.BottomTextFont = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonExtractSim.BottomTextPressedOffset = new System.Drawing.Point(2, 2);
            this.buttonExtractSim.BottomTextRectangle = new System.Drawing.Rectangle(19, 174, 131, 17);
            this.buttonExtractSim.Caption = "SIM collection";
            this.buttonExtractSim.Font = new System.Drawing.Font("Arial", 21F, System.Drawing.FontStyle.Bold);
            this.buttonExtractSim.ForeColor = System.Drawing.Color.Gray;
            this.buttonExtractSim.InnerText = "";
            this.buttonExtractSim.InnerTextFont = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonExtractSim.InnerTextHorizontalShift = 0;
            this.buttonExtractSim.InnerTextSpacingFromCaption = 2;
            this.buttonExtractSim.Location = new System.Drawing.Point(478, 3);
            this.buttonExtractSim.Name = "buttonExtractSim";
            this.buttonExtractSim.Padding = new System.Windows.Forms.Padding(0, 20, 0, 0);
            this.buttonExtractSim.PressedImage = global::Exodus.UMETouch.Properties.Resources.btn_without_image_pressed;
            this.buttonExtractSim.ReleasedImage = global::Exodus.UMETouch.Properties.Resources.btn_without_image;
            this.buttonExtractSim.Size = new System.Drawing.Size(470, 90);
            this.buttonExtractSim.TabIndex = 13;
            this.buttonExtractSim.Click += new System.EventHandler(this.buttonExtractSim_Click);
            // 
            // PageSelectExtractionType_Aware
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.tableLayoutPanel);
            this.Name = "PageSelectExtractionType_Aware";
            this.Controls.SetChildIndex(this.tableLayoutPanel, 0);
            this.tableLayoutPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

    }
}
