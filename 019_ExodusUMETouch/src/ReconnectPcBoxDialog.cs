/*
 * Blocks the station while the licensed USB hub is missing or wrong, driven by hub connect and
 * disconnect events handled on the Forms thread. A disconnection shows the reconnect panel. A
 * later connection reloads the licence and then dismisses the dialog, offers an application
 * restart, or swaps in the licence panel for a wrong hub. A static reset event records whether an
 * instance is on screen, and showing waits until the autodetect page's lock is signalled. Both
 * panels share one caption label, which is moved to whichever panel is being shown.
 */
using System.Windows.Forms;
using Zalvetor.Exodus.UI.Controls;
using System.Threading;
using Zalvetor.Exodus.Devices;
using Zalvetor.Exodus.Devices.Common.Helpers;
using Zalvetor.Exodus.Infrastructure.Events;
using Zalvetor.Exodus.Utilities;
using Zalvetor.UsbHubFilter;
using Exodus.Core;
using Exodus.Core.Helpers;
using Exodus.Types;
using log4net;
using Microsoft.Practices.Unity;
using System;
using System.Drawing;
using Zalvetor.Exodus.Devices.Hub.Events;
using Exodus.UMETouch.Dialogs.Lightbox;
using Exodus.UMETouch.Helpers;
using Exodus.UMETouch.Settings2.Model;

namespace Exodus.UMETouch
{
    public class ReconnectPcBoxDialog : LightboxDialog
    {
        /// <summary>
        /// Every new instance clears this and a hub disconnection sets it. ReInitializePnpManager
        /// does its port work only while it is set and clears it again once that work succeeds.
        /// </summary>
        public static bool IsPnpReInitializationRequired { get; private set; }
        /// <summary>
        /// ShowDialog resets _dialogLock and only a valid-licence reconnection sets it again, so a
        /// zero-timeout wait fails exactly while an instance counts as shown.
        /// </summary>
        public static bool IsVisible { get { return _dialogLock.WaitOne(0) == false; } }

        public ReconnectPcBoxDialog(Control parent) : base()
        {
            IsPnpReInitializationRequired = false;

            // A retry prompt from BasicUi triggers the PnP port re-initialisation below.
            BasicUi.WaitingForRetrySkipAbort += BasicUi_WaitingForRetrySkipAbort;

            InitializeComponent();
            _log = LogManager.GetLogger(GetType());
            _parent = parent;

            _eventAggregator = Unity.Instance.Resolve<IEventAggregator>();
            // Both handlers run on the Forms thread because they change controls and open dialogs.
            _eventAggregator.GetEvent<ZalvetorHubConnected>().Subscribe(OnHubConnected, ThreadOption.Forms);
            _eventAggregator.GetEvent<ZalvetorHubDisconnected>().Subscribe(OnHubDisconnected, ThreadOption.Forms);

            var alteraHelper = Unity.Instance.Resolve<IAlteraHelper>();

            bool isPcBoxAlteraConnected = alteraHelper.IsPcBoxAlteraConnected();

            // With no hub at construction, the reconnect panel is shown at once. This happens
            // before licenseCtrl is initialised and before the Load handler is attached below.
            if (!isPcBoxAlteraConnected)
                OnHubDisconnected(null);

            this._model = new LicenseSettings();

            licenseCtrl.Init(_model);
            this.Load += ReconnectPcBoxDialog_Load;
        }
      
        private void BasicUi_WaitingForRetrySkipAbort()
        {
            ReInitializePnpManager();
        }

