/*
 * The settings dialog of the UFED application type (MainWindow.ShowSettingsDialog picks it). Its
 * tabs are the Settings2 views over one Settings2 model: system, version and reports settings, the
 * licence and the users' permissions. OK stores the model (Settings.Save). The model asks
 * for the PED password through a password prompt in the main window's dialog area, waited for in a
 * nested dispatcher frame, and reports a wrong one in a message box there.
 */
namespace Exodus.UMETouch.Dialogs
{
    using System.ComponentModel;
    using System.Windows.Forms;
    using System.Windows.Threading;

    using Exodus.UMETouch.Controls.License;
    using Exodus.UMETouch.Dialogs.Settings;
    using Exodus.UMETouch.Settings2.Model;
    using Exodus.UMETouch.Settings2.View;

    using SettingsModel = Exodus.UMETouch.Settings2.Model.Settings;
    using Strings = Exodus.UMETouch.Properties.Strings;

    /// <summary>
    /// UFED settings dialog
    /// </summary>
    public class UfedSettingsDialog : BaseSettingsDialog
    {
        private SettingsModel _model;

        /// <summary>
        /// The tab headers are those of the UME dialog.
        /// </summary>
        protected override ComponentResourceManager GetSettingsResources()
        {
            return new ComponentResourceManager(typeof(UmeSettingsDialog));
        }

        protected override void InitTabs(ComponentResourceManager resources)
        {
            _model = new SettingsModel(AskPassword, ShowPasswordError);
            this.Save += (sender, args) => _model.Save();

            this.AddControlAndApplyResources<TabSystemSettings>("tabSystemSettings1", resources, "tabPageSettings.Text", "tabPageSystem", true,
                ctl => ctl.InitializeTabControls(_model));
            this.AddControlAndApplyResources<TabVersionSettings>("tabVersionSettings1", resources, "tabPageAbout.Text", "tabPageVersion", true,
                ctl => ctl.InitializeTabControls(_model.TabVersionSettingsModel, _model.SoftwareUpdateSettings));
            this.AddControlAndApplyResources<TabReportsSettings>("tabReportsSettings1", resources, "tabPageReportsSettings.Text", "tabPageReportsSettings",
                Properties.Settings.Default.AllowFeature_TabReportsSettings, ctl => ctl.InitializeTabControls(_model));
            this.AddControl<LicenseUserControl>(resources.GetString("tabPageLicense.Text") ?? "License", "licenseUserControl1", "tabPageLicense", true,
                ctl => ctl.Init(_model.LicenseSettings));
            this.AddControl<UsersPermissions>(resources.GetString("tabPageUsersManagement.Text") ?? "Users", "usersPermissions1", "tabPageUsersPermissions",
                Properties.Settings.Default.AllowFeature_UsersPermissions);
        }

        private static PasswordResult AskPassword()
        {
            var result = new PasswordResult();
            var frame = new DispatcherFrame();
            var dialog = WiringUtils.ConstructPasswordRequiredDialog();
            dialog.Closed += (ctl, input, dialogResult) =>
            {
                if (dialogResult == DialogResult.OK)
                {
                    result = new PasswordResult(input);
                }

                frame.Continue = false;
            };
            dialog.ShowContained(App.MainWindow.DialogContainer);
            Dispatcher.PushFrame(frame);
            return result;
        }

        private static void ShowPasswordError()
        {
            MessageBoxDialog.ShowMessageBox(App.MainWindow.DialogContainer, Strings.SettingsModel_PasswordDialog_Caption, Strings.Wifi_IncorrectPassword);
        }
    }
}
