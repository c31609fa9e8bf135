/*
 * Shows software version status from a SoftwareUpdateSettings model and installs updates from the
 * web, a USB drive or a chosen package file. Init must be called once with the model: it copies
 * status and button states, keeps them in sync on the model's Changed event, and picks which
 * handler the USB button gets. Each install path first passes its real work as a callback to
 * LicenseAgreementHelper. The web and USB paths then check Windows permissions and open a dialog.
 * The file path installs on a background worker while pumping messages, and brackets the install
 * with MainWindow.SoftwareUpgradeRunning.
 */
using System;
using System.Diagnostics;
using System.Security.Principal;
using System.Threading;
using System.Windows.Forms;
using Zalvetor.Exodus.UI.Controls;
using Exodus.Core;
using Exodus.Types;
using Exodus.UMETouch.Settings2.Model;
using log4net;
using PackageInstaller;

namespace Exodus.UMETouch.Controls
{
    public partial class SwUpdateControl : UserControl
    {
        /// <summary>
        /// Set only by Init; the click handlers dereference it, so Init must run before any button
        /// is used.
        /// </summary>
        private SoftwareUpdateSettings _model;
        // ReSharper disable once InconsistentNaming
        private readonly ILog _mLog = LogManager.GetLogger(typeof(SwUpdateControl).ToString());

        public SwUpdateControl()
        {
            InitializeComponent();
        }

        public void Init(SoftwareUpdateSettings model)
        {
            // In the designer no model is bound and no handlers are attached.
            if (DesignMode)
                return;

            _model = model;
            lblVersionStatus.Text = _model.Value.FriendlyMessage;
            btnRefreshStatus.Enabled = _model.BtnRefreshEnabled;
            btnFromWeb.Enabled = _model.BtnUpdateFromWebEnabled;
            btnFromUsb.Enabled = _model.BtnUpdateFromUsbEnabled;

            // Each call to Init adds another Changed and Click subscription, so calling it twice
            // would double them.
            _model.Changed += delegate
                                  {
                                      lblVersionStatus.Text = _model.Value.FriendlyMessage;
                                      btnFromWeb.Enabled = _model.BtnUpdateFromWebEnabled;
                                      btnFromUsb.Enabled = _model.BtnUpdateFromUsbEnabled;
                                      btnRefreshStatus.Enabled = _model.Enabled;
                                  };

            btnRefreshStatus.Click += delegate { _model.Refresh(); };

            // Only on these three hardware types, and only when the application type is UFED, does
            // the USB button become a package-file picker. The early return keeps btnFromUsb_Click
            // from also being attached, so the button always has exactly one handler.
            if (HardwareDescriptor.HardwareType == HardwareType.SoftBlock ||
                HardwareDescriptor.HardwareType == HardwareType.Clamp ||
                HardwareDescriptor.HardwareType == HardwareType.EtherClamp)
            {
                // running on a single machine. change the behavior.
                if (Properties.Settings.Default.ApplicationType == ApplicationType.UFED)
                {
                    btnFromUsb.Click += btnFromFile_Click_UFED;
                    btnFromUsb.Text = Strings.File;
                    return;
                }
            }

            btnFromUsb.Click += btnFromUsb_Click;
        }

        private void btnFromWeb_Click(object sender, EventArgs e)
        {
            Helpers.LicenseAgreementHelper.OpenUFEDLicenseAgreement(updateFromWeb_Click);
        }

        private void updateFromWeb_Click()
        {
            if (!HasPermissionsToUpdate())
            {
                ShowPermissionError();
                return;
            }

            Trace.Assert(_model.Value.Status == Core.Update.API.UpdateStatus.UpdateAvailable, "No update found on the web. Button 'FromWeb' should be disabled");

            // The using block disposes the download dialog after its modal ShowDialog returns.
            using (var dlg = new UpdateDownloadDialog(App.MainWindow.DialogContainer, _model.Value.Manifest))
            {
                dlg.ShowDialog(App.MainWindow.PageContainer);
            }
        }

        private void btnFromUsb_Click(object sender, EventArgs e)
        {
            Helpers.LicenseAgreementHelper.OpenUFEDLicenseAgreement(updateFromUsb_Click);
        }

