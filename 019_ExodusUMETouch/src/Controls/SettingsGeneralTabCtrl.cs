/*
 * Implements the general settings tab. Its checkboxes are loaded from the stored settings in
 * OnLoad and RuntimeInit, and are written back only when the host calls OnOK. Its buttons open the
 * language, custom list, content refresh and log export flows, each of which finishes in a dialog
 * Closed callback rather than on return from ShowDialog. The fixed-numbers checkbox is locked by a
 * shared CheckboxStatus. Its CheckedChanged handler undoes every toggle until PasswordEntered
 * accepts the admin password, and only then can OnOK store the new value.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Zalvetor.Connectivity;
using Zalvetor.Exodus.Devices;
using Zalvetor.Exodus.UI.Controls;
using Zalvetor.Interop;
using Exodus.Configuration;
using Exodus.Connector;
using Exodus.Controls;
using Exodus.Controls.Utils;
using Exodus.Core;
using Exodus.Core.Helpers;
using Exodus.Core.Properties;
using Exodus.MCDClient;
using Exodus.Types;
using Exodus.UMETouch.Helpers;
using Exodus.UMETouch.Properties;

namespace Exodus.UMETouch.Controls
{
    /// <summary>
    /// Lifecycle: the constructor builds and scales the controls, OnLoad fills the options from
    /// settings, RuntimeInit fills the name-order option, and OnOK saves. Nothing is persisted
    /// unless OnOK is called.
    /// </summary>
    public class SettingsGeneralTabCtrl : UserControl
    {

        #region create logger
        /// <summary>
        /// One static logger shared by all instances. It is used from OnLoad, OnOK, the refresh
        /// flow and the log export.
        /// </summary>
        private static readonly log4net.ILog __mLog = log4net.LogManager.GetLogger(typeof(SettingsGeneralTabCtrl));
        #endregion

        /// <summary>
        /// Holds the content refresh dialog only while it is open. The dialog's close callback
        /// resets it to null.
        /// </summary>
        private MCDSyncProgressDialog _mcdSyncProgressDialog;

        /// <summary>
        /// Shortcut to the UMETouch settings defaults. OnLoad also reads the separate Core settings
        /// through exSettings.
        /// </summary>
        private static Exodus.UMETouch.Properties.Settings Settings { get { return Exodus.UMETouch.Properties.Settings.Default; } }

        /// <summary>
        /// Reads stored values into the checkboxes and decides which options are shown. It returns
        /// right after base.OnLoad in the designer, so no settings are read there.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            if (DesignModeUtil.IsDesignMode()) return;

            if(!ContentPackHelper.MediaContentDistributionEnabled)
            {
                refreshContentButton.Visible = false;
            }

           var exSettings = Exodus.Core.Properties.Settings.Default;

            // This option is shown only when the AppUpload feature is on. It is loaded only when
            // shown, and OnOK also saves it only when shown, so a hidden checkbox never overwrites
            // the stored value.
            checkBoxInstallContentAfterTransferOrRestore.Visible = Core.Properties.Settings.Features.AppUpload.IsEnabled();
            if (checkBoxInstallContentAfterTransferOrRestore.Visible)
            {
                var b = ContentPackHelper.InstallContentAfterTransferOrRestore;
                __mLog.InfoFormat("SettingsGeneralTabCtrl.OnLoad - setting InstallContentAfterTransferOrRestore to: {0}", b);
                checkBoxInstallContentAfterTransferOrRestore.Checked = b;
            }
            // The caption follows the options panel's visibility, so the label never appears above
            // a hidden panel.
            labelOptions.Visible = roundedPanelOptions.Visible;

            unitToShopMatchingCtrl1.Visible = UnitToShopMatchingHelper.Enabled;

            // Both start hidden. The Transfer branch below only sets their Checked state, and OnOK
            // saves both in Transfer mode whatever their visibility, the overwrite option only
            // when AllowFeature_AppendPB is on.
            checkBoxOverwriteSynced.Visible = false;
            checkBoxEraseAndroidAccs.Visible = false;
            checkBoxUserFilterContent.Visible = Settings.AllowFeature_FilterUserContent;

            // Only the Transfer application type loads the phonebook options. Other types hide the
            // fixed-number and prefix options.
            if (Settings.ApplicationType == ApplicationType.Transfer)
            {
                checkBoxEraseAndroidAccs.Checked = (GenesisSettings.EnableAndroidOverwriteAll);
                if(exSettings.AllowFeature_AppendPB)
                    checkBoxOverwriteSynced.Checked = (GenesisSettings.EnableOverwriteInSyncPhone);
                else
                    checkBoxOverwriteSynced.Visible = false;

                checkBoxUserFilterContent.Checked = GenesisSettings.EnableFilterUserContent;

                checkBoxUseFixedNumbers.Visible = Settings.AllowFeature_AddFixedNumber;
                if (checkBoxUseFixedNumbers.Visible)
                {
                    // Reads the admin password from the Passwords section of the INI file, with an
                    // empty default. When it is empty or missing, passwordOk is set at once and
                    // the checkbox is never locked.
                    m_fixedNumberStatus.Password = DataSource.IniFile.GetString("Passwords", "AdminSettingsPassword", "");
                    if (string.IsNullOrEmpty(m_fixedNumberStatus.Password)) m_fixedNumberStatus.passwordOk = true;

                    // initStatus keeps the stored value. The CheckedChanged handler reverts to it
                    // while locked, and OnOK saves only when the checkbox differs from it.
                    m_fixedNumberStatus.initStatus = GenesisSettings.EnableFixedNumbers;
                    // Setting Checked here raises CheckedChanged. Because the value equals
                    // initStatus, the handler leaves it unchanged even while locked.
                    checkBoxUseFixedNumbers.Checked = (GenesisSettings.EnableFixedNumbers);
                }
                checkBoxEnablePrefixChange.Visible = GenesisSettings.Changeable_PrefixChange;
                if (checkBoxEnablePrefixChange.Visible)
                {
                    checkBoxEnablePrefixChange.Checked = (GenesisSettings.EnablePrefixChange);
                }

            }
            else
            {
                // Outside Transfer mode the filter option is forced off. OnOK saves
                // EnableFilterUserContent in every mode, so pressing OK there stores false.
                checkBoxUseFixedNumbers.Visible = false;
                checkBoxEnablePrefixChange.Visible = false;
                checkBoxUserFilterContent.Checked = false;
            }

            if (Core.Properties.Settings.Features.Buyback.IsEnabled())
            {
                checkBoxAppendBuyback2Transfer.Visible = true;
                checkBoxAppendBuyback2Transfer.Checked = WipeHelper.EnableBuybackAfterTransfer;
            }
            else
            {
                checkBoxAppendBuyback2Transfer.Visible = false;
            }

            // make sure this runs last
            flowLayoutPanel1.MaximumSize = new Size( this.mainTableLayout.Size.Width , 0 );
        }

        /// <summary>
        /// InitializeComponent must run first, because AdaptResolutions, the refresh button and
        /// InitLanguagePanel all use the controls it creates.
        /// </summary>
        public SettingsGeneralTabCtrl()
        {
            InitializeComponent();

            AdaptResolutions();

            // The refresh button is disabled here and hidden again in OnLoad, both under the same
            // MediaContentDistributionEnabled flag. Its click handler also checks the flag once
            // more.
            if ((!DesignModeUtil.IsDesignMode()) && (!ContentPackHelper.MediaContentDistributionEnabled))
            {
                refreshContentButton.Enabled = false;
            }

            InitLanguagePanel();
        }

        /// <summary>
        /// Each call passes a group of controls together with the container they are anchored in.
        /// The order is: the buttons and panels against this control, the checkboxes against
        /// topDownPanelOptions, then topDownPanelOptions against roundedPanelOptions. The corner
        /// radii are adapted last. All of it is skipped in the designer.
        /// </summary>
        private void AdaptResolutions()
        {
            if (!DesignModeUtil.IsDesignMode())
            {
                LowResSupport.AdaptAnchoredLocationsAndSizes
                    (new Control[]
                    {
                         roundedPanelOptions, panelButtons,
                         buttonEditCustomList, buttonChangeLanguage, refreshContentButton
                    }, this);


                LowResSupport.AdaptAnchoredLocationsAndSizes
                    (new Control[]
                        {
                            checkBoxInstallContentAfterTransferOrRestore,
                            checkBoxSwapFirstLastName, checkBoxEraseAndroidAccs, checkBoxOverwriteSynced, checkBoxUserFilterContent, checkBoxUseFixedNumbers, checkBoxEnablePrefixChange, checkBoxAppendBuyback2Transfer
                        },
                        topDownPanelOptions);
                
                LowResSupport.AdaptAnchoredLocationsAndSizes
                        (new Control[]
                        {
                            topDownPanelOptions
                        },
                        roundedPanelOptions);
               
                LowResSupport.AdaptRoundedCorners(new IControlWithRoundedCorners[]
                        {
                            roundedPanelOptions,
                            panelButtons
                        });
            }
        }

        private void InitLanguagePanel()
        {
            // Hide language selector if no additional languages are supported.
            if (!DesignModeUtil.IsDesignMode() && Settings.AdditionalLanguages.Count == 0)
            {
                buttonChangeLanguage.Visible = false;
            }
        }

        /// <summary>
        /// Sets only the name-order checkbox, which OnLoad does not touch. Until this runs, the
        /// checkbox keeps its designer default, unchecked.
        /// </summary>
        public void RuntimeInit()
        {
            checkBoxSwapFirstLastName.Checked = GenesisSettings.SetLastNameFirst;
        }

        /// <summary>
        /// Writes the checkboxes back to the settings stores. Most writes are guarded by
        /// visibility, so hidden options keep their stored values. SetLastNameFirst and
        /// EnableFilterUserContent are always written.
        /// </summary>
        public void OnOK()
        {
            if (checkBoxInstallContentAfterTransferOrRestore.Visible)
            {
                var b = this.checkBoxInstallContentAfterTransferOrRestore.Checked;
                __mLog.InfoFormat("SettingsGeneralTabCtrl.OnOK - setting InstallContentAfterTransferOrRestore to: {0}", b);
                ContentPackHelper.InstallContentAfterTransferOrRestore = b;
            }

            GenesisSettings.SetLastNameFirst = checkBoxSwapFirstLastName.Checked;

            GenesisSettings.EnableFilterUserContent = checkBoxUserFilterContent.Checked;

            // The buyback flag is written only when its option is shown and the value actually
            // changed.
            if(checkBoxAppendBuyback2Transfer.Visible && checkBoxAppendBuyback2Transfer.Checked != WipeHelper.EnableBuybackAfterTransfer)
            {
                WipeHelper.EnableBuybackAfterTransfer = checkBoxAppendBuyback2Transfer.Checked;
            }
          
            if (Settings.ApplicationType == ApplicationType.Transfer)
            {
                if (Exodus.Core.Properties.Settings.Default.AllowFeature_AppendPB)
                    GenesisSettings.EnableOverwriteInSyncPhone = checkBoxOverwriteSynced.Checked;
                GenesisSettings.EnableAndroidOverwriteAll = checkBoxEraseAndroidAccs.Checked;
              
                if (checkBoxUseFixedNumbers.Visible)
                {
                    // The fixed-number flag is saved only after the password was accepted or none
                    // was configured, and only when it differs from the value loaded in OnLoad.
                    if (m_fixedNumberStatus.passwordOk)
                    {
                        if (checkBoxUseFixedNumbers.Checked != m_fixedNumberStatus.initStatus)
                        {
                            GenesisSettings.EnableFixedNumbers = checkBoxUseFixedNumbers.Checked;
                        }
                    }
                }
               
                if (checkBoxEnablePrefixChange.Visible)
                {
                    GenesisSettings.EnablePrefixChange = checkBoxEnablePrefixChange.Checked;
                }
                
            }
        }

        #region LanguageButton

        /// <summary>
        /// The selection is handled in languageDialog_Closed, which is attached before the dialog
        /// is shown.
        /// </summary>
        private void buttonChangeLanguage_Click(object sender, EventArgs e)
        {
            LanguageListDialog dialog = new LanguageListDialog(Settings.AdditionalLanguages);
            dialog.Closed += new LightboxDialog.CloseHandler(languageDialog_Closed);
            dialog.ShowDialog(App.MainWindow.DialogContainer);
        }

        /// <summary>
        /// Does nothing unless the dialog closed with OK and really is a LanguageListDialog.
        /// </summary>
        private void languageDialog_Closed(LightboxDialog dialog, DialogResult result)
        {
            if (DialogResult.OK != result)
            {
                return;
            }

            LanguageListDialog languageDialog = dialog as LanguageListDialog;
            if (null == languageDialog)
            {
                return;
            }

            // Choosing the language already in use changes nothing and shows no message.
            if (!languageDialog.SelectedCultureInfo.Equals(Thread.CurrentThread.CurrentUICulture))
            {
                // Show the restart notification in the newly selected language,
                // then switch back to the current UI culture.
                CultureInfo tempCultureInfo = Thread.CurrentThread.CurrentUICulture;
                // Strings.Culture is shared by every lookup through Strings, so it must be
                // restored right after the message box. Otherwise later text would come out in the
                // new language.
                Strings.Culture = languageDialog.SelectedCultureInfo;
                global::System.Windows.MessageBox.Show(App.MainWindow, Strings.SettingsDialog_RestartForLanguageChange, Strings.MessageBox_Caption_Notice, global::System.Windows.MessageBoxButton.OK);
                Strings.Culture = tempCultureInfo;

                // Only the stored language id changes; the running thread's UI culture is left as
                // it was.
                GenesisIni.UserInterface.LanguageId = LocalizationHelpers.ToUme36UiLanguageId(languageDialog.SelectedCultureInfo);
            }
        }

        #endregion

        #region CustomListButton

        /// <summary>
        /// Opens the custom list editor. This control handles no result from it.
        /// </summary>
        void buttonCustomListSelect_Click(object sender, EventArgs e)
        {
            CustomListDialog dialog = new CustomListDialog();
            dialog.ShowDialog(App.MainWindow.DialogContainer);
        }

        #endregion

        /// <summary>
        /// Every exception here, including those from showing the dialog, is logged and never
        /// reaches the user.
        /// </summary>
        private void refreshContentButton_Click(object sender, EventArgs e)
        {
            try
            {
                if (!ContentPackHelper.MediaContentDistributionEnabled) return;

                // If a refresh still holds the lock, this waits up to 3000 ms for it. The dialog
                // is opened whether or not the wait succeeds; the outcome is only logged.
                if (ContentPackHelper.RefreshLocked)
                {
                    var waitMillisecTimeout = 3000;
                    __mLog.Warn("Pressing refresh content button before ui finished refreshing. Trying to wait for 3 seconds to finish refresh.");
                    if (!ContentPackHelper.LockRefresh(waitMillisecTimeout))
                    {
                        __mLog.Warn($"{waitMillisecTimeout} Miliseconds wait to finish refresh, and its still locked. Theres might be a deadlock.");
                    }
                    else
                    {
                        __mLog.Debug($"{waitMillisecTimeout} Miliseconds wait to finish refresh helped. Continuing content refresh.");
                    }
                }

                _mcdSyncProgressDialog = new MCDSyncProgressDialog(true);

                // The callback is declared as null first so that the lambda can refer to itself
                // and unsubscribe when the dialog closes.
                Action<MCDSyncProgressDialog.CloseReason> closedCallback = null;
                closedCallback = (closeReason) =>
                {
                    try
                    {
                        _mcdSyncProgressDialog.ClosedEvent -= closedCallback;
                        _mcdSyncProgressDialog = null;

                        // Only the AlreadySynced close reason shows a message. Every other reason
                        // closes without feedback.
                        if (closeReason == MCDSyncProgressDialog.CloseReason.AlreadySynced)
                        {
                            global::System.Windows.MessageBox.Show(App.MainWindow, Strings.MCD_AlreadySynced_Text, Strings.MCD_AlreadySynced_Title,
                            global::System.Windows.MessageBoxButton.OK,
                            global::System.Windows.MessageBoxImage.Asterisk);
                        }
                    }
                    catch (Exception callbackEx)
                    {
                        __mLog.Error(callbackEx);
                    }
                };
                _mcdSyncProgressDialog.ClosedEvent += closedCallback;
                // Refreshes every content category.
                _mcdSyncProgressDialog.ShowDialog(App.MainWindow.DialogContainer, ContentCategoryType.All);
            }
            catch (Exception ex)
            {
                __mLog.Error(ex);
            }
        }
        
        /// <summary>
        /// Chooses the target by how many removable volumes are found. With none, a message is
        /// shown. With one, logs go straight to a Logs folder on its root, for example a volume
        /// rooted at E:\ gives E:\Logs. With several, the user picks one in
        /// selectUsbDriveDialog_Closed.
        /// </summary>
        private void btnSaveLogs_Click(object sender, EventArgs e)
        {
            var drives = VolumeUtilities.GetRemovableVolumes(HardwareDescriptor.HardwareType);
            switch (drives.Length)
            {
                case 0:
                    var messageBox = new MessageBoxDialog {
                        Caption = Strings.ExtractLogs_NoUsbDrivesFound_Caption,
                        Message = StringsHelper.ExtractLogs_NoUsbDrivesFound_Message
                    }; 
                    messageBox.ShowDialog(App.MainWindow.DialogContainer);
                    break;
                case 1:
                    ExtractLogs(Path.Combine(drives.First().RootDirectory.FullName, "Logs"));
                    break;
                default:
                    //Multiple USB drives found
                     var usbDrivesFormatter = new UsbDrivesFormatter();
                     var selectUsbDriveDialog = new ButtonsBoardDialog(drives, usbDrivesFormatter, Strings.ExtractLogs_SelectRemovableDrive_Caption);
                    selectUsbDriveDialog.Closed += selectUsbDriveDialog_Closed;
                    selectUsbDriveDialog.ShowDialog(App.MainWindow.DialogContainer);                
                    break;
            }
        }

        /// <summary>
        /// The picker was built from the drives array, so its first selected item is a DriveInfo.
        /// Only that first selection is used.
        /// </summary>
        void selectUsbDriveDialog_Closed(LightboxDialog dialog, DialogResult result)
        {
            if(result == DialogResult.OK)
            {
                var usbDriveDialog = (ButtonsBoardDialog)dialog;
                var drive = (DriveInfo)usbDriveDialog.SelectedItems[0];
                ExtractLogs(Path.Combine(drive.RootDirectory.FullName, "Logs"));
            }
        }

        /// <summary>
        /// Fills a single message box on success or on failure and shows it once at the end, so
        /// every outcome produces exactly one dialog.
        /// </summary>
        private void ExtractLogs(string targetPath)
        {
            var messageBox = new MessageBoxDialog(); 
            DriveInfo drive = null;
            try
            {
                // The drive is taken from the target path's root before extraction, so the catch
                // block can inspect that volume.
                drive = new DriveInfo(Path.GetPathRoot(targetPath));
                LogsExtractor.ExtractTo(targetPath, WifiManager.FeatureEnabled);    
                messageBox.Caption = Strings.ExtractLogs_Success_Caption;
                messageBox.Message = string.Format(Strings.ExtractLogs_Success_Message_Format, targetPath);
            }
            catch (Exception ex)
            {
                messageBox.Caption = Strings.ExtractLogs_UnexpectedErrorOccured_Caption;
                // The failure is classified in this order: write-protected, then full, then
                // generic. If IsVolumeReadOnly throws a Win32Exception, both volume checks are
                // skipped and the generic message is shown.
                bool volumeReadError = false;
                bool isVolumeWriteProtected = false;
                try
                {
                    // IsVolumeReadOnly may throw - hence the try-catch here
                    isVolumeWriteProtected = NativeHelpers.IsVolumeReadOnly(drive.Name);
                }
                catch (Win32Exception w32Ex)
                {
                    __mLog.Error("Error reading volume (IsVolumeReadOnly)", w32Ex);
                    volumeReadError = true;
                }
                // A volume counts as full when it has 1024 bytes or less of free space. For
                // example, 512 bytes free gives the full message, while 2048 bytes free gives the
                // generic one.
                if ((!volumeReadError) && isVolumeWriteProtected)
                {
                    __mLog.Error("Volume is Write protected", ex);

                    messageBox.Message = Strings.ExtractLogs_VolumeIsWriteProtected;
                }
                else if ((!volumeReadError) && (drive.AvailableFreeSpace <= 1024))
                {
                    __mLog.Error("Volume is Full", ex);

                    messageBox.Message = Strings.ExtractLogs_VolumeIsFull;
                }
                else
                {
                    __mLog.Error("Error Extracting logs", ex);

                    messageBox.Message = Strings.ExtractLogs_UnexpectedErrorOccured_Message;
                }
            }

            messageBox.ShowDialog(App.MainWindow.DialogContainer);
        }

        /// <summary>
        /// Shared by OnLoad, OnOK and the password handlers. Once passwordOk is true, nothing in
        /// this control sets it back, so one correct entry unlocks the checkbox for this instance's
        /// lifetime.
        /// </summary>
        private readonly CheckboxStatus m_fixedNumberStatus = new CheckboxStatus();

        /// <summary>
        /// Runs after CheckedChanged has already reverted the toggle. This handler starts the
        /// password prompt, which returns at once if the checkbox is already unlocked.
        /// </summary>
        private void checkBoxUseFixedNumbers_Click(object sender, EventArgs e)
        {
            EnterPassword();
        }

        /// <summary>
        /// Prompts for at most 20 characters. The answer arrives in PasswordEntered, which calls
        /// this again after a wrong entry, so the prompt repeats until it matches or is dismissed.
        /// </summary>
        private void EnterPassword()
        {
            if (m_fixedNumberStatus.passwordOk)
                return;

            // Display the password entry dialog - 

            UserTextDialog dialog = new UserTextDialog();
            dialog.Caption = Strings.ChangeSettingDialog_Title;
            dialog.Message = Strings.ChangeSettingDialog_SubTitle;
            dialog.Mask = 4101;
            dialog.MinLength = 0;
            dialog.MaxLength = 20;
            dialog.MinLengthError = DataSource.GetString(StringId.LengthError);
            dialog.MaxLengthError = DataSource.GetString(StringId.MaxLengthError);
            dialog.Closed += PasswordEntered;
            dialog.ShowContained(App.MainWindow.DialogContainer);
        }

        /// <summary>
        /// Example: initStatus is false and the user clicks. Checked becomes true, CheckedChanged
        /// reverts it to false, Click opens the prompt, and the right password sets Checked to
        /// true. Dismissing the prompt leaves it false.
        /// </summary>
        private void PasswordEntered(Control dialog, string input, DialogResult result)
        {
            // in case the user just closes the dialog, don't do anything
            if (result != DialogResult.OK)
                return;

            if (m_fixedNumberStatus.ComparePassword(input))
            {
                m_fixedNumberStatus.passwordOk = true;
                // passwordOk is set before Checked, so the CheckedChanged raised by this line no
                // longer reverts it.
                checkBoxUseFixedNumbers.Checked = !m_fixedNumberStatus.initStatus;
            }
            else
            {
                EnterPassword();
            }
        }

        // Every click on the checkbox will also call this even, which also causes the password check to be activated
        private void checkBoxUseFixedNumbers_CheckedChanged(object sender, EventArgs e)
        {
           // While locked, any change away from the stored value is undone at once. The password
           // flow then sets the new value itself.
           if (m_fixedNumberStatus.passwordOk)  return;

           if (checkBoxUseFixedNumbers.Checked != m_fixedNumberStatus.initStatus)
           {
              checkBoxUseFixedNumbers.Checked = m_fixedNumberStatus.initStatus;
           }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the designer layout. ApplyResources supplies the localized text, sizes and
        /// positions. Layout is suspended during setup and resumed at the end. The fixed-numbers
        /// checkbox gets both the CheckedChanged and the Click handlers that implement its lock.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SettingsGeneralTabCtrl));
            this.panelButtons = new Zalvetor.Exodus.UI.Controls.RoundedPanel();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.buttonChangeLanguage = new Zalvetor.Exodus.UI.Controls.ExodusButton();
            this.buttonEditCustomList = new Zalvetor.Exodus.UI.Controls.ExodusButton();
            this.refreshContentButton = new Zalvetor.Exodus.UI.Controls.ExodusButton();
            this.btnSaveLogs = new Zalvetor.Exodus.UI.Controls.ExodusButton();
            this.labelOptions = new System.Windows.Forms.Label();
            this.roundedPanelOptions = new Zalvetor.Exodus.UI.Controls.RoundedPanel();
            this.topDownPanelOptions = new System.Windows.Forms.FlowLayoutPanel();
            this.checkBoxSwapFirstLastName = new System.Windows.Forms.CheckBox();
            this.checkBoxInstallContentAfterTransferOrRestore = new System.Windows.Forms.CheckBox();
            this.checkBoxEraseAndroidAccs = new System.Windows.Forms.CheckBox();
            this.checkBoxOverwriteSynced = new System.Windows.Forms.CheckBox();
            this.checkBoxUserFilterContent = new System.Windows.Forms.CheckBox();
            this.checkBoxUseFixedNumbers = new System.Windows.Forms.CheckBox();
            this.checkBoxEnablePrefixChange = new System.Windows.Forms.CheckBox();
            this.checkBoxAppendBuyback2Transfer = new System.Windows.Forms.CheckBox();
            this.mainTableLayout = new System.Windows.Forms.TableLayoutPanel();
            this.unitToShopMatchingCtrl1 = new Exodus.UMETouch.Controls.UnitToShopMatchingCtrl();
            this.panelButtons.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.roundedPanelOptions.SuspendLayout();
            this.topDownPanelOptions.SuspendLayout();
            this.mainTableLayout.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelButtons
            // 
            resources.ApplyResources(this.panelButtons, "panelButtons");
            this.panelButtons.Controls.Add(this.flowLayoutPanel1);
            this.panelButtons.Name = "panelButtons";
            this.panelButtons.RoundedCornerBackColor = System.Drawing.Color.Gainsboro;
            this.panelButtons.RoundedCornerRadius = 10;
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.buttonChangeLanguage);
            this.flowLayoutPanel1.Controls.Add(this.buttonEditCustomList);
            this.flowLayoutPanel1.Controls.Add(this.refreshContentButton);
            this.flowLayoutPanel1.Controls.Add(this.btnSaveLogs);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // buttonChangeLanguage
            // 
            resources.ApplyResources(this.buttonChangeLanguage, "buttonChangeLanguage");
            this.buttonChangeLanguage.Name = "buttonChangeLanguage";
            this.buttonChangeLanguage.Click += new System.EventHandler(this.buttonChangeLanguage_Click);
            // 
            // buttonEditCustomList
            // 
            resources.ApplyResources(this.buttonEditCustomList, "buttonEditCustomList");
            this.buttonEditCustomList.Name = "buttonEditCustomList";
            this.buttonEditCustomList.UseCompatibleTextRendering = true;
            this.buttonEditCustomList.Click += new System.EventHandler(this.buttonCustomListSelect_Click);
            // 
            // refreshContentButton
            // 
            resources.ApplyResources(this.refreshContentButton, "refreshContentButton");
            this.refreshContentButton.Name = "refreshContentButton";
            this.refreshContentButton.Click += new System.EventHandler(this.refreshContentButton_Click);
            // 
            // btnSaveLogs
            // 
            resources.ApplyResources(this.btnSaveLogs, "btnSaveLogs");
            this.btnSaveLogs.Name = "btnSaveLogs";
            this.btnSaveLogs.Click += new System.EventHandler(this.btnSaveLogs_Click);
            // 
            // labelOptions
            // 
            resources.ApplyResources(this.labelOptions, "labelOptions");
            this.labelOptions.Font = global::Exodus.UMETouch.TouchUI.Default.MessageText;
            this.labelOptions.Name = "labelOptions";
            // 
            // roundedPanelOptions
            // 
            resources.ApplyResources(this.roundedPanelOptions, "roundedPanelOptions");
            this.roundedPanelOptions.Controls.Add(this.topDownPanelOptions);
            this.roundedPanelOptions.Name = "roundedPanelOptions";
            this.roundedPanelOptions.RoundedCornerBackColor = System.Drawing.Color.Gainsboro;
            this.roundedPanelOptions.RoundedCornerRadius = 10;
            // 
            // topDownPanelOptions
            // 
            resources.ApplyResources(this.topDownPanelOptions, "topDownPanelOptions");
            this.topDownPanelOptions.Controls.Add(this.checkBoxSwapFirstLastName);
            this.topDownPanelOptions.Controls.Add(this.checkBoxInstallContentAfterTransferOrRestore);
            this.topDownPanelOptions.Controls.Add(this.checkBoxEraseAndroidAccs);
            this.topDownPanelOptions.Controls.Add(this.checkBoxOverwriteSynced);
            this.topDownPanelOptions.Controls.Add(this.checkBoxUserFilterContent);
            this.topDownPanelOptions.Controls.Add(this.checkBoxUseFixedNumbers);
            this.topDownPanelOptions.Controls.Add(this.checkBoxEnablePrefixChange);
            this.topDownPanelOptions.Controls.Add(this.checkBoxAppendBuyback2Transfer);
            this.topDownPanelOptions.Name = "topDownPanelOptions";
            // 
            // checkBoxSwapFirstLastName
            // 
            resources.ApplyResources(this.checkBoxSwapFirstLastName, "checkBoxSwapFirstLastName");
            this.checkBoxSwapFirstLastName.Font = global::Exodus.UMETouch.TouchUI.Default.MessageText;
            this.checkBoxSwapFirstLastName.MaximumSize = new System.Drawing.Size(400, 40);
            this.checkBoxSwapFirstLastName.Name = "checkBoxSwapFirstLastName";
            this.checkBoxSwapFirstLastName.UseVisualStyleBackColor = true;
            // 
            // checkBoxInstallContentAfterTransferOrRestore
            // 
            resources.ApplyResources(this.checkBoxInstallContentAfterTransferOrRestore, "checkBoxInstallContentAfterTransferOrRestore");
            this.checkBoxInstallContentAfterTransferOrRestore.Checked = true;
            this.checkBoxInstallContentAfterTransferOrRestore.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxInstallContentAfterTransferOrRestore.Font = global::Exodus.UMETouch.TouchUI.Default.MessageText;
            this.checkBoxInstallContentAfterTransferOrRestore.MaximumSize = new System.Drawing.Size(400, 40);
            this.checkBoxInstallContentAfterTransferOrRestore.Name = "checkBoxInstallContentAfterTransferOrRestore";
            this.checkBoxInstallContentAfterTransferOrRestore.UseVisualStyleBackColor = true;
            // 
            // checkBoxEraseAndroidAccs
            // 
            resources.ApplyResources(this.checkBoxEraseAndroidAccs, "checkBoxEraseAndroidAccs");
            this.checkBoxEraseAndroidAccs.Font = global::Exodus.UMETouch.TouchUI.Default.MessageText;
            this.checkBoxEraseAndroidAccs.MaximumSize = new System.Drawing.Size(400, 40);
            this.checkBoxEraseAndroidAccs.Name = "checkBoxEraseAndroidAccs";
            this.checkBoxEraseAndroidAccs.UseVisualStyleBackColor = true;
            // 
            // checkBoxOverwriteSynced
            // 
            resources.ApplyResources(this.checkBoxOverwriteSynced, "checkBoxOverwriteSynced");
            this.checkBoxOverwriteSynced.Font = global::Exodus.UMETouch.TouchUI.Default.MessageText;
            this.checkBoxOverwriteSynced.MaximumSize = new System.Drawing.Size(400, 40);
            this.checkBoxOverwriteSynced.Name = "checkBoxOverwriteSynced";
            this.checkBoxOverwriteSynced.UseVisualStyleBackColor = true;
            // 
            // checkBoxUserFilterContent
            // 
            resources.ApplyResources(this.checkBoxUserFilterContent, "checkBoxUserFilterContent");
            this.topDownPanelOptions.SetFlowBreak(this.checkBoxUserFilterContent, true);
            this.checkBoxUserFilterContent.Font = global::Exodus.UMETouch.TouchUI.Default.MessageText;
            this.checkBoxUserFilterContent.MaximumSize = new System.Drawing.Size(400, 40);
            this.checkBoxUserFilterContent.Name = "checkBoxUserFilterContent";
            this.checkBoxUserFilterContent.UseVisualStyleBackColor = true;
            // 
            // checkBoxUseFixedNumbers
            // 
            resources.ApplyResources(this.checkBoxUseFixedNumbers, "checkBoxUseFixedNumbers");
            this.checkBoxUseFixedNumbers.Font = global::Exodus.UMETouch.TouchUI.Default.MessageText;
            this.checkBoxUseFixedNumbers.Name = "checkBoxUseFixedNumbers";
            this.checkBoxUseFixedNumbers.UseVisualStyleBackColor = true;
            this.checkBoxUseFixedNumbers.CheckedChanged += new System.EventHandler(this.checkBoxUseFixedNumbers_CheckedChanged);
            this.checkBoxUseFixedNumbers.Click += new System.EventHandler(this.checkBoxUseFixedNumbers_Click);
            // 
            // checkBoxEnablePrefixChange
            // 
            resources.ApplyResources(this.checkBoxEnablePrefixChange, "checkBoxEnablePrefixChange");
            this.checkBoxEnablePrefixChange.Font = global::Exodus.UMETouch.TouchUI.Default.MessageText;
            this.checkBoxEnablePrefixChange.Name = "checkBoxEnablePrefixChange";
            this.checkBoxEnablePrefixChange.UseVisualStyleBackColor = true;
            // 
            // checkBoxAppendBuyback2Transfer
            // 
            resources.ApplyResources(this.checkBoxAppendBuyback2Transfer, "checkBoxAppendBuyback2Transfer");
            this.checkBoxAppendBuyback2Transfer.Font = global::Exodus.UMETouch.TouchUI.Default.MessageText;
            this.checkBoxAppendBuyback2Transfer.Name = "checkBoxAppendBuyback2Transfer";
            this.checkBoxAppendBuyback2Transfer.UseVisualStyleBackColor = true;
            // 
            // mainTableLayout
            // 
            resources.ApplyResources(this.mainTableLayout, "mainTableLayout");
            this.mainTableLayout.Controls.Add(this.panelButtons, 0, 0);
            this.mainTableLayout.Controls.Add(this.labelOptions, 0, 1);
            this.mainTableLayout.Controls.Add(this.roundedPanelOptions, 0, 2);
            this.mainTableLayout.Controls.Add(this.unitToShopMatchingCtrl1, 0, 3);
            this.mainTableLayout.Name = "mainTableLayout";
            // 
            // unitToShopMatchingCtrl1
            // 
            resources.ApplyResources(this.unitToShopMatchingCtrl1, "unitToShopMatchingCtrl1");
            this.unitToShopMatchingCtrl1.MinimumSize = new System.Drawing.Size(381, 101);
            this.unitToShopMatchingCtrl1.Name = "unitToShopMatchingCtrl1";
            // 
            // SettingsGeneralTabCtrl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.mainTableLayout);
            this.Name = "SettingsGeneralTabCtrl";
            resources.ApplyResources(this, "$this");
            this.panelButtons.ResumeLayout(false);
            this.panelButtons.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.roundedPanelOptions.ResumeLayout(false);
            this.roundedPanelOptions.PerformLayout();
            this.topDownPanelOptions.ResumeLayout(false);
            this.topDownPanelOptions.PerformLayout();
            this.mainTableLayout.ResumeLayout(false);
            this.mainTableLayout.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.ComponentModel.IContainer components;
        private Zalvetor.Exodus.UI.Controls.RoundedPanel panelButtons;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private Zalvetor.Exodus.UI.Controls.ExodusButton buttonChangeLanguage;
        private Zalvetor.Exodus.UI.Controls.ExodusButton buttonEditCustomList;
        private Zalvetor.Exodus.UI.Controls.ExodusButton refreshContentButton;
        private System.Windows.Forms.Label labelOptions;
        private Zalvetor.Exodus.UI.Controls.RoundedPanel roundedPanelOptions;
        private System.Windows.Forms.FlowLayoutPanel topDownPanelOptions;
        private System.Windows.Forms.CheckBox checkBoxSwapFirstLastName;
        private System.Windows.Forms.CheckBox checkBoxInstallContentAfterTransferOrRestore;
        private System.Windows.Forms.CheckBox checkBoxEraseAndroidAccs;
        private System.Windows.Forms.CheckBox checkBoxOverwriteSynced;
        private System.Windows.Forms.CheckBox checkBoxUserFilterContent;
        private Zalvetor.Exodus.UI.Controls.ExodusButton btnSaveLogs;
        private System.Windows.Forms.CheckBox checkBoxUseFixedNumbers;
        private System.Windows.Forms.CheckBox checkBoxEnablePrefixChange;
        private System.Windows.Forms.CheckBox checkBoxAppendBuyback2Transfer;
        /// <summary>
        /// Its width is used in OnLoad to cap the width of the button flow panel.
        /// </summary>
        private System.Windows.Forms.TableLayoutPanel mainTableLayout;
        private UnitToShopMatchingCtrl unitToShopMatchingCtrl1;
    }

    /// <summary>
    /// Lock state for the fixed-numbers checkbox: the configured password, the stored value at load
    /// time, and whether editing has been unlocked.
    /// </summary>
    internal class CheckboxStatus
    {
        public CheckboxStatus()
        {
            this.initStatus = false;
            this.passwordOk = false;
        }
        /// <summary>
        /// Uses string equality, which is exact, ordinal and case-sensitive, against the password
        /// read from the INI file.
        /// </summary>
        public bool ComparePassword(string enteredPassword)
        {
            return (enteredPassword == this.Password);
        }
        public bool passwordOk { get; set; }
        public bool initStatus { get; set; }
        public String Password { get; set; }
    }

}