        private void OnHubConnected(ZalvetorHubArgs args)
        {
            // The licence is re-read on every connection, so a newly plugged hub is judged by its
            // own licence.
            LicenseHandler.ReloadLicense();
            if (LicenseHandler.Instance.Valid())
            {
                // A valid licence with the initial device ID needs nothing more, so the lock is
                // signalled and the dialog hides. A valid licence with any other ID leads to the
                // restart prompt instead.
                if (DeviceIdProvider.IsInitialID)
                {
                    this.licenseRoundedDialog.Hide();
                    this.Refresh();

                    _dialogLock.Set();
                    Hide();
                }
                else
                {
                    _restartDialog = GetRestartDialog();
                    // It is kept in _restartDialog so a later disconnection can hide it.
                    _restartDialog.ShowDialog(_parent);
                }
            }
            else
            {
                // With an invalid licence, the reconnect panel is swapped for the licence panel
                // carrying wrong-hub texts, and the dialog is shown if it is not already visible.
                Caption = Strings.ReconnectPcBoxDialog_WrongHub_Caption;

                if (Properties.Settings.Default.ApplicationType == ApplicationType.UFED)
                {
                    Message = Strings.ReconnectPcBoxDialog_UFED_WrongHub_Message;
                }
                else
                {
                    Message = Strings.ReconnectPcBoxDialog_WrongHub_Message;
                }

                roundedDialog.Hide();
                base.BringToFront();

                licenseCtrl.ShowPcBoxMessages();

                // The shared caption label must move into the licence panel, or it would stay
                // hidden along with roundedDialog.
                this.labelCaption.Parent = this.licenseRoundedDialog;
                this.licenseRoundedDialog.Show();
                this.licenseRoundedDialog.BringToFront();
                
                this.Refresh();

                ShowDialog(_parent);
            }
        }

        private void OnHubDisconnected(ZalvetorHubArgs args)
        {
            IsPnpReInitializationRequired = true;

            if (Properties.Settings.Default.ApplicationType == ApplicationType.UFED)
            {
                Caption = Strings.ReconnectPcBoxDialog_UFED_Caption;

                Message = Strings.ReconnectPcBoxDialog_UFED_Message;
            }
            else
            {
                // Outside UFED, reconnecting no longer clears the dialog. Instead the operator is
                // told to restart and the Exit button is revealed.
                _eventAggregator.GetEvent<ZalvetorHubConnected>().Unsubscribe(OnHubConnected);

                Caption = Strings.ReconnectPcBoxDialog_Caption;

                Message = Strings.ReconnectPcBoxDialog_Message_Restart;

                // Find searches nested controls, so it reaches btnExit inside flowLayoutPanel1,
                // and the first match is taken.
                var ctrl = roundedDialog.Controls.Find("btnExit", true);
                ctrl[0].Visible = true;
            }

            // A restart prompt from an earlier connection is hidden and dropped, since its hub is
            // gone.
            if (_restartDialog != null)
            {
                if (_restartDialog.Visible)
                {
                    _restartDialog.Hide();
                }

                _restartDialog = null;
            }

            this.licenseRoundedDialog.Hide();
            base.BringToFront();

            this.labelCaption.Parent = this.roundedDialog;
            this.roundedDialog.Show();
            this.roundedDialog.BringToFront();

            this.Refresh();

            ShowDialog(_parent);
        }

        private bool ReInitializePnpManager()
        {
            // When the flag is clear, this returns true without touching the ports.
            if (IsPnpReInitializationRequired)
            {
                _log.Info("ReconnectPcBoxDialog - ReInitializePnpManager()");

                PnpManager.Instance.InitializeUsbPortInfo(ForwardCoreSettings.UsbSourcePortIds,
                    ForwardCoreSettings.UsbTargetPortIds,
                    ForwardCoreSettings.UsbAdditionalPortIds);

                try
                {
                    PnpManager.Instance.SetPersistentFakingOnAllPorts(FakeMode.Restart);
                }
                catch (InvalidOperationException e)
                {
                    string msg = ExceptionHelper.GetMessage(e);
                    _log.ErrorFormat("ReconnectPcBoxDialog - SetPersistentFakingOnAllPorts failed, msg: {0}", msg);

                    // Both failures return false and leave the flag set, so the next retry prompt
                    // attempts the whole re-initialisation again.
                    return false;
                }
                catch (UsbHubFilterException e)
                {
                    string msg = ExceptionHelper.GetMessage(e);
                    _log.ErrorFormat("ReconnectPcBoxDialog - SetPersistentFakingOnAllPorts failed, msg: {0}", msg);

                    return false;
                }

                IsPnpReInitializationRequired = false;
            }

            return true;
        }

