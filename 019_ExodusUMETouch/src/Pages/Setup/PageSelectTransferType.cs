/*
 * Shows one button per handset job enabled in settings and sends the staff member's choice on to
 * the selection state. Construction builds the designer controls first. It then swaps in PC
 * images, keeps the Urs panel and updater permanently hidden, and enlarges fonts for Russian on UM
 * hardware. Each click handler passes a trigger and its TransferType to SetSelectedTransferType.
 * Content installation runs a sync dialog first and only continues from that dialog's close
 * callback.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Threading;
using System.Windows.Forms;
using System.ServiceModel;

using log4net;
using Exodus.Core;
using Exodus.Core.States;
using Exodus.Types;
using Exodus.UMETouch.Controls;
using Exodus.UMETouch.Properties;
using Exodus.Controls.Dialogs;
using Exodus.Connector;
using Exodus.Core.Helpers;  
using Exodus.MCDClient;

namespace Exodus.UMETouch.Pages.Setup
{
    public class PageSelectTransferType : PageSelectTransferTypeBase
    {
        #region Constructors
        private System.ComponentModel.IContainer components;
        private Zalvetor.Exodus.UI.Controls.CenterLayoutPanel centerLayoutPanel;
        private Zalvetor.Exodus.UI.Controls.PictureButtonEx buttonBackupFlashRestore;
        private Zalvetor.Exodus.UI.Controls.PictureButtonEx buttonBackup;
        private Zalvetor.Exodus.UI.Controls.PictureButtonEx buttonRestore;
        private Zalvetor.Exodus.UI.Controls.PictureButtonEx buttonInstallContent;
        private Zalvetor.Exodus.UI.Controls.PictureButtonEx buttonTransfer;
        private Zalvetor.Exodus.UI.Controls.PictureButtonEx buttonMaintenance;
        private Zalvetor.Exodus.UI.Controls.PictureButtonEx buttonDiagnostics;
        private Zalvetor.Exodus.UI.Controls.PictureButtonEx buttonBuyback;
        private Zalvetor.Exodus.UI.Controls.PictureButtonEx buttonWipe;
        private ZalvetorBanner zalvetorBanner1;
        private TableLayoutPanel mainLayoutPanel;

        /// <summary>
        /// Runs the same control setup as the public constructor but gives the base class no owner
        /// or state.
        /// </summary>
        protected PageSelectTransferType()
        {
            CommonConstructor();
        }

        /// <summary>
        /// The owner and state go to the base class; the State property later casts that stored
        /// state back to StateSelectTransferType.
        /// </summary>
        public PageSelectTransferType(MainWindow owner, StateSelectTransferType state)
            : base(owner, state)
        {
            CommonConstructor();
        }

        /// <summary>
        /// InitializeComponent must run first because every later step reads or changes the buttons
        /// it creates; reordering would hit null fields.
        /// </summary>
        private void CommonConstructor()
        {
            this.InitializeComponent();

            this.InitializeButtonImages();

            this.PreReleasePatch_HideUrs();

            ChangeFontSizeTo12PtsWhenRussian();
        }

        /// <summary>
        /// Both conditions must hold: the UI culture's English name must equal "Russian" exactly,
        /// and the hardware type must be UM. The new font takes the family and style of the
        /// flash-restore button's font at 12 points, and all nine buttons share that one instance.
        /// </summary>
        private void ChangeFontSizeTo12PtsWhenRussian()
        {
            if (Thread.CurrentThread.CurrentUICulture.EnglishName == "Russian")
                if (HardwareDescriptor.HardwareType == HardwareType.UM)
                {
                    var russianFont = new Font(buttonBackupFlashRestore.Font.FontFamily, 12, this.buttonBackupFlashRestore.Font.Style);

                    this.buttonBackupFlashRestore.Font = russianFont;
                    this.buttonTransfer.Font = russianFont;
                    this.buttonBackup.Font = russianFont;
                    this.buttonRestore.Font = russianFont;
                    this.buttonInstallContent.Font = russianFont;
                    this.buttonMaintenance.Font = russianFont;
                    this.buttonDiagnostics.Font = russianFont;
                    this.buttonBuyback.Font = russianFont;
                    this.buttonWipe.Font = russianFont;
                }
        }

        /// <summary>
        /// The handlers hide each control again whenever its visibility changes, so any later Show
        /// is undone at once. Hide inside the handler raises VisibleChanged once more with the
        /// control already hidden, and that second Hide changes nothing, so there is no loop.
        /// Errors are logged, not rethrown, so the caller that changed visibility never sees them.
        /// </summary>
        private void PreReleasePatch_HideUrs()
        {
            this.PanelUrs.VisibleChanged += (sender, e) => 
            {
                try
                {
                    this.PanelUrs.Hide();
                }
                catch (Exception ex)
                {
                    _log.Error("PreReleasePatch_HideUrs - error hiding PanelUrs", ex);
                }
            };

            this.UrsUpdaterControl.VisibleChanged += (sender, e) =>
            {
                try
                {
                    this.UrsUpdaterControl.Hide();
                }
                catch (Exception ex)
                {
                    _log.Error("PreReleasePatch_HideUrs - error hiding UrsUpdaterControl", ex);
                }
            };

            this.PanelUrs.Hide();
            this.UrsUpdaterControl.Hide();
        }

        /// <summary>
        /// Only on PC hardware, seven buttons take their pressed and released images from
        /// PcResources. The firmware and maintenance buttons always keep the images set in
        /// InitializeComponent.
        /// </summary>
        private void InitializeButtonImages()
        {
            if (HardwareDescriptor.IsPc)
            {
                buttonBackup.PressedImage = PcResources.backup_on;
                buttonRestore.PressedImage = PcResources.restore_on;
                buttonInstallContent.PressedImage = PcResources.install_on;
                buttonTransfer.PressedImage = PcResources.transfer_on;

                buttonBackup.ReleasedImage = PcResources.backup_off;
                buttonRestore.ReleasedImage = PcResources.restore_off;
                buttonInstallContent.ReleasedImage = PcResources.install_off;
                buttonTransfer.ReleasedImage = PcResources.transfer_off;


                buttonDiagnostics.PressedImage = PcResources.diagnostics_on;
                buttonDiagnostics.ReleasedImage = PcResources.diagnostics_off;

                buttonBuyback.PressedImage = PcResources.PayBack_150_Hover_Clean;
                buttonBuyback.ReleasedImage = PcResources.PayBack_150_Clean;

                buttonWipe.PressedImage = PcResources.Wipet_Icon_in;
                buttonWipe.ReleasedImage = PcResources.Wipet_Icon;


            }


        }

        #endregion

        #region Private Properties

        /// <summary>
        /// The cast throws if the base class holds a state of any other type.
        /// </summary>
        private StateSelectTransferType State
        {
            get { return (StateSelectTransferType)_state; }
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Left empty, so this page makes no resolution-specific changes.
        /// </summary>
        protected override void AdaptResolutions()
        {
        }

        /// <summary>
        /// Each button is visible exactly when its TransferType is in the settings list; the
        /// flash-restore button maps to PhoneToPhoneRestore. For example, a list of {Backup,
        /// Restore} shows two buttons and hides seven, and an empty list hides all nine.
        /// </summary>
        protected override void SetControlsVisibility()
        {
            var supportedTransferTypes = State.Context.Settings.SupportedTransferTypes;

            this.buttonTransfer.Visible = supportedTransferTypes.Contains(TransferType.PhoneToPhoneTransfer);

            this.buttonBackup.Visible = supportedTransferTypes.Contains(TransferType.Backup);

            this.buttonRestore.Visible = supportedTransferTypes.Contains(TransferType.Restore);

            this.buttonBackupFlashRestore.Visible = supportedTransferTypes.Contains(TransferType.PhoneToPhoneRestore);     

            this.buttonMaintenance.Visible = supportedTransferTypes.Contains(TransferType.Maintenance);
            this.buttonWipe.Visible = supportedTransferTypes.Contains(TransferType.Wipe);

            this.buttonInstallContent.Visible = supportedTransferTypes.Contains(TransferType.InstallContent);

            this.buttonBuyback.Visible = supportedTransferTypes.Contains(TransferType.Buyback);

            this.buttonDiagnostics.Visible = supportedTransferTypes.Contains(TransferType.Diagnostics);
        }

        /// <summary>
        /// In the Kiosk application type the caption is cleared to null; every other type gets the
        /// standard formatted caption.
        /// </summary>
        protected override void SetCaption()
        {
            if (Exodus.UMETouch.Properties.Settings.Default.ApplicationType == ApplicationType.Kiosk)
            {
                _owner.Caption = null;
            }
            else
            {
                _owner.Caption = FormatStandardCaption(Strings.PageSelectTransferType_Caption, Side.UM, false, false);
            }
        }

        /// <summary>
        /// A missing SD card shows a message dialog. Any other exception is logged and swallowed,
        /// so the page stays where it was.
        /// </summary>
        private void buttonTransfer_Click(object sender, EventArgs e)
        {
            try 
            {
                SetSelectedTransferType(StateSelectTransferTypeTriggersKiosk.PhoneToPhone, TransferType.PhoneToPhoneTransfer);
            }
            catch (SDCardNotFoundException)
            {
                var dialog = new MessageBoxDialog() { Caption = Strings.FailedToFindSDCard_Caption, Message = Strings.FailedToFindSDCard_Message, Dock = DockStyle.Fill };
                dialog.ShowDialog(_owner.DialogContainer);
            }
            catch (Exception ex)
            {
                _log.Error("Error on buttonTransfer_Click", ex);
            }
        }

        /// <summary>
        /// The handlers pair a trigger from one of three trigger classes (plain, Kiosk or Ume) with
        /// a TransferType; each pair must match what the selection state expects.
        /// </summary>
        private void buttonBackup_Click(object sender, EventArgs e)
        {
            SetSelectedTransferType(StateSelectTransferTypeTriggers.Backup, TransferType.Backup);
        }

        private void buttonMaintenance_Click(object sender, EventArgs e)
        {
            SetSelectedTransferType(StateSelectTransferTypeTriggersUme.Maintenance, TransferType.Maintenance);
        }

        private void buttonDiagnostics_Click(object sender, EventArgs e)
        {
            SetSelectedTransferType(StateSelectTransferTypeTriggersUme.Diagnostics, TransferType.Diagnostics);
        }

        private void buttonBuyBack_Click(object sender, EventArgs e)
        {
            SetSelectedTransferType(StateSelectTransferTypeTriggersUme.Buyback, TransferType.Buyback);
        }

        private void buttonRestore_Click(object sender, EventArgs e)
        {
            SetSelectedTransferType(StateSelectTransferTypeTriggersKiosk.Restore, TransferType.Restore);
        }

        /// <summary>
        /// Returns silently when content distribution is disabled. The dialog's constructor flag is
        /// true only when no content exists yet.
        /// </summary>
        private void buttonInstallContent_Click(object sender, EventArgs e)
        {
            if (!ContentPackHelper.MediaContentDistributionEnabled)
                return;

            var dialog = new MCDSyncProgressDialog(!ContentPackHelper.AnyMCDContentExists());

            // The variable is declared as null first so that the lambda can refer to itself and
            // unsubscribe.
            Action<MCDSyncProgressDialog.CloseReason> dialogClosedActionHandler = null;

            dialogClosedActionHandler = closeReason =>
            {
                //Unregister the event once the dialog has closed.
                dialog.ClosedEvent -= dialogClosedActionHandler;

                // The handler continues if the sync completed, if the content was already synced,
                // or if some content exists anyway, for example after a sync that ended early. Any
                // other close reason leaves the page unchanged.
                if (closeReason == MCDSyncProgressDialog.CloseReason.ProgressComplete ||
                    closeReason == MCDSyncProgressDialog.CloseReason.AlreadySynced||
                    ContentPackHelper.AnyMCDContentExists())
                {
                    // Both content and apps must exist on the state; if either is missing, a
                    // warning box appears and no job is selected.
                    if(!State.ContentExists || !State.AppsExist)
                    {
                        MessageBox.Show(this, Strings.PageSelectTransferType_NoContent, DataSource.GetString(StringId.WarningCaption), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        return;
                    }

                    SetSelectedTransferType(StateSelectTransferTypeTriggersUme.InstallContent, TransferType.InstallContent);
                }
            };

            // The handler is subscribed before the dialog is shown so that its close is always
            // observed.
            dialog.ClosedEvent += dialogClosedActionHandler;

            dialog.ShowDialog(App.MainWindow.DialogContainer, ContentCategoryType.All);
        }

        /// <summary>
        /// Only SDCardNotFoundException is caught here. Unlike the transfer handler, any other
        /// exception leaves this click handler unhandled.
        /// </summary>
        private void buttonBackupFlashRestore_Click(object sender, EventArgs e)
        {

            try
            {
                SetSelectedTransferType(StateSelectTransferTypeTriggersUme.BackupFlashRestore, TransferType.PhoneToPhoneRestore);
            }
            catch (SDCardNotFoundException)
            {
                var dialog = new MessageBoxDialog() { Caption = Strings.FailedToFindSDCard_Caption, Message = Strings.FailedToFindSDCard_Message, Dock = DockStyle.Fill };
                dialog.ShowDialog(_owner.DialogContainer);
            }

        }

        private void buttonWipe_Click(object sender, EventArgs e)
        {
            SetSelectedTransferType(StateSelectTransferTypeTriggersUme.Wipe, TransferType.Wipe);
        }
		
		/// <summary>
		/// Designer components are disposed only on explicit disposal and only when the container
		/// was created; base disposal always runs.
		/// </summary>
		protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The nine buttons are added to the centered panel in this order. The main table puts the
        /// banner in row 0 and the button panel in row 1. Maintenance, diagnostics, buyback and
        /// wipe use 9.75-point bottom text, while the others use 11.25. Layout is suspended during
        /// setup and resumed without forcing an immediate layout pass.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(
                    typeof (global::Exodus.UMETouch.Pages.Setup.PageSelectTransferType));
            this.centerLayoutPanel = new Zalvetor.Exodus.UI.Controls.CenterLayoutPanel();
            this.buttonBackupFlashRestore = new Zalvetor.Exodus.UI.Controls.PictureButtonEx();
            this.buttonTransfer = new Zalvetor.Exodus.UI.Controls.PictureButtonEx();
            this.buttonBackup = new Zalvetor.Exodus.UI.Controls.PictureButtonEx();
            this.buttonRestore = new Zalvetor.Exodus.UI.Controls.PictureButtonEx();
            this.buttonInstallContent = new Zalvetor.Exodus.UI.Controls.PictureButtonEx();
            this.buttonMaintenance = new Zalvetor.Exodus.UI.Controls.PictureButtonEx();
            this.buttonDiagnostics = new Zalvetor.Exodus.UI.Controls.PictureButtonEx();
            this.buttonBuyback = new Zalvetor.Exodus.UI.Controls.PictureButtonEx();
            this.buttonWipe = new Zalvetor.Exodus.UI.Controls.PictureButtonEx();
            this.zalvetorBanner1 = new Exodus.UMETouch.Controls.ZalvetorBanner();
            this.mainLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.centerLayoutPanel.SuspendLayout();
            this.mainLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // centerLayoutPanel
            // 
            this.centerLayoutPanel.BackColor = System.Drawing.Color.Transparent;
            this.centerLayoutPanel.Controls.Add(this.buttonBackupFlashRestore);
            this.centerLayoutPanel.Controls.Add(this.buttonTransfer);
            this.centerLayoutPanel.Controls.Add(this.buttonBackup);
            this.centerLayoutPanel.Controls.Add(this.buttonRestore);
            this.centerLayoutPanel.Controls.Add(this.buttonInstallContent);
            this.centerLayoutPanel.Controls.Add(this.buttonMaintenance);
            this.centerLayoutPanel.Controls.Add(this.buttonDiagnostics);
            this.centerLayoutPanel.Controls.Add(this.buttonBuyback);
            this.centerLayoutPanel.Controls.Add(this.buttonWipe);
            resources.ApplyResources(this.centerLayoutPanel, "centerLayoutPanel");
            this.centerLayoutPanel.Name = "centerLayoutPanel";
            // 
            // buttonBackupFlashRestore
            // 
            this.buttonBackupFlashRestore.BottomOverlayImage = null;
            this.buttonBackupFlashRestore.BottomTextFont = new System.Drawing.Font("Arial", 11.25F,
                                                                                   System.Drawing.FontStyle.Bold);
            this.buttonBackupFlashRestore.BottomTextPressedOffset = new System.Drawing.Point(2, 2);
            this.buttonBackupFlashRestore.BottomTextRectangle = new System.Drawing.Rectangle(19, 174, 131, 17);
            resources.ApplyResources(this.buttonBackupFlashRestore, "buttonBackupFlashRestore");
            this.buttonBackupFlashRestore.CenterHorizontalText = true;
            this.buttonBackupFlashRestore.CenterVerticalText = false;
            this.buttonBackupFlashRestore.Font = TouchUI.Default.TransfetTypeFont;
            this.buttonBackupFlashRestore.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.buttonBackupFlashRestore.InnerTextFont = new System.Drawing.Font("Arial", 11.25F,
                                                                                  System.Drawing.FontStyle.Bold,
                                                                                  System.Drawing.GraphicsUnit.Point,
                                                                                  ((byte) (0)));
            this.buttonBackupFlashRestore.InnerTextHorizontalShift = 0;
            this.buttonBackupFlashRestore.InnerTextSpacingFromCaption = 2;
            this.buttonBackupFlashRestore.Name = "buttonBackupFlashRestore";
            this.buttonBackupFlashRestore.PressedImage = global::Exodus.UMETouch.Properties.Resources.firmware_on;
            this.buttonBackupFlashRestore.ReleasedImage = global::Exodus.UMETouch.Properties.Resources.firmware_off;
            this.buttonBackupFlashRestore.SupportsDoubleClick = true;
            this.buttonBackupFlashRestore.Click += new System.EventHandler(this.buttonBackupFlashRestore_Click);
            // 
            // buttonTransfer
            // 
            this.buttonTransfer.BottomOverlayImage = null;
            this.buttonTransfer.BottomTextFont = new System.Drawing.Font("Arial", 11.25F,
                                                                         System.Drawing.FontStyle.Bold,
                                                                         System.Drawing.GraphicsUnit.Point, ((byte) (0)));
            this.buttonTransfer.BottomTextPressedOffset = new System.Drawing.Point(2, 2);
            this.buttonTransfer.BottomTextRectangle = new System.Drawing.Rectangle(19, 174, 131, 17);
            resources.ApplyResources(this.buttonTransfer, "buttonTransfer");
            this.buttonTransfer.CenterHorizontalText = true;
            this.buttonTransfer.CenterVerticalText = false;
            this.buttonTransfer.Font = TouchUI.Default.TransfetTypeFont;
            this.buttonTransfer.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.buttonTransfer.InnerTextFont = new System.Drawing.Font("Arial", 11.25F,
                                                                        System.Drawing.FontStyle.Bold,
                                                                        System.Drawing.GraphicsUnit.Point, ((byte) (0)));
            this.buttonTransfer.InnerTextHorizontalShift = 0;
            this.buttonTransfer.InnerTextSpacingFromCaption = 2;
            this.buttonTransfer.Name = "buttonTransfer";
            this.buttonTransfer.PressedImage = global::Exodus.UMETouch.Properties.Resources.transfer_on;
            this.buttonTransfer.ReleasedImage = global::Exodus.UMETouch.Properties.Resources.transfer_off;
            this.buttonTransfer.SupportsDoubleClick = true;
            this.buttonTransfer.Click += new System.EventHandler(this.buttonTransfer_Click);
            // 
            // buttonBackup
            // 
            this.buttonBackup.BottomOverlayImage = null;
            this.buttonBackup.BottomTextFont = new System.Drawing.Font("Arial", 11.25F,
                                                                       System.Drawing.FontStyle.Bold,
                                                                       System.Drawing.GraphicsUnit.Point, ((byte) (0)));
            this.buttonBackup.BottomTextPressedOffset = new System.Drawing.Point(2, 2);
            this.buttonBackup.BottomTextRectangle = new System.Drawing.Rectangle(19, 174, 131, 17);
            resources.ApplyResources(this.buttonBackup, "buttonBackup");
            this.buttonBackup.CenterHorizontalText = true;
            this.buttonBackup.CenterVerticalText = false;
            this.buttonBackup.Font = TouchUI.Default.TransfetTypeFont;
            this.buttonBackup.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.buttonBackup.InnerTextFont = new System.Drawing.Font("Arial", 11.25F,
                                                                      System.Drawing.FontStyle.Bold,
                                                                      System.Drawing.GraphicsUnit.Point, ((byte) (0)));
            this.buttonBackup.InnerTextHorizontalShift = 0;
            this.buttonBackup.InnerTextSpacingFromCaption = 2;
            this.buttonBackup.Name = "buttonBackup";
            this.buttonBackup.PressedImage = global::Exodus.UMETouch.Properties.Resources.backup_on;
            this.buttonBackup.ReleasedImage = global::Exodus.UMETouch.Properties.Resources.backup_off;
            this.buttonBackup.SupportsDoubleClick = true;
            this.buttonBackup.Click += new System.EventHandler(this.buttonBackup_Click);
            // 
            // buttonRestore
            // 
            this.buttonRestore.BottomOverlayImage = null;
            this.buttonRestore.BottomTextFont = new System.Drawing.Font("Arial", 11.25F,
                                                                        System.Drawing.FontStyle.Bold,
                                                                        System.Drawing.GraphicsUnit.Point, ((byte) (0)));
            this.buttonRestore.BottomTextPressedOffset = new System.Drawing.Point(2, 2);
            this.buttonRestore.BottomTextRectangle = new System.Drawing.Rectangle(19, 174, 131, 17);
            resources.ApplyResources(this.buttonRestore, "buttonRestore");
            this.buttonRestore.CenterHorizontalText = true;
            this.buttonRestore.CenterVerticalText = false;
            this.buttonRestore.Font = TouchUI.Default.TransfetTypeFont;
            this.buttonRestore.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.buttonRestore.InnerTextFont = new System.Drawing.Font("Arial", 11.25F,
                                                                       System.Drawing.FontStyle.Bold,
                                                                       System.Drawing.GraphicsUnit.Point, ((byte) (0)));
            this.buttonRestore.InnerTextHorizontalShift = 0;
            this.buttonRestore.InnerTextSpacingFromCaption = 2;
            this.buttonRestore.Name = "buttonRestore";
            this.buttonRestore.PressedImage = global::Exodus.UMETouch.Properties.Resources.restore_on;
            this.buttonRestore.ReleasedImage = global::Exodus.UMETouch.Properties.Resources.restore_off;
            this.buttonRestore.SupportsDoubleClick = true;
            this.buttonRestore.Click += new System.EventHandler(this.buttonRestore_Click);
            // 
            // buttonInstallContent
            // 
            this.buttonInstallContent.BottomOverlayImage = null;
            this.buttonInstallContent.BottomTextFont = new System.Drawing.Font("Arial", 11.25F,
                                                                               System.Drawing.FontStyle.Bold,
                                                                               System.Drawing.GraphicsUnit.Point,
                                                                               ((byte) (0)));
            this.buttonInstallContent.BottomTextPressedOffset = new System.Drawing.Point(2, 2);
            this.buttonInstallContent.BottomTextRectangle = new System.Drawing.Rectangle(19, 174, 131, 17);
            resources.ApplyResources(this.buttonInstallContent, "buttonInstallContent");
            this.buttonInstallContent.CenterHorizontalText = true;
            this.buttonInstallContent.CenterVerticalText = false;
            this.buttonInstallContent.Font = TouchUI.Default.TransfetTypeFont;
            this.buttonInstallContent.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.buttonInstallContent.InnerTextFont = new System.Drawing.Font("Arial", 11.25F,
                                                                               System.Drawing.FontStyle.Bold,
                                                                               System.Drawing.GraphicsUnit.Point,
                                                                               ((byte) (0)));
            this.buttonInstallContent.InnerTextHorizontalShift = 0;
            this.buttonInstallContent.InnerTextSpacingFromCaption = 2;
            this.buttonInstallContent.Name = "buttonInstallContent";
            this.buttonInstallContent.PressedImage = global::Exodus.UMETouch.Properties.Resources.install_on;
            this.buttonInstallContent.ReleasedImage = global::Exodus.UMETouch.Properties.Resources.install_off;
            this.buttonInstallContent.SupportsDoubleClick = true;
            this.buttonInstallContent.Click += new System.EventHandler(this.buttonInstallContent_Click);
            // 
            // buttonMaintenance
            // 
            this.buttonMaintenance.BottomOverlayImage = null;
            this.buttonMaintenance.BottomTextFont = new System.Drawing.Font("Arial", 9.75F,
                                                                            System.Drawing.FontStyle.Bold,
                                                                            System.Drawing.GraphicsUnit.Point,
                                                                            ((byte) (0)));
            this.buttonMaintenance.BottomTextPressedOffset = new System.Drawing.Point(2, 2);
            this.buttonMaintenance.BottomTextRectangle = new System.Drawing.Rectangle(19, 174, 131, 17);
            resources.ApplyResources(this.buttonMaintenance, "buttonMaintenance");
            this.buttonMaintenance.CenterHorizontalText = true;
            this.buttonMaintenance.CenterVerticalText = false;
            this.buttonMaintenance.Font = TouchUI.Default.TransfetTypeFont;
            this.buttonMaintenance.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.buttonMaintenance.InnerTextFont = new System.Drawing.Font("Arial", 11.25F,
                                                                           System.Drawing.FontStyle.Bold,
                                                                           System.Drawing.GraphicsUnit.Point,
                                                                           ((byte) (0)));
            this.buttonMaintenance.InnerTextHorizontalShift = 0;
            this.buttonMaintenance.InnerTextSpacingFromCaption = 2;
            this.buttonMaintenance.Name = "buttonMaintenance";
            this.buttonMaintenance.PressedImage = global::Exodus.UMETouch.Properties.Resources.maintenance_on;
            this.buttonMaintenance.ReleasedImage = global::Exodus.UMETouch.Properties.Resources.maintenance_off;
            this.buttonMaintenance.SupportsDoubleClick = true;
            this.buttonMaintenance.Click += new System.EventHandler(this.buttonMaintenance_Click);
            // 
            // buttonDiagnostics
            // 
            this.buttonDiagnostics.BottomOverlayImage = null;
            this.buttonDiagnostics.BottomTextFont = new System.Drawing.Font("Arial", 9.75F,
                                                                            System.Drawing.FontStyle.Bold,
                                                                            System.Drawing.GraphicsUnit.Point,
                                                                            ((byte) (0)));
            this.buttonDiagnostics.BottomTextPressedOffset = new System.Drawing.Point(2, 2);
            this.buttonDiagnostics.BottomTextRectangle = new System.Drawing.Rectangle(19, 174, 131, 17);
            resources.ApplyResources(this.buttonDiagnostics, "buttonDiagnostics");
            this.buttonDiagnostics.CenterHorizontalText = true;
            this.buttonDiagnostics.CenterVerticalText = false;
            this.buttonDiagnostics.Font = TouchUI.Default.TransfetTypeFont;
            this.buttonDiagnostics.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.buttonDiagnostics.InnerTextFont = new System.Drawing.Font("Arial", 11.25F,
                                                                           System.Drawing.FontStyle.Bold,
                                                                           System.Drawing.GraphicsUnit.Point,
                                                                           ((byte) (0)));
            this.buttonDiagnostics.InnerTextHorizontalShift = 0;
            this.buttonDiagnostics.InnerTextSpacingFromCaption = 2;
            this.buttonDiagnostics.Name = "buttonDiagnostics";
            this.buttonDiagnostics.PressedImage = global::Exodus.UMETouch.Properties.Resources.diagnostics_on;
            this.buttonDiagnostics.ReleasedImage = global::Exodus.UMETouch.Properties.Resources.diagnostics_off;
            this.buttonDiagnostics.SupportsDoubleClick = true;
            this.buttonDiagnostics.Click += new System.EventHandler(this.buttonDiagnostics_Click);
            // 
            // buttonBuyback
            // 
            this.buttonBuyback.BottomOverlayImage = null;
            this.buttonBuyback.BottomTextFont = new System.Drawing.Font("Arial", 9.75F,
                                                                        System.Drawing.FontStyle.Bold,
                                                                        System.Drawing.GraphicsUnit.Point, ((byte) (0)));
            this.buttonBuyback.BottomTextPressedOffset = new System.Drawing.Point(2, 2);
            this.buttonBuyback.BottomTextRectangle = new System.Drawing.Rectangle(19, 174, 131, 17);
            resources.ApplyResources(this.buttonBuyback, "buttonBuyback");
            this.buttonBuyback.CenterHorizontalText = true;
            this.buttonBuyback.CenterVerticalText = false;
            this.buttonBuyback.Font = TouchUI.Default.TransfetTypeFont;
            this.buttonBuyback.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.buttonBuyback.InnerTextFont = new System.Drawing.Font("Arial", 11.25F,
                                                                       System.Drawing.FontStyle.Bold,
                                                                       System.Drawing.GraphicsUnit.Point, ((byte) (0)));
            this.buttonBuyback.InnerTextHorizontalShift = 0;
            this.buttonBuyback.InnerTextSpacingFromCaption = 2;
            this.buttonBuyback.Name = "buttonBuyback";
            this.buttonBuyback.PressedImage = global::Exodus.UMETouch.Properties.Resources.PayBack_150_Hover_Clean;
            this.buttonBuyback.ReleasedImage = global::Exodus.UMETouch.Properties.Resources.PayBack_150_Clean;
            this.buttonBuyback.SupportsDoubleClick = true;
            this.buttonBuyback.Click += new System.EventHandler(this.buttonBuyBack_Click);
            // 
            // buttonWipe
            // 
            this.buttonWipe.BottomOverlayImage = null;
            this.buttonWipe.BottomTextFont = new System.Drawing.Font("Arial", 9.75F,
                                                                     System.Drawing.FontStyle.Bold,
                                                                     System.Drawing.GraphicsUnit.Point, ((byte) (0)));
            this.buttonWipe.BottomTextPressedOffset = new System.Drawing.Point(2, 2);
            this.buttonWipe.BottomTextRectangle = new System.Drawing.Rectangle(19, 174, 131, 17);
            resources.ApplyResources(this.buttonWipe, "buttonWipe");
            this.buttonWipe.CenterHorizontalText = true;
            this.buttonWipe.CenterVerticalText = false;
            this.buttonWipe.Font = TouchUI.Default.TransfetTypeFont;
            this.buttonWipe.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.buttonWipe.InnerTextFont = new System.Drawing.Font("Arial", 11.25F,
                                                                    System.Drawing.FontStyle.Bold,
                                                                    System.Drawing.GraphicsUnit.Point, ((byte) (0)));
            this.buttonWipe.InnerTextHorizontalShift = 0;
            this.buttonWipe.InnerTextSpacingFromCaption = 2;
            this.buttonWipe.Name = "buttonWipe";
            this.buttonWipe.PressedImage = global::Exodus.UMETouch.Properties.Resources.Wipet_Icon_in;
            this.buttonWipe.ReleasedImage = global::Exodus.UMETouch.Properties.Resources.Wipet_Icon;
            this.buttonWipe.SupportsDoubleClick = true;
            this.buttonWipe.Click += new System.EventHandler(this.buttonWipe_Click);
            // 
            // zalvetorBanner1
            // 
            this.zalvetorBanner1.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.zalvetorBanner1, "zalvetorBanner1");
            this.zalvetorBanner1.Name = "zalvetorBanner1";
            // 
            // mainLayoutPanel
            // 
            resources.ApplyResources(this.mainLayoutPanel, "mainLayoutPanel");
            this.mainLayoutPanel.Controls.Add(this.zalvetorBanner1, 0, 0);
            this.mainLayoutPanel.Controls.Add(this.centerLayoutPanel, 0, 1);
            this.mainLayoutPanel.Name = "mainLayoutPanel";
            // 
            // PageSelectTransferType
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.mainLayoutPanel);
            resources.ApplyResources(this, "$this");
            this.Name = "PageSelectTransferType";
            this.Controls.SetChildIndex(this.mainLayoutPanel, 0);
            this.centerLayoutPanel.ResumeLayout(false);
            this.mainLayoutPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
