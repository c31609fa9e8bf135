/*
 * Picks one of three license controls when the dialog is built, hosts it in a scrollable
 * placeholder under the rounded title band, and then listens to the license model. Model changes
 * can arrive on any thread and are marshalled to the UI thread. A pending restart takes priority:
 * it sets the port indicator to Working, asks the user to confirm, restarts the application and
 * then shows a wait message that cannot be dismissed. Otherwise any model error message is shown
 * in an error box. The dialog closes once the hosted control reports a grant or an expired close,
 * and callers read the two flags afterwards.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Zalvetor.Exodus.UI.Controls;
using Exodus.Core.PortIndication;
using Exodus.Types;
using Exodus.UMETouch.Controls.License;
using Exodus.UMETouch.Dialogs.Lightbox;
using Exodus.UMETouch.Helpers;
using Exodus.UMETouch.Properties;
using Exodus.UMETouch.Settings2.Model;
using log4net;

namespace Exodus.UMETouch
{
    /// <summary>
    /// Modal lightbox that owns a LicenseSettings model for its whole lifetime and closes itself
    /// once a license outcome is reached.
    /// </summary>
    public class NoLicenseDialog : LightboxDialog
    {
        #region Ctrl

        private readonly LicenseSettings _model;
        /// <summary>
        /// Set only when the multi-license form is hosted, so RefreshLicenseStatus does nothing for
        /// the other two controls.
        /// </summary>
        private Action _refreshLicenseControl = null;
        /// <summary>
        /// Also set to true when the multi-license form closes with an expired status, so true
        /// means the dialog was closed by a license outcome rather than only by a valid grant.
        /// </summary>
        public bool IsLicenseGranted { get; set; }
        public bool UsedContinueButton { get; set; }

        public NoLicenseDialog()
        {
            InitializeComponent();

            labelTitle.Text = Strings.NoLicenseDialog_Title;

            //initialize view
            if (DesignMode)
                return;

            // In design mode the constructor returns before this point, so _model stays null and
            // no license control is added.
            _model = new LicenseSettings();
            _model.Changed += OnModelChanged;

            // The top padding clears the title band: with the designer's TitleHeight of 40, the
            // control starts 50 pixels down.
            Control licenseCtrl = GetLicenseControl(_model);
            licenseCtrl.Padding = new Padding(0, roundedDialog1.TitleHeight + 10, 0, 0);
            // The placeholder takes the control's size before auto-sizing and scrolling are turned
            // on, so it starts exactly as big as its content.
            panelLicenseCtrlPlaceHolder.Size = licenseCtrl.Size;
            panelLicenseCtrlPlaceHolder.Controls.Add(licenseCtrl);

            panelLicenseCtrlPlaceHolder.AutoScroll = true;
            panelLicenseCtrlPlaceHolder.AutoSize = true;

            IsLicenseGranted = false;
            UsedContinueButton = false;
        }

        private void OnModelChanged()
        {
            // The model may raise Changed from a worker thread; BeginInvoke re-enters this method
            // on the UI thread without blocking the caller.
            if (InvokeRequired)
            {
                BeginInvoke(new Action(OnModelChanged));
                return;
            }

            // A pending restart wins over an error message, so an error set together with a
            // restart is never shown.
            if (_model.RestartPending)
            {
                // Restart is required! we must prevent the app from upgrading if user will try to load other device.
                Exodus.Core.PortIndication.PortIndicatorFactory.GetDefaultPortIndicator().
                    SetPortIndicationStatus(PortIndicationStatus.Working, Zalvetor.Exodus.Devices.PnpManager.Instance.IsPortsAreSwapped, IndicatedPort.Both);
                ShowRestartDialog();
                return;
            }

            if (!string.IsNullOrEmpty(_model.ErrorMsg))
            {
                ShowError(Strings.License_Caption_Error, _model.ErrorMsg);
            }
        }

        /// <summary>
        /// Returns the multi-license form on a PC, the USB retrieval control when some license
        /// status other than NoLicenseFound exists, and otherwise the generic LicenseCtrl; the
        /// first two apply only to the touch application type.
        /// </summary>
        private Control GetLicenseControl(LicenseSettings licenseModel)
        {
            var status = licenseModel.Value;


            if (Exodus.UMETouch.Properties.Settings.Default.ApplicationType == ApplicationType.UfedTouch)
            {
                // The title is replaced only for this application type; other types keep the title
                // set in the constructor.
                labelTitle.Text = PlaceHolders.ReplaceHolders(Strings.MissingLicenseScreen_Caption_PlainText);

                Action getFromUsb = licenseModel.GetFromUsb;

                if (Core.HardwareDescriptor.IsPc)
                {
                    var ctrl = new MultiLicenseForm(true);
                    ctrl.ExpiredCloseAction = CloseByExpiredStatus;
                    _refreshLicenseControl = ctrl.RefreshLicenseData;
                    return ctrl;
                }

                // NoLicenseFound falls through to the generic LicenseCtrl, as do all non-touch
                // application types.
                if (status.LicenseStatusInfo.Status != LicenseStatus.NoLicenseFound)
                    return new NoLicenseUfedTouch(getFromUsb);
            }

            var licenseCtrl = new LicenseCtrl();

            licenseCtrl.Init(licenseModel, true);
            licenseCtrl.LicenseGranted += licenseCtrl1_LicenseGranted;

            // need to set width by hand, otherwise the control will have width 150 (not readable)
            licenseCtrl.Width = 700;
            return licenseCtrl;
        }

        private void CloseByExpiredStatus()
        {
            IsLicenseGranted = true;
            Close();
        }

        /// <summary>
        /// If the sender is not a LicenseCtrl, UsedContinueButton keeps its false default but the
        /// dialog still closes as granted.
        /// </summary>
        private void licenseCtrl1_LicenseGranted(object sender, EventArgs e)
        {
            IsLicenseGranted = true;
            var ctrl = sender as LicenseCtrl;
            if (ctrl != null)
                UsedContinueButton = ctrl.UsedContinueButton;
            Close();
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);

            var me = e as MouseEventArgs;
            if (me == null)
                return;

            var pt = me.Location;

            // A click in the top 54 pixels and the rightmost sixth shuts the whole WPF application
            // down; for Width 900 the threshold is 900/6*5 = 750, so X must exceed 750.
            if (pt.Y < 54)
            {
                if (me.Location.X > Width / 6 * 5)
                {
                    System.Windows.Application.Current.Shutdown();
                }
            }
        }

        #endregion //Ctrl

        #region Restart

        private void ShowRestartDialog()
        {
            Trace.Assert(_model.RestartPending, "RestartPending is false, but ShowRestartDialog is called");
            // show message "Restarting the device, please wait..."
            ShowRestartDialogNow();
        }

        void ShowRestartDialogNow()
        {
            App.IsRestartPending = true;
            var restartDlg = GetRestartDialog();
            restartDlg.ShowDialog(App.MainWindow.DialogContainer);
        }

        /// <summary>
        /// Returns only the confirmation box; closing it starts the restart and then opens the wait
        /// box, which ignores button clicks so the user cannot dismiss it while the application
        /// goes down.
        /// </summary>
        public MessageBoxDialog GetRestartDialog()
        {
            App.IsRestartPending = true;

            var waitRestartDlg = new MessageBoxDialog
            {
                IgnoreButtonClick = true,
                Caption = Strings.PageRestartTheApplication_RestartingNow,
                Message = Strings.PageRestartTheApplication_PleaseWaitRestarting,
                Dock = DockStyle.Fill
            };

            var confirmAuthDevRemoveDlg = new MessageBoxDialog
            {
                Caption = Strings.LicenceCtrl_RestartRequired,
                Message = Strings.LicenseControl_LicenseRetrievedSuccessfully_RestartRequired,
                Dock = DockStyle.Fill
            };

            confirmAuthDevRemoveDlg.Closed += (sender, ligthboxDialog) =>
            {
                App.RestartTheApplication();

                waitRestartDlg.ShowDialog(App.MainWindow.DialogContainer);
            };

            return confirmAuthDevRemoveDlg;
        }

        /// <summary>
        /// A failure while showing the error box is logged and swallowed, so a model error never
        /// throws out of OnModelChanged.
        /// </summary>
        private void ShowError(string caption, string message)
        {
            var errorDialog = new MessageBoxDialog
            {
                Caption = caption,
                Message = message,
                Dock = DockStyle.Fill 
            };
            try
            {
                errorDialog.ShowDialog(App.MainWindow.DialogContainer);
            }
            catch (Exception ex)
            {
                mLog.Error("errorDialog.ShowDialog(form) error", ex);
            }
        }

        #endregion //Restart

        public override void ShowDialog(Control parent)
        {
            base.ShowDialog(parent);
        }

        protected override void OnClose()
        {
            base.OnClose();
        }

        /// <summary>
        /// Lets the owner ask the hosted multi-license form to reload its data, for example after a
        /// license change made elsewhere.
        /// </summary>
        public void RefreshLicenseStatus()
        {
            if (_refreshLicenseControl != null)
                _refreshLicenseControl();
        }

        #region Designer

        private IContainer components;
        private RoundedDialog roundedDialog1;
        private Label labelTitle;
        private LicenseCtrl licenseCtrl1;
        private DoubleBufferedPanel panelLicenseCtrlPlaceHolder;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the designer layout; sizes and positions come from the resource file, and layout
        /// stays suspended until every child has been added.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(NoLicenseDialog));
            roundedDialog1 = new RoundedDialog();
            panelLicenseCtrlPlaceHolder = new DoubleBufferedPanel();
            labelTitle = new Label();
            licenseCtrl1 = new LicenseCtrl();
            roundedDialog1.SuspendLayout();
            panelLicenseCtrlPlaceHolder.SuspendLayout();
            SuspendLayout();

            // roundedDialog1
            resources.ApplyResources(roundedDialog1, "roundedDialog1");
            roundedDialog1.ContentBackColor = Color.White;
            roundedDialog1.Controls.Add(panelLicenseCtrlPlaceHolder);
            roundedDialog1.Name = "roundedDialog1";
            roundedDialog1.RoundedCornerRadius = 20;
            roundedDialog1.TitleBackColor = Color.WhiteSmoke;
            roundedDialog1.TitleHeight = 40;

            // panelLicenseCtrlPlaceHolder
            resources.ApplyResources(panelLicenseCtrlPlaceHolder, "panelLicenseCtrlPlaceHolder");
            panelLicenseCtrlPlaceHolder.Controls.Add(licenseCtrl1);
            panelLicenseCtrlPlaceHolder.Controls.Add(labelTitle);
            panelLicenseCtrlPlaceHolder.Name = "panelLicenseCtrlPlaceHolder";

            // labelTitle
            resources.ApplyResources(labelTitle, "labelTitle");
            labelTitle.Name = "labelTitle";

            // licenseCtrl1
            resources.ApplyResources(licenseCtrl1, "licenseCtrl1");
            licenseCtrl1.BackColor = Color.Transparent;
            licenseCtrl1.ForeColor = SystemColors.ActiveCaption;
            licenseCtrl1.Name = "licenseCtrl1";
            licenseCtrl1.UsedContinueButton = false;

            // NoLicenseDialog
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.None;
            Controls.Add(roundedDialog1);
            Name = "NoLicenseDialog";
            roundedDialog1.ResumeLayout(false);
            panelLicenseCtrlPlaceHolder.ResumeLayout(false);
            panelLicenseCtrlPlaceHolder.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion //Designer

        /// <summary>
        /// Shared by all instances; used only to record failures to show the error box.
        /// </summary>
        static readonly ILog mLog = LogManager.GetLogger(typeof(NoLicenseDialog));
    }
}
