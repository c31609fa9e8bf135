/*
 * A settings panel that shows the licence status from a LicenseSettings model and lets the user
 * fetch a licence from the web or USB after the agreement step. InitLicenseControl must run first:
 * it binds the model, fills the label, sets whether the web button is enabled and subscribes to
 * Changed. Each change is moved onto the UI thread and refreshes the status. It then either starts
 * the restart flow when RestartPending is set or shows the model's ErrorMsg.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using Exodus.UMETouch.Helpers;
using Exodus.UMETouch.Settings2.Model;

namespace Exodus.UMETouch.Controls
{
	public class LicenseControl2 : UserControl
	{
		private LicenseSettings _licenseModel = null;
		private IContainer components;
		private TableLayoutPanel tableMain;
		private Label labelLicenseStatus;
		private Zalvetor.Exodus.UI.Controls.ExodusButton btnFromUsb;
		private GroupBox groupBoxLicense;
		private Zalvetor.Exodus.UI.Controls.ExodusButton btnFromWeb;
		private Label lblGetLicenseFrom_Caption;

		private LicenseSettings LicenseModel
		{
			get
			{
				Trace.Assert(_licenseModel != null, "license model not  initialized");
				return _licenseModel;
			}
		}

		public LicenseControl2()
		{
			this.InitializeComponent();
		}

        
		public void InitLicenseControl(LicenseSettings licenseModel)
		{
			// Cause the window handle to be created, not doing it here might result in UI thread
			// being suspended while the handle is lazily created from another thread (in the licenseModel.Changed below)
			var handle = this.Handle;

			_licenseModel = licenseModel;
			this.labelLicenseStatus.Text = _licenseModel.Value.StatusText;
            btnFromWeb.Enabled = licenseModel.BtnUpdateFromWebEnabled;

			// Each call adds another subscription, so calling InitLicenseControl twice would run
			// OnModelChanged twice for every change.
			LicenseModel.Changed += () => this.OnModelChanged(_licenseModel);
		}

		private void OnModelChanged(LicenseSettings model)
		{
			// InvokeRequired reports true only once the handle exists, which is why
			// InitLicenseControl forces its creation; BeginInvoke queues the same call on the UI
			// thread and returns without waiting.
			if (this.InvokeRequired)
			{
                Action action = () => OnModelChanged(model);
                this.BeginInvoke(action);
				return;
			}

			this.labelLicenseStatus.Text = _licenseModel.Value.StatusText;

			if (_licenseModel.RestartPending)
			{
				// Application restart is needed because the logo list is cached at application startup for performance issue.
				ShowRestartDialog();
			}
			else
			{
				// Any change without a pending restart is treated as a failure and shows ErrorMsg.
				ShowErrorDialog(Strings.License_Caption_Error, _licenseModel.ErrorMsg);
			}
		}

		private void ShowRestartDialog()
		{
			Trace.Assert(_licenseModel.RestartPending, "RestartPending is false, but ShowRestartDialog is called");

			// let app know that it cannot close without restart
			App.IsRestartPending = true;

			// display "Application Shuting Down" message box  and disable main form
			var waitRestartDlg = new MessageBoxDialog
			{
				IgnoreButtonClick = true,
				Caption = Strings.PageRestartTheApplication_RestartingNow,
				Message = Strings.PageRestartTheApplication_PleaseWaitRestarting,
				Dock = DockStyle.Fill
			};


			// create a closed event callback that issues app restart command
			var restartDlg = new MessageBoxDialog
			{
                Caption = Strings.LicenceCtrl_RestartRequired,
				Message = Strings.LicenseControl_LicenseRetrievedSuccessfully_RestartRequired,
				Dock = DockStyle.Fill
			};


			// The restart is requested only after the user closes this dialog, and the
			// button-ignoring wait dialog is shown after that request.
			restartDlg.Closed += (sender, ligthboxDialog) =>
				{
					App.RestartTheApplication();
					waitRestartDlg.ShowDialog(App.MainWindow.DialogContainer);
				};

			restartDlg.ShowDialog(App.MainWindow.DialogContainer);
		}

		private void btnFromWeb_Click(object sender, EventArgs e)
		{
			// The fetch is handed to the agreement helper as a callback; this handler shows no
			// result, and any outcome reaches the screen only through OnModelChanged.
			LicenseAgreementHelper.OpenUFEDLicenseAgreement(() =>
				{
					_licenseModel.GetFromWeb();
				});
		}

		private void btnFromUsb_Click(object sender, EventArgs e)
		{
			LicenseAgreementHelper.OpenUFEDLicenseAgreement(()=> 
				{ 
					_licenseModel.GetFromUsb();
				});
		}

		private void ShowErrorDialog(string caption, string message)
		{
			var errorDialog = new MessageBoxDialog
			{
				Caption = caption,
				Message = message,
				Dock = DockStyle.Fill
			};

			errorDialog.ShowDialog(App.MainWindow.DialogContainer);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(LicenseControl2));
			this.tableMain = new System.Windows.Forms.TableLayoutPanel();
			this.labelLicenseStatus = new System.Windows.Forms.Label();
			this.lblGetLicenseFrom_Caption = new System.Windows.Forms.Label();
			this.btnFromWeb = new Zalvetor.Exodus.UI.Controls.ExodusButton();
			this.btnFromUsb = new Zalvetor.Exodus.UI.Controls.ExodusButton();
			this.groupBoxLicense = new System.Windows.Forms.GroupBox();
			this.tableMain.SuspendLayout();
			this.groupBoxLicense.SuspendLayout();
			this.SuspendLayout();
			// 
			// tableMain
			// 
			resources.ApplyResources(this.tableMain, "tableMain");
			this.tableMain.Controls.Add(this.labelLicenseStatus, 0, 0);
			this.tableMain.Controls.Add(this.lblGetLicenseFrom_Caption, 0, 2);
			this.tableMain.Controls.Add(this.btnFromWeb, 1, 2);
			this.tableMain.Controls.Add(this.btnFromUsb, 2, 2);
			this.tableMain.Name = "tableMain";
			// 
			// labelLicenseStatus
			// 
			resources.ApplyResources(this.labelLicenseStatus, "labelLicenseStatus");
			this.tableMain.SetColumnSpan(this.labelLicenseStatus, 3);
			this.labelLicenseStatus.Font = TouchUI.Default.MessageText;
			this.labelLicenseStatus.Name = "labelLicenseStatus";
			// 
			// lblGetLicenseFrom_Caption
			// 
			resources.ApplyResources(this.lblGetLicenseFrom_Caption, "lblGetLicenseFrom_Caption");
			this.lblGetLicenseFrom_Caption.Font = TouchUI.Default.MessageText;
			this.lblGetLicenseFrom_Caption.Name = "lblGetLicenseFrom_Caption";
			// 
			// btnFromWeb
			// 
			resources.ApplyResources(this.btnFromWeb, "btnFromWeb");
			this.btnFromWeb.MinimumSize = new System.Drawing.Size(100, 0);
			this.btnFromWeb.Name = "btnFromWeb";
			this.btnFromWeb.Click += new System.EventHandler(this.btnFromWeb_Click);
			// 
			// btnFromUsb
			// 
			resources.ApplyResources(this.btnFromUsb, "btnFromUsb");
			this.btnFromUsb.MinimumSize = new System.Drawing.Size(100, 0);
			this.btnFromUsb.Name = "btnFromUsb";
			this.btnFromUsb.Click += new System.EventHandler(this.btnFromUsb_Click);
			// 
			// groupBoxLicense
			// 
			resources.ApplyResources(this.groupBoxLicense, "groupBoxLicense");
			this.groupBoxLicense.Controls.Add(this.tableMain);
			this.groupBoxLicense.Font = TouchUI.Default.Titles;
			this.groupBoxLicense.Name = "groupBoxLicense";
			this.groupBoxLicense.TabStop = false;
			// 
			// LicenseControl2
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.Controls.Add(this.groupBoxLicense);
			this.Name = "LicenseControl2";
			this.tableMain.ResumeLayout(false);
			this.tableMain.PerformLayout();
			this.groupBoxLicense.ResumeLayout(false);
			this.groupBoxLicense.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
