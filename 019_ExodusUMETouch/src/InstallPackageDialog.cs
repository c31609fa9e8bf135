/*
 * Lets the user pick installation packages from a set folder or from removable drives, and
 * installs them on a background thread once the user confirms. A caller first calls Init or
 * RunTimeInit to choose the source, then shows the dialog. OnLoad checks the license, gathers
 * packages through RootPackages, lists only the undamaged ones and warns about the rest. The OK
 * handler asks for confirmation, and the confirmation's close handler runs the install through
 * BackgroundWorker2 while the UI thread keeps pumping messages. The dialog then closes whatever
 * the outcome.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Utils;
using Exodus.Core;
using Exodus.Core.Helpers;
using Exodus.Types;
using Exodus.Connector;
using log4net;
using Zalvetor.Exodus.Devices;
using Zalvetor.Exodus.UI.Controls;
using Exodus.UMETouch.Dialogs.Lightbox;
using Exodus.UMETouch.Helpers;
using PackageInstaller;
using Exodus.Core.PortIndication;

namespace Exodus.UMETouch
{
    public partial class InstallPackageDialog : LightboxDialog
    {
        #region Fields
        private readonly ILog _mLog = LogManager.GetLogger(typeof(InstallPackageDialog).ToString());
        /// <summary>
        /// Folder to scan for packages; null or empty makes RootPackages scan removable drives
        /// instead. It is set only through Init or RunTimeInit, so one of them must run before the
        /// dialog loads.
        /// </summary>
        private string _mSetupDir;
        #endregion

        #region Constructors
        public InstallPackageDialog()
        {
            InitializeComponent();
            AdaptResolutions();
        }

        #endregion

        #region UI

        private void AdaptResolutions()
        {
            if (LowresHelper.IsLowRes)
            {
                LowResSupport.AdaptAnchoredLocationsAndSizes(
                    new Control[] { PackageCtrl },
                    this);
            }
        } // AdaptResolutions

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Skips the license check and package scan when the form is opened in the designer.
            if (Zalvetor.Exodus.UI.Controls.Utils.IsDesignMode())
                return;

            if (!LicenseHandler.Instance.Valid())
            {
                ShowError(Strings.Package_Caption, Strings.Package_Message_Expired);
                Close();
                return;
            }

            // Null and empty mean different things here. Null means RootPackages already showed
            // the no-drive error, so the dialog just closes; an empty sequence still needs the
            // no-packages message.
            IEnumerable<IPackageFile> packageFiles = RootPackages();
            if (packageFiles == null)
            {
                Close();
                return;
            }

            if (!packageFiles.Any())
            {
                ShowError(Strings.NoPackagesFound_Message);
                Close();
                return;
            }

            foreach (IPackageFile pkg in packageFiles)
            {
                bool isCorrupted = pkg.IsCorrupted;
            }

            // Both sequences are lazy queries, so IsCorrupted is read again each time they are
            // enumerated. Except also drops duplicate entries, judged by the package type's
            // equality. ToArray fixes the healthy list handed to the control.
            IEnumerable<IPackageFile> corruptedPkgs = packageFiles.Where(pack => pack.IsCorrupted);
            IEnumerable<IPackageFile> healthyPkgs = packageFiles.Except(corruptedPkgs);

            PackageCtrl.Items = healthyPkgs.ToArray();

            if (corruptedPkgs.Count() > 0)
            {
                StringBuilder sb = new StringBuilder();
                // The message is the prefix line followed by one package name per line, so two
                // damaged packages give three lines.
                sb.AppendLine(Strings.PackageControl_CorruptedPackagesMessagePrefix);
                foreach (var corruptedPkg in corruptedPkgs)
                {
                    sb.AppendLine(corruptedPkg.Name);
                }

                var corruptedWarningMsg = new MessageBoxDialog
                {
                    Caption = Strings.MessageBox_Caption_Notice,
                    Message = sb.ToString()
                };

                // bug #917 - if the Install Package Dialog has a Modal MessageBoxDialog, 
                // it will be stuck on a modal loop when closing, since LIghtboxDialogs are 
                // Singletons and should not have any indirect modal childrens when closing.
                BeginInvoke(
                    new Action(
                        () => corruptedWarningMsg.ShowDialog(App.MainWindow.DialogContainer)));
            }
        }

        /// <summary>
        /// Returns packages from _mSetupDir when it is set, otherwise from all removable volumes
        /// for this hardware type. A failed volume query is logged and treated like finding no
        /// drives. In that case the remote port indicator is set to not connected, an error is
        /// shown, and null is returned so OnLoad closes without a second message.
        /// </summary>
        private IEnumerable<IPackageFile> RootPackages()
        {
            IEnumerable<IPackageFile> packageFiles = null;
            IClientInstallHelper ih = InstallationHelper.GetClientInstallHelper();

            if (!string.IsNullOrEmpty(_mSetupDir))
            {
                packageFiles = ih.RootPackages(new DirectoryInfo(_mSetupDir) );
            }
            else
            {
                DriveInfo[] ds = null;

                try
                {
                    ds = VolumeUtilities.GetRemovableVolumes(HardwareDescriptor.HardwareType);
                }
                catch (Exception ex)
                {
                    _mLog.Error("Failed to get removable volumes", ex);
                }

                if (ds == null || ds.Length == 0)
                {
                    // bug #6250 & #6280
                    PortIndicatorFactory.GetDefaultPortIndicator().SetPortIndicationStatus(PortIndicationStatus.NotConnected, PnpManager.Instance.IsPortsAreSwapped, IndicatedPort.Remote);

                    MessageBoxDialog errorDialog = ShowError(
                        StringsHelper.NoUsbDrivesFound_Message);
                    // The indicator is set back to connected only when this error dialog closes.
                    errorDialog.Closed += new CloseHandler(errorDialog_Closed);
                    return null;
                }

                packageFiles = ih.RootPackages(ds);
            }
            return packageFiles;
        }

        // bug #6250 & #6280
        void errorDialog_Closed(LightboxDialog dialog, System.Windows.Forms.DialogResult result)
        {
            PortIndicatorFactory.GetDefaultPortIndicator().SetPortIndicationStatus(PortIndicationStatus.Connected, PnpManager.Instance.IsPortsAreSwapped, IndicatedPort.Remote);
        }

        private void PackageCtrl_Cancel(object sender, EventArgs e)
        {
            Close();
        }

        private void PackageCtrl_OK(object sender, EventArgs e)
        {
            // Rejects OK when nothing is chosen and keeps the dialog open so the user can select
            // again.
            if(PackageCtrl.SelectedItems.Count() == 0)
            {
                ShowError(Strings.InstallPackageDialog_NoItemsSelected);
                return;
            }

            var dialogHelp = new YesNoDialog
            {
                Caption = Strings.InstallPackageDialog_InstallationProccessHelp_Caption,
                Message = Strings.InstallPackageDialog_InstallationProccessHelp_Message,
                ButtonYesText = Strings.InstallPackageDialog_YesButtonText,
                ButtonNoText = Strings.InstallPackageDialog_NoButtonText
            };

            dialogHelp.Closed += new CloseHandler(dialogHelp_Closed);
            dialogHelp.ShowDialog(App.MainWindow.DialogContainer);

        }

        /// <summary>
        /// Runs when the confirmation closes; any answer other than Yes closes this dialog without
        /// installing. On Yes the selected packages are installed with a removable-drive source,
        /// and the dialog still closes afterwards if the install failed.
        /// </summary>
        void dialogHelp_Closed(LightboxDialog dialog, DialogResult result)
        {
            if (result == DialogResult.Yes)
            {
                PackageCtrl.ShowProgress();

                // The worker raises StartedRunning and StoppedRunning on its thread-pool thread,
                // so SoftwareUpgradeRunning is written off the UI thread.
                var worker = new BackgroundWorker2();
                worker.StartedRunning += new Action(worker_StartedRunning);
                worker.StoppedRunning += new Action(worker_StoppedRunning);
                worker.Run(delegate
                {
                    InstallationHelper.InstallSelectedPackages(
                        PackageCtrl.SelectedItems.OfType<IPackageFile>(),
                        PackageSource.UsbDiskDrive);
                });

                // Holds this handler until the worker finishes, processing window messages every
                // 50 ms so the progress display keeps repainting. IsBusy is cleared before
                // StoppedRunning is raised, so this loop can end just before
                // SoftwareUpgradeRunning returns to false.
                while (worker.IsBusy)
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(50);
                }
                // Holds whatever the install threw, or what queuing the work threw; it is null
                // after a clean run.
                if (worker.Exception != null)
                {
                    _mLog.Error("Failed to install update package", worker.Exception);
                    new MessageBoxDialog
                    {
                        Caption = Strings.InstallPackageDialog_ErrorCaption,
                        Message = Strings.InstallPackageDialog_ErrorMessage
                    }.ShowDialog(App.MainWindow.DialogContainer);
                }
            }

            Close();
        }

        private void worker_StoppedRunning()
        {
            MainWindow.SoftwareUpgradeRunning = false;
        }

        private void worker_StartedRunning()
        {
            MainWindow.SoftwareUpgradeRunning = true;
        }

        #region "ErrDialog"
        /// <summary>
        /// Shows a message under the shared error caption. Callers that need to act when the user
        /// dismisses it attach to Closed on the returned dialog.
        /// </summary>
        public MessageBoxDialog ShowError(string errorMessage)
        {
            return ShowError(DataSource.GetString(StringId.MsgBox_Caption_Error), errorMessage);
        }

        public MessageBoxDialog ShowError(string caption, string errorMessage)
        {
            MessageBoxDialog errDlg = new MessageBoxDialog()
            {
                Caption = caption,
                Message = errorMessage,
                Dock = DockStyle.Fill
            };
            errDlg.ShowDialog(App.MainWindow.DialogContainer);

            return errDlg;
        }
        #endregion

        #region Use same method for initiating InstallationPackageDialog at Diagnostics and Software Installation (removal)

        /// <summary>
        /// An empty setup directory selects the removable-drive scan in RootPackages.
        /// </summary>
        public void Init()
        {
            RunTimeInit(string.Empty);
        }

        public void RunTimeInit(string setupDir)
        {
            _mSetupDir = setupDir;
        }
        #endregion

        #endregion

        #region BackgroundWorker2
        /// <summary>
        /// Runs one action on a thread-pool thread and exposes its busy state and any exception to
        /// a polling caller. StartedRunning is raised just before the action, and StoppedRunning
        /// after it whether or not it threw.
        /// </summary>
        public class BackgroundWorker2
        {
            /// <summary>
            /// Volatile so the UI thread's polling loop sees the pool thread clear it.
            /// </summary>
            private volatile bool mIsBusy;

            public event Action StartedRunning;
            private void OnStartedRunning()
            {
                if (StartedRunning != null)
                    StartedRunning();
            }

            public event Action StoppedRunning;
            private void OnStoppedRunning()
            {
                if (StoppedRunning != null)
                    StoppedRunning();
            }

            public Exception Exception
            {
                set;
                get;
            }

            public bool IsBusy
            {
                get { return mIsBusy; }
            }

            public BackgroundWorker2()
            {
                mIsBusy = false;
            }

            private Action mAction;
            public void Run(Action action)
            {
                try
                {
                    // IsBusy becomes true before the work is queued, so a caller polling right
                    // after Run never sees false too early. If queuing throws, the error is stored
                    // and busy is cleared, so the poll ends at once.
                    mIsBusy = true;
                    mAction = action;
                    Exception = null;
                    System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(DoWork));
                }
                catch (Exception ex)
                {
                    Exception = ex;
                    mIsBusy = false;
                }
            }

            protected void DoWork(object state)
            {
                try
                {
                    OnStartedRunning();
                    mAction();
                }
                catch (Exception ex)
                {
                    // The exception is stored rather than rethrown, because an unhandled exception
                    // on a pool thread ends the process. The caller reads it from Exception.
                    Exception = ex;
                }
                finally
                {
                    mIsBusy = false;
                    OnStoppedRunning();
                }
            }
        } //BackgroundWorker2
        #endregion
    } // InstallPackageDialog
} // Exodus.UMETouch
