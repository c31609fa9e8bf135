/*
 * Fills a base settings dialog with its tabs: the base type asks for a resource manager and then
 * for the tabs, and each tab is registered with a header, an automation ID and an IsAllowed flag
 * taken from feature settings, configuration or the signed-in user's rights. Most tabs are given
 * as factory delegates. A factory builds its control and, where needed, subscribes that control to
 * the dialog's Save and Canceling events. This lets OK and Cancel reach every tab that was
 * created.
 */
namespace Exodus.UMETouch.Dialogs
{
    using System;
    using System.ComponentModel;

    using Zalvetor.Connectivity;

    using Exodus.Core;
    using Exodus.Core.Configuration.Ports;
    using Exodus.Core.UsersManagement;
    using Exodus.UMETouch.Controls;
    using Exodus.UMETouch.Controls.Settings;
    using Exodus.UMETouch.Controls.SettingsULGLogs;
    using Exodus.UMETouch.Controls.WpfSettingsTabControls;
    using Exodus.UMETouch.Dialogs.Lightbox;
    using Exodus.UMETouch.Dialogs.Settings;
    using Exodus.UMETouch.Dialogs.UserManagement;
    using Exodus.UMETouch.Properties;

    using Strings = Exodus.UMETouch.Properties.Strings;

    /// <summary>
    /// UME settings dialog
    /// </summary>
    public class UmeSettingsDialog : BaseSettingsDialog
    {
        /// <summary>
        /// Initializes settings resources
        /// </summary>
        /// <returns>Initialized resources</returns>
        protected override ComponentResourceManager GetSettingsResources()
        {
            // Tying the manager to this dialog's type means every header key used below, such as
            // tabPageBackup.Text, is read from this class's own resources.
            return new ComponentResourceManager(typeof(UmeSettingsDialog));
        }

        /// <summary>
        /// Initializes the tabs.
        /// </summary>
        /// <param name="resources">The resources.</param>
        protected override void InitTabs(ComponentResourceManager resources)
        {
            // General Tab
            this.AddGeneralTab(resources);

            // Backup tab
            this.AddBackupTab(resources); 

            // Ports tab
            this.AddControlAndApplyResources<SettingsPortsTabCtrl>("settingsPortsTabCtl1", resources, "tabPagePorts.Text", "tabPagePorts", UsbPortsConfiguration.ChangesAllowed);

            // URS tab
            this.AddReportingTab(resources);

            // Unlike most neighbouring tabs, Update has IsAllowed fixed to true and no gating
            // condition.
            this.AddUpdateTab(resources);

            // Connectivity is gated on WifiManager.FeatureEnabled.
            this.AddConnectivityTab(resources);

            // Users tab
            this.AddControlAndApplyResources<UsersList>("usersList1", resources, "tabPageUsersManagement.Text", "tabPageUsersManagement", UsersManagment.CanViewUsersList(UsersManagment.SessionManager.AuthenticatedUser));

            // Reports settings tab
            this.AddControlAndApplyResources<ReportsSettingsCtrl>("reportsSettingsCtrl1", resources, "tabPageReportsSettings.Text", "tabPageReportsSettings", Properties.Settings.Default.AllowFeature_TabReportsSettings, ctl => Save += (sender, args) => ctl.UpdateGenesisIniSettings());

            // Support tab
            this.AddSupportTab(Properties.Settings.Default.AllowFeature_SetLogsStateFromGUI, "tabPageSupport");

            // About tab
            this.AddAboutTab(resources);
        }

        /// <summary>
        /// Adds General tab
        /// Now this tab is hosted WPF control WpfSettingsTabControls.GeneralTab
        /// </summary>
        /// <param name="resources">String resources</param>
        private void AddGeneralTab(ComponentResourceManager resources)
        {
            // Nothing inside this lambda runs at registration time. The control is built and wired
            // to the dialog's events only when the SettingsTabItem invokes the factory.
            this.settingsTab.AddTabItem(new SettingsTabItem(() =>
                {
                    var ctl = new GeneralTab();
                    // RuntimeInit runs before any event handler is attached, so the control is
                    // prepared before OK or Cancel can reach it.
                    ctl.RuntimeInit();
                    // OK is forwarded as OnOK, letting the General tab commit its changes when the
                    // dialog saves.
                    this.Save += (sender, args) => ctl.OnOK();
                    // Cancel is forwarded as OnCancel, letting the tab discard pending edits.
                    // Unlike the Reporting tab, this handler cannot veto the cancel.
                    this.Canceling += (sender, args) => ctl.OnCancel();
                    return ctl;
                })
            {
                // ResourceManager.GetString returns null for a missing key, so the literal is the
                // header used when tabPageSettings.Text is absent. The same pattern appears in
                // every resource-based tab.
                Header = resources.GetString("tabPageSettings.Text") ?? "General",
                AutomationPropertiesId = "tabPageGeneral",
                IsAllowed = true
            });
        }
        