        private void updateFromUsb_Click()
        {
            if (!HasPermissionsToUpdate())
            {
                ShowPermissionError();
                return;
            }

            var dlg = new InstallPackageDialog();
            dlg.Init();
            // No using here; the dialog disposes itself in its Closed handler.
            dlg.Closed += (dialog, result) => dialog.Dispose();
            dlg.ShowDialog(App.MainWindow.DialogContainer);
        }

        private void ShowPermissionError()
        {
            MessageBox.Show(Strings.No_Permissions_to_update_message, Strings.No_Permissions_to_update_caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        private bool HasPermissionsToUpdate()
        {
            // Admin rights are required only on major version 5 or lower: version 5.1 makes
            // IsXPorLower true and needs Administrator, while 6.1 passes at once.
            return !IsXPorLower() || IsAdministrator();
        }

        private bool IsXPorLower()
        {
            return Environment.OSVersion.Version.Major <= 5;
        }

        private bool IsAdministrator()
        {
            WindowsIdentity identity = WindowsIdentity.GetCurrent();
            WindowsPrincipal principal = new WindowsPrincipal(identity);
            return principal.IsInRole(WindowsBuiltInRole.Administrator);
        }

        private void btnFromFile_Click_UFED(object sender, EventArgs e)
        {
            Helpers.LicenseAgreementHelper.OpenUFEDLicenseAgreement(updateFromFile_Click_UFED);
        }

        private void updateFromFile_Click_UFED()
        {
            // The filter lists only .cpkg files; Cancel returns without installing anything.
            var ofd = new OpenFileDialog { Title = Strings.ChoosePkgFile, Filter = Strings.PkgFiles + "(*.cpkg)|*.cpkg" };
            if (ofd.ShowDialog() != DialogResult.OK)
                return;

            System.IO.FileInfo fileInfo = new System.IO.FileInfo(ofd.FileName);

            Factory.CreatePackageFile(fileInfo);

            var packageList = new System.Collections.Generic.List<IPackageFile>();
            packageList.Add(Factory.CreatePackageFile(fileInfo));

            var backgroundWorker = new InstallPackageDialog.BackgroundWorker2();
            backgroundWorker.StartedRunning += worker_StartedRunning;
            backgroundWorker.StoppedRunning += worker_StoppedRunning;
            // The install runs on the worker while this method waits, pumping messages every 50 ms
            // so the UI keeps repainting until IsBusy clears.
            backgroundWorker.Run(() => Core.Helpers.InstallationHelper.InstallSelectedPackages(packageList, PackageSource.PC));
            while (backgroundWorker.IsBusy)
            {
                Application.DoEvents();
                Thread.Sleep(50);
            }

            // Any exception from the worker is read after the loop, logged and shown in a
            // self-disposing dialog; a successful install shows nothing.
            if (backgroundWorker.Exception != null)
            {
                _mLog.Error("Failed to install update package", backgroundWorker.Exception);
                var msgBoxDialog = new MessageBoxDialog();
                msgBoxDialog.Caption = Strings.InstallPackageDialog_ErrorCaption;
                msgBoxDialog.Message = Strings.InstallPackageDialog_ErrorMessage;
                msgBoxDialog.Closed += (dialog, result) => dialog.Dispose();
                msgBoxDialog.ShowDialog(App.MainWindow.DialogContainer);
            }
        }
        /// <summary>
        /// Paired with worker_StartedRunning so the upgrade flag is true only while the worker
        /// runs.
        /// </summary>
        private void worker_StoppedRunning()
        {
            MainWindow.SoftwareUpgradeRunning = false;
        }

        private void worker_StartedRunning()
        {
            MainWindow.SoftwareUpgradeRunning = true;
        }

        /// <summary>
        /// Shows a message dialog that fills its container and disposes itself when closed.
        /// </summary>
        private void ShowErrorDialog(string caption, string message)
        {
            MessageBoxDialog dlg = new MessageBoxDialog() { Caption = caption, Message = message, Dock = DockStyle.Fill };
            dlg.Closed += (dialog, result) => dialog.Dispose();
            dlg.ShowDialog(App.MainWindow.DialogContainer);
        }
    }
}
