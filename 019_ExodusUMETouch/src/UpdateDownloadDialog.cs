/*
 * Shows a dialog that downloads one update package and reports its progress. The constructor
 * builds an UpdateDownloader from the manifest and subscribes to its progress, finish and failure
 * events. OnLoad then either refuses to start because the license has expired or starts the
 * download. Progress and failure events may arrive off the UI thread, so they are re-posted with
 * BeginInvoke. Progress handling keeps the last sample time and position in fields, so it can
 * compute a rate and time left between calls. The Cancel button and every close abort the
 * downloader, and errors are shown in a message dialog owned by the main container.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Exodus.Core;
using Exodus.Core.Helpers;
using Exodus.Core.Update;
using Exodus.Core.Update.Contracts;
using System.ComponentModel;
using System.Diagnostics;
using Exodus.UMETouch.Properties;
using log4net;
using PackageInstaller;
using Exodus.Types;
using Exodus.Connector;
using Zalvetor.Exodus.UI.Controls;
namespace Exodus.UMETouch
{
	/// <summary>
	/// Summary description for UpdateDownloadDialog.
	/// </summary>
	public class UpdateDownloadDialog : Form
	{
		private readonly UpdateManifest	updateMf		= null;
		private readonly UpdateDownloader	downloader		= null;
        /// <summary>
        /// Owner for error dialogs. ShowError asserts that it is set.
        /// </summary>
        private Control _mainContainer = null;

		/// <summary>
		/// Baseline of the last rate sample. DateTime.MinValue means no sample has been taken yet,
		/// so the next progress call only records a baseline.
		/// </summary>
		DateTime previousProgressTime		= DateTime.MinValue;
		long previousProgressPosition		= 0;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label labelAction;
		private System.Windows.Forms.Label labelAnimation;
		private System.Windows.Forms.ProgressBar progressBar;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Label labelProgress;
		private static readonly ILog mLog = LogManager.GetLogger(typeof(UpdateDownloadDialog));

		public UpdateDownloadDialog(Control mainContainer, UpdateManifest updateMf)
		{
			InitializeComponent();
            // Keeps this dialog on the same z-level as the main window, so it is not hidden behind
            // a topmost main window.
            TopMost = App.MainWindow.Topmost;
			_mainContainer = mainContainer;

			this.updateMf 	= updateMf;
			// One downloader per dialog. Its handlers are attached here, before OnLoad calls
			// Start, so no early event is missed.
			downloader 		= new UpdateDownloader(updateMf);

			downloader.DownloadFailed += downloader_DownloadFailed;
			downloader.DownloadFinished += downloader_DownloadFinished;
			downloader.DownloadProgress += downloader_DownloadProgress;

			// A null manifest gives an empty version string in the label instead of throwing here.
			labelAction.Text = String.Format(Strings.UpdateDownloadDialog_labelAction, 
				(object)updateMf != null ? updateMf.updateVersionString : string.Empty, 
				App.GetApplicationName());
			labelProgress.Text = String.Empty;

            if (Settings.Default.HideID)
            {
                // With HideID set, a fixed prefix word is removed from the formatted action text.
                labelAction.Text = labelAction.Text.Replace("Zalvetor ", "");
            }

			mLog.Info("UpdateDownloadDialog.UpdateDownloadDialog");
		}

		private void UpdateDownloadDialog_FormClosing(object sender, FormClosingEventArgs e)
		{
			mLog.Info("UpdateDownloadDialog_FormClosing");
			if (e.CloseReason == CloseReason.UserClosing)
				e.Cancel = true;
		}

		private static bool IsUserAdministrator()
		{
			try
			{
				System.Security.Principal.WindowsIdentity curUser = System.Security.Principal.WindowsIdentity.GetCurrent();
				System.Security.Principal.WindowsPrincipal currentPrincipal = new System.Security.Principal.WindowsPrincipal(curUser);
				return currentPrincipal.IsInRole(System.Security.Principal.WindowsBuiltInRole.Administrator);
			}
			catch (System.UnauthorizedAccessException)
			{
				return false;
			}
		}

		private void downloader_DownloadProgress(long position, long length)
		{
            if (!InvokeRequired)
            {

                // The bar is updated only when the total is known and the position has not passed
                // it. An unknown length leaves the bar unchanged.
                if (length > 0 && length >= position)
                {
                    progressBar.Maximum = (int)length;
                    progressBar.Value = (int)position;
                }

                DateTime now = DateTime.Now;
                // Rates are measured against the stored baseline. The first call only stores one.
                if (previousProgressTime != DateTime.MinValue)
                {
                    TimeSpan elapsed = now - previousProgressTime;
                    // Time must have passed, at least one second (to dump rendering overhead), progress must be there
                    if (elapsed.TotalSeconds > 1)
                    {
                        // Calculations
                        double tBytesPerSec = (position - previousProgressPosition) / elapsed.TotalSeconds;
                        // KB here means 1024 bytes. Above 10 KB/s the rate is truncated to a whole
                        // number, for example 12.7 gives "12". At or below 10 KB/s it shows one
                        // decimal, for example 3.46 gives "3.5".
                        double tKBytesPerSec = tBytesPerSec / 1024;
                        string tKBytesPerSecStr = tKBytesPerSec > 10 ? Math.Floor(tKBytesPerSec).ToString("0") : tKBytesPerSec.ToString("0.0");

                        if (length > 0 && tBytesPerSec > 0)
                        {
                            // Some calcs
                            long tBytesLeft = length - position;
                            // Time left is the remaining bytes divided by the rate, truncated. For
                            // example, 600000 bytes left at 5000 B/s gives 120 s, which is shown
                            // as 2 minutes.
                            int tSecondsLeft = (int)(tBytesLeft / tBytesPerSec);
                            string tLeftTimeStr;
                            // 120 s and up shows n minutes, 60 to 119 s shows one minute, 2 to 59
                            // s shows n seconds, and anything under 2 s shows one second.
                            if (tSecondsLeft >= 60)
                            {
                                int tMinutesLeft = tSecondsLeft / 60;
                                if (tMinutesLeft >= 2)
                                    tLeftTimeStr = String.Format(Strings.UpdateDownloadDialog_nMinutes, tMinutesLeft);
                                else
                                    tLeftTimeStr = Strings.UpdateDownloadDialog_1Minute;
                            }
                            else if (tSecondsLeft >= 2)
                                tLeftTimeStr = String.Format(Strings.UpdateDownloadDialog_nSeconds, tSecondsLeft);
                            else
                                tLeftTimeStr = Strings.UpdateDownloadDialog_1Second;

                            // Update label
                            labelProgress.Text = String.Format(Strings.UpdateDownloadDialog_timeLeftAtRate, tLeftTimeStr, tKBytesPerSecStr);
                        }
                        else
                            labelProgress.Text = String.Format(Strings.UpdateDownloadDialog_unknownTimeLeftAtRate, tKBytesPerSecStr);

                        // The baseline moves only when a rate was shown, so each rate covers more
                        // than one second of transfer.
                        previousProgressTime = now;
                        previousProgressPosition = position;
                    }
                }
                else
                {
                    previousProgressTime = now;
                    previousProgressPosition = position;
                }
            }
            else
            {
                this.BeginInvoke(new UpdateDownloader.DownloadProgressHandler(downloader_DownloadProgress), new object[] { position, length });
            }

		}

		private void downloader_DownloadFinished(TimeSpan downloadDuration)
		{
			mLog.Info("downloader_DownloadFinished");

            // OK is set before the install starts and before the dialog closes, so the caller sees
            // a successful download.
            DialogResult = DialogResult.OK;


			string ext = Path.GetExtension(downloader.DownloadPath);

			// Only a .cpkg download starts the installation. Any other extension just closes the
			// dialog.
			if (string.Equals(ext, ".cpkg", StringComparison.InvariantCultureIgnoreCase))
			{
				InstallationHelper.InitInstallationProcess(new FileInfo(downloader.DownloadPath), PackageSource.Http, downloadDuration);
			}

            // Close is routed through the GUI helper, because this handler is not marshalled with
            // BeginInvoke the way the others are.
            this.GUI(Close);
		}

        private System.Security.SecureString MakeSecureString(string text)
        {
            var secureString = new System.Security.SecureString();
            foreach (var c in text)
            {
                secureString.AppendChar(c);
            }
            return secureString;
        }

		private void downloader_DownloadFailed(Exception ex)
		{
			if (InvokeRequired == false)
			{
                //in OnLoad a call to start is made, this can be too soon if the user hit cancel in the mini update page.
				if (DialogResult != DialogResult.Cancel)
				{
					// A hash mismatch gets its own message. Every other exception gets the generic
					// download-failed text.
					if (ex is UpdateDownloaderInvalidHashException)
						ShowError(DataSource.GetString(StringId.ktaPackageUpdateDownloadDownloadFailedTitlePopupMessage), Strings.UpdateDownloadDialog_invalidHash);
					else
						ShowError(DataSource.GetString(StringId.ktaPackageUpdateDownloadDownloadFailedTitlePopupMessage), Strings.UpdateDownloadDialog_downloadFailed);
					mLog.ErrorFormat("Download failed: {0}", ex.ToString());
					// Setting Cancel marks the failure for the caller and also blocks any repeated
					// error popup, through the check above.
					DialogResult = DialogResult.Cancel;
				}
			}
			else
			{
				this.BeginInvoke(new UpdateDownloader.ErrorHandler(downloader_DownloadFailed), ex);
			}
		}

		protected override void OnLoad(EventArgs e)
		{
			try
			{
				// With an expired license the download never starts. Cancel is set before the
				// error popup is shown.
				if (LicenseHandler.Instance.Expired )
				{
					DialogResult = DialogResult.Cancel;
					ShowError(Strings.Package_Caption, Strings.Package_Message_Expired );
				}
				else
				{
					downloader.Start();
				}
			}
			catch (Exception ex)
			{
				// Start failures are reported with the exception's message and end the dialog with
				// Cancel.
				ShowError(DataSource.GetString(StringId.ktaPackageUpdateDownloadDownloadFailedTitlePopupMessage), 
                    string.Format(Strings.UpdateDownloadDialog_unableToStartDownload, ExceptionHelper.GetMessage(ex)));
				DialogResult = DialogResult.Cancel;
			}
			// The base OnLoad runs last, so Load subscribers see the download already started or
			// the dialog already cancelled.
			base.OnLoad (e);
		}

		public void ShowError(string caption, string errorMessage)
		{
			// The message dialog fills its owner instead of floating as a separate window.
			var dlg = new MessageBoxDialog // in most cases no WinForm exists
			{
				Caption = caption,
				Message = errorMessage,
				Dock = DockStyle.Fill
			};

            Trace.Assert(_mainContainer != null, "UpdateDownloadDialog.ShowError - _mainContainer is null");
            dlg.ShowDialog(_mainContainer);
		}

		private void buttonCancel_Click(object sender, EventArgs e)
		{
			CancelDownload();
		}

		protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
		{
			// Every close path except a finished download, not just the Cancel button, aborts the
			// downloader before the form's closing logic runs.
			if (DialogResult != DialogResult.OK)
				CancelDownload();
			base.OnClosing(e);
		}

		/// <summary>
		/// This method is public, so the owner can stop the download from outside. It aborts the
		/// transfer and marks the result as Cancel.
		/// </summary>
		public void CancelDownload()
		{
			downloader.Abort();
			DialogResult = DialogResult.Cancel;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// Disposes the designer container when it exists. The downloader is not disposed
				// here.
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UpdateDownloadDialog));
			            this.labelAction = new System.Windows.Forms.Label();
			            this.labelAnimation = new System.Windows.Forms.Label();
			            this.progressBar = new System.Windows.Forms.ProgressBar();
			            this.buttonCancel = new System.Windows.Forms.Button();
			            this.labelProgress = new System.Windows.Forms.Label();
			            this.SuspendLayout();
			            // 
			            // labelAction
			            // 
			            resources.ApplyResources(this.labelAction, "labelAction");
			            this.labelAction.Name = "labelAction";
			            // 
			            // labelAnimation
			            // 
			            this.labelAnimation.Image = global::Exodus.UMETouch.Properties.Resources.download_animation;
			            resources.ApplyResources(this.labelAnimation, "labelAnimation");
			            this.labelAnimation.Name = "labelAnimation";
			            // 
			            // progressBar
			            // 
			            resources.ApplyResources(this.progressBar, "progressBar");
			            this.progressBar.Name = "progressBar";
			            // 
			            // buttonCancel
			            // 
			            resources.ApplyResources(this.buttonCancel, "buttonCancel");
			            this.buttonCancel.Name = "buttonCancel";
			            this.buttonCancel.UseVisualStyleBackColor = true;
			            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			            // 
			            // labelProgress
			            // 
			            resources.ApplyResources(this.labelProgress, "labelProgress");
			            this.labelProgress.Name = "labelProgress";
			            // 
			            // UpdateDownloadDialog
			            // 
			            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			            resources.ApplyResources(this, "$this");
			            this.Controls.Add(this.labelProgress);
			            this.Controls.Add(this.buttonCancel);
			            this.Controls.Add(this.progressBar);
			            this.Controls.Add(this.labelAnimation);
			            this.Controls.Add(this.labelAction);
			            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			            this.Name = "UpdateDownloadDialog";
			            this.ShowInTaskbar = false;
			            this.ResumeLayout(false);
			}
		#endregion
	}
}