        /// <summary>
        /// Adds Update tab
        /// Now this tab's hosted in a WPF control located in Exodus.UMETouch.Controls.Settings.UpdateTab
        /// </summary>
        /// <param name="resources">String resources</param>
        private void AddUpdateTab(ComponentResourceManager resources)
        {
            // The Update control is built with no initialisation and no Save or Canceling
            // subscription, so it takes no part in the dialog's OK or Cancel.
            this.settingsTab.AddTabItem(new SettingsTabItem(() => new UpdateTab())
            {
                Header = resources.GetString("tabPageSoftwareUpdate.Text") ?? "Update",
                AutomationPropertiesId = "tabPageUpdate",
                IsAllowed = true
            });
        }
        
        /// <summary>
        /// Adds About tab
        /// Now this tab's hosted in a WPF control located in Exodus.UMETouch.Controls.Settings.AboutTab
        /// </summary>
        /// <param name="resources">String resources</param>
        private void AddAboutTab(ComponentResourceManager resources)
        {
            this.settingsTab.AddTabItem(new SettingsTabItem(() =>
                {
                    var aboutCtrl = new AboutTab();
                    // The control receives the device identifier in two forms, the plain string
                    // and the unit hash, both read from the shared DeviceIdProvider instance.
                    aboutCtrl.RuntimeInit(DeviceIdProvider.Instance.AsString, DeviceIdProvider.Instance.AsUnitHash);
                    return aboutCtrl;
                })
            {
                Header = resources.GetString("tabPageAbout.Text") ?? "About",
                AutomationPropertiesId = "tabPageAbout",
                IsAllowed = true
            });
        }

        /// <summary>
        /// Adds support tab
        /// </summary>
        /// <param name="allowFeature">Indicates whether this feature is allowed to be created</param>
        /// <param name="automationPropertiesId">The tab's automation ID string</param>
        private void AddSupportTab(bool allowFeature, string automationPropertiesId)
        {
            // Whether this tab appears depends entirely on the allowFeature argument, which
            // InitTabs takes from the AllowFeature_SetLogsStateFromGUI setting.
            this.settingsTab.AddTabItem(new SettingsTabItem(() =>
                {
                    var ctl = new SupportTab();
                    // The Support control takes part only in saving. Cancel is not forwarded to
                    // it.
                    this.Save += (sender, args) => ctl.Save();
                    return ctl;
                })
            {
                // The header comes from the localized Strings class rather than the resource
                // manager, so there is no fallback literal here.
                Header = Strings.ULGLogs_TabTitle,
                IsAllowed = allowFeature,
                AutomationPropertiesId = automationPropertiesId
            });
        }

        /// <summary>
        /// Adds Backup tab
        /// </summary>
        /// <param name="resources">String resources</param>
        private void AddBackupTab(ComponentResourceManager resources)
        {
            // Backup appears only when PhoneDataLocationConfiguration.LocalAllowed is true, and
            // its control has no Save or Canceling wiring.
            this.settingsTab.AddTabItem(new SettingsTabItem(() => new BackupTab())
            {
                Header = resources.GetString("tabPageBackup.Text") ?? "Backup",
                AutomationPropertiesId = "tabPageBackup",
                IsAllowed = PhoneDataLocationConfiguration.LocalAllowed
            });
        }
        
        /// <summary>
        /// Adds URS reports tab
        /// </summary>
        /// <param name="resources">String resources</param>
        private void AddReportingTab(ComponentResourceManager resources)
        {
            this.settingsTab.AddTabItem(new SettingsTabItem(() =>
            {
                var ctl = new ReportingTab();
                // The handler inverts OnExit: if OnExit returns false, args.Cancel becomes true
                // and the dialog's cancel is held back. If OnExit returns true, Cancel stays false
                // and closing proceeds.
                EventHandler<System.ComponentModel.CancelEventArgs> eh = (sender, args) => args.Cancel = !ctl.OnExit();
                this.Canceling += eh;
                // On OK the tab is told through OnExitWithOK, a separate path from the OnExit
                // check used on cancel.
                this.Save += (sender, args) => ctl.OnExitWithOK();
                return ctl;
            })
            {
                // The Reporting tab appears only when UrsUpdater.Enabled is true.
                Header = resources.GetString("tabPageUrs.Text") ?? "Reporting",
                IsAllowed = UrsUpdater.Enabled,
                AutomationPropertiesId = "tabPageUrs"
            });
        }

        /// <summary>
        /// Adds Connectivity tab
        /// </summary>
        /// <param name="resources">String resources</param>
        private void AddConnectivityTab(ComponentResourceManager resources)
        {
            // Connectivity appears only when WifiManager.FeatureEnabled is true, and its control
            // has no save or cancel hooks.
            this.settingsTab.AddTabItem(new SettingsTabItem(() => new ConnectivityTab())
            {
                Header = resources.GetString("tabPageConnectivity.Text") ?? "Connectivity",
                IsAllowed = WifiManager.FeatureEnabled,
                AutomationPropertiesId = "tabPageConnectivity"
            });
        }
    }
}
