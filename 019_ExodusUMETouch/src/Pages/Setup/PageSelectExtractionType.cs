/*
 * The UFED start page: four buttons in a two-by-two grid, phone extraction, SIM collection, exit
 * and settings. The two extraction buttons pass a trigger and a transfer type to the base page's
 * selection logic, exit closes the owner window and settings opens the main window's settings
 * dialog. PageSelectExtractionType_Aware is the same page for units that detect the phone first.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Zalvetor.Exodus.UI.Controls;
using Exodus.Core.States;
using Exodus.Types;

namespace Exodus.UMETouch.Pages.Setup
{
    public class PageSelectExtractionType : PageSelectTransferTypeBase
    {
        private readonly TableLayoutPanel tableLayoutPanel;
        private readonly PictureButtonEx buttonExtractPhone;
        private readonly PictureButtonEx buttonExtractSim;
        private readonly PictureButtonEx buttonExit;
        private readonly PictureButtonEx buttonSettings;

        public PageSelectExtractionType(MainWindow owner, StateSelectTransferType state)
            : base(owner, state)
        {
            SuspendLayout();
            tableLayoutPanel = new TableLayoutPanel
            {
                Name = "tableLayoutPanel",
                ColumnCount = 2,
                RowCount = 2,
                Location = new Point(0, 13),
                Size = new Size(950, 190)
            };
            tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));

            buttonExtractPhone = CreateButton("buttonExtractPhone", "Extract phone data",
                (s, e) => SetSelectedTransferType(StateSelectTransferTypeTriggers.Backup, TransferType.Backup));
            buttonExtractSim = CreateButton("buttonExtractSim", "SIM collection",
                (s, e) => SetSelectedTransferType(StateSelectTransferTypeTriggersUfed.ExtractSim, TransferType.ExtractSim));
            buttonExit = CreateButton("buttonExit", "Exit", (s, e) => _owner.Close());
            buttonSettings = CreateButton("buttonSettings", "Settings", (s, e) => App.MainWindow.ShowSettingsDialog());

            tableLayoutPanel.Controls.Add(buttonExtractPhone, 0, 0);
            tableLayoutPanel.Controls.Add(buttonExtractSim, 1, 0);
            tableLayoutPanel.Controls.Add(buttonExit, 0, 1);
            tableLayoutPanel.Controls.Add(buttonSettings, 1, 1);

            Controls.Add(tableLayoutPanel);
            Controls.SetChildIndex(tableLayoutPanel, 0);
            Name = "PageSelectExtractionType";
            ResumeLayout(false);
        }

        protected override void SetCaption()
        {
            _owner.Caption = FormatStandardCaption("Select Extraction Type", Side.Source, false, false);
        }

        protected override void AdaptResolutions()
        {
            base.AdaptResolutions();

            LowResSupport.AdaptAnchoredLocationsAndSizes(new Control[] { tableLayoutPanel }, this);
            LowResSupport.AdaptAnchoredLocationsAndSizes(new Control[] { buttonExtractPhone, buttonExtractSim, buttonExit, buttonSettings }, tableLayoutPanel);
            LowResSupport.AdaptPictureButtonEx(new[] { buttonExtractPhone, buttonExtractSim, buttonExit, buttonSettings });
        }

        private static PictureButtonEx CreateButton(string name, string caption, EventHandler onClick)
        {
            var button = new PictureButtonEx
            {
                Name = name,
                Caption = caption,
                Font = new Font("Arial", 21F, FontStyle.Bold),
                ForeColor = Color.Gray,
                Padding = new Padding(0, 20, 0, 0),
                PressedImage = Properties.Resources.btn_without_image_pressed,
                ReleasedImage = Properties.Resources.btn_without_image,
                Size = new Size(470, 90)
            };
            button.Click += onClick;
            return button;
        }
    }
}