        #region Misc

        /// <summary>
        /// Sets the default reconnect texts for the application type, overwriting whatever a
        /// handler set before the form first loaded.
        /// </summary>
        void ReconnectPcBoxDialog_Load(object sender, EventArgs e)
        {
            if (Properties.Settings.Default.ApplicationType == ApplicationType.UFED)
            {
                Caption = Strings.ReconnectPcBoxDialog_UFED_Caption;
                Message = Strings.ReconnectPcBoxDialog_UFED_Message;
            }
            else
            {
                Caption = Strings.ReconnectPcBoxDialog_Caption;
                Message = Strings.ReconnectPcBoxDialog_Message_Restart;
            }
        }
        
        #endregion

        #region Public Properties

        public string Caption
        {
            get { return labelCaption.Text; }
            set { labelCaption.Text = value; }
        }

        public string Message
        {
            get { return labelMessage.Text; }
            set { labelMessage.Text = value; }
        }

        #endregion

        public void ShowDialog()
        {
            ShowDialog(_parent);
        }

        public override void ShowDialog(Control parent)
        {
            try
            {
                // Repeat calls while the dialog is shown do nothing, so a second hub event cannot
                // stack it.
                if (!Visible)
                {
                    // IsVisible turns true here, before the dialog appears, and stays true while
                    // showing is deferred.
                    _dialogLock.Reset();

                    // If the autodetect lock is not signalled, a background thread waits for it
                    // and then posts the show to the calling thread's synchronization context.
                    // Otherwise the dialog is shown at once.
                    if (PageAutodetect.ShowingLock.WaitOne(0) == false)
                    {
                        var syncContext = SynchronizationContext.Current;
                        var task = new Thread(() =>
                        {
                            try
                            {
                                PageAutodetect.ShowingLock.WaitOne();
                                syncContext.Post(target =>
                                {
                                    try
                                    {
                                        base.ShowDialog(parent);
                                    }
                                    catch (Exception exp)
                                    {
                                        _log.Error("Error on ReconnectPcBoxDialog ShowDialog Post thread", exp);
                                    }
                                }, null);
                            }
                            catch (Exception exp)
                            {
                                _log.Error("Error on ReconnectPcBoxDialog ShowDialog thread", exp);
                            }
                        }) { IsBackground = true };
                        task.Start();
                    }
                    else
                    {
                        base.ShowDialog(parent);
                    }
                }
            }
            catch (Exception exp)
            {
                // Failures are logged rather than rethrown, so the event handlers calling this
                // keep running.
                _log.Error("Error on ShowDialog", exp);
            }
        }

        private MessageBoxDialog GetRestartDialog()
        {
            // The pending restart is flagged as soon as the prompt is built.
            App.IsRestartPending = true;

            var waitRestartDlg = new MessageBoxDialog()
            {
                IgnoreButtonClick = true,
                Caption = Strings.PageRestartTheApplication_RestartingNow,
                Message = Strings.PageRestartTheApplication_PleaseWaitRestarting,
                Dock = DockStyle.Fill
            };

            MessageBoxDialog restartDialog = new MessageBoxDialog()
            {
                Caption = Strings.LicenceCtrl_RestartRequired,
                Message = Strings.LicenseControl_LicenseRetrievedSuccessfully_RestartRequired,
                Dock = DockStyle.Fill
            };
            // Closing the prompt, whatever its result, starts the restart and then shows the wait
            // message, whose buttons are ignored, in the main window's dialog container.
            restartDialog.Closed += (sender, result) =>
            {
                App.RestartTheApplication();
                waitRestartDlg.ShowDialog(Exodus.UMETouch.App.MainWindow.DialogContainer);
            };

            return restartDialog;
        }

        private void bntExit_Click(object sender, EventArgs e)
        {
            // Exit closes the main window, not just this dialog.
            App.MainWindow.Close();
        }

        #region Members

        /// <summary>
        /// This is shared by all instances and starts signalled, so IsVisible is false until some
        /// instance is shown.
        /// </summary>
        private static ManualResetEvent _dialogLock = new ManualResetEvent(true);
        private ILog _log;
        private Control _parent;

        /// <summary>
        /// This stays null unless a valid licence with a non-initial device ID produced a restart
        /// prompt.
        /// </summary>
        private MessageBoxDialog _restartDialog;
        
        #endregion

        private LicenseSettings _model;
        private readonly IEventAggregator _eventAggregator;

        #region Designer

        private System.ComponentModel.IContainer components = null;
        private RoundedDialog roundedDialog;
        private Label labelCaption;
        private Label labelMessage;
        private LicenseCtrl licenseCtrl;
        private RoundedDialog licenseRoundedDialog;
        private FlowLayoutPanel flowLayoutPanel1;
        private ExodusButton btnExit;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReconnectPcBoxDialog));
            this.roundedDialog = new RoundedDialog();
            this.flowLayoutPanel1 = new FlowLayoutPanel();
            this.btnExit = new ExodusButton();
            this.labelMessage = new Label();
            this.labelCaption = new Label();
            this.licenseRoundedDialog = new RoundedDialog();
            this.licenseCtrl = new LicenseCtrl();
            this.roundedDialog.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.licenseRoundedDialog.SuspendLayout();
            this.SuspendLayout();
            // 
            // roundedDialog
            // 
            this.roundedDialog.ContentBackColor = Color.White;
            this.roundedDialog.Controls.Add(this.flowLayoutPanel1);
            this.roundedDialog.Controls.Add(this.labelMessage);
            this.roundedDialog.Controls.Add(this.labelCaption);
            resources.ApplyResources(this.roundedDialog, "roundedDialog");
            this.roundedDialog.Name = "roundedDialog";
            this.roundedDialog.RoundedCornerRadius = 20;
            this.roundedDialog.TitleBackColor = Color.WhiteSmoke;
            this.roundedDialog.TitleHeight = 40;
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.btnExit);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // btnExit
            // 
            resources.ApplyResources(this.btnExit, "btnExit");
            this.btnExit.Name = "btnExit";
            this.btnExit.Click += new EventHandler(this.bntExit_Click);
            // 
            // labelMessage
            // 
            resources.ApplyResources(this.labelMessage, "labelMessage");
            this.labelMessage.Name = "labelMessage";
            this.labelMessage.UseMnemonic = false;
            // 
            // labelCaption
            // 
            resources.ApplyResources(this.labelCaption, "labelCaption");
            this.labelCaption.Name = "labelCaption";
            this.labelCaption.UseMnemonic = false;
            // 
            // licenseRoundedDialog
            // 
            this.licenseRoundedDialog.ContentBackColor = Color.White;
            this.licenseRoundedDialog.Controls.Add(this.licenseCtrl);
            resources.ApplyResources(this.licenseRoundedDialog, "licenseRoundedDialog");
            this.licenseRoundedDialog.Name = "licenseRoundedDialog";
            this.licenseRoundedDialog.RoundedCornerRadius = 20;
            this.licenseRoundedDialog.TitleBackColor = Color.WhiteSmoke;
            this.licenseRoundedDialog.TitleHeight = 40;
            // 
            // licenseCtrl
            // 
            resources.ApplyResources(this.licenseCtrl, "licenseCtrl");
            this.licenseCtrl.BackColor = Color.Transparent;
            this.licenseCtrl.ForeColor = SystemColors.ActiveCaption;
            this.licenseCtrl.Name = "licenseCtrl";
            this.licenseCtrl.UsedContinueButton = false;
            // 
            // ReconnectPcBoxDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.licenseRoundedDialog);
            this.Controls.Add(this.roundedDialog);
            this.Name = "ReconnectPcBoxDialog";
            this.roundedDialog.ResumeLayout(false);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.licenseRoundedDialog.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
