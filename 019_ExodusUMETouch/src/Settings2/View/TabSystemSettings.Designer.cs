namespace Exodus.UMETouch.Settings2.View
{
	using Zalvetor.Exodus.UI.Controls;
	
	partial class TabSystemSettings
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TabSystemSettings));
			this.lblReportTo = new System.Windows.Forms.Label();
			this.lblWifiStatusPrefix = new System.Windows.Forms.Label();
			this.lblWifiStatus = new System.Windows.Forms.Label();
			this.lblUnitDateTimeCaption = new System.Windows.Forms.Label();
			this.lblUnitDateTime = new System.Windows.Forms.Label();
			this.checkBoxMuteWindowsAudio = new System.Windows.Forms.CheckBox();
			this.checkBoxPlayNotificationSounds = new System.Windows.Forms.CheckBox();
			this.checkBoxDisableScreensaver = new System.Windows.Forms.CheckBox();
			this.checkBoxEnableBluetooth = new System.Windows.Forms.CheckBox();
			this.lblUlgLogsLevel = new System.Windows.Forms.Label();
			this.tableMain = new System.Windows.Forms.TableLayoutPanel();
			this.btnExtractApplicationLogs = new ExodusButton();
			this.btnSetUnitDateTime = new ExodusButton();
			this.btnWifiSettings = new ExodusButton();
			this.btnDisplayMode = new ExodusButton();
			this.ddlReportingClient = new Exodus.UMETouch.ExodusDropdown();
			this.ddlChannelTraceLevel = new Exodus.UMETouch.ExodusDropdown();
			this.btnMapUsbPorts = new ExodusButton();
			this.exodusButtonSystemInformation = new ExodusButton();
			this.btnTransferCounter = new ExodusButton();
			this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
			this.tableMain.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblReportTo
			// 
			resources.ApplyResources(this.lblReportTo, "lblReportTo");
			this.lblReportTo.Name = "lblReportTo";
			// 
			// lblWifiStatusPrefix
			// 
			resources.ApplyResources(this.lblWifiStatusPrefix, "lblWifiStatusPrefix");
			this.lblWifiStatusPrefix.Name = "lblWifiStatusPrefix";
			// 
			// lblWifiStatus
			// 
			resources.ApplyResources(this.lblWifiStatus, "lblWifiStatus");
			this.lblWifiStatus.Name = "lblWifiStatus";
			// 
			// lblUnitDateTimeCaption
			// 
			resources.ApplyResources(this.lblUnitDateTimeCaption, "lblUnitDateTimeCaption");
			this.lblUnitDateTimeCaption.Name = "lblUnitDateTimeCaption";
			// 
			// lblUnitDateTime
			// 
			resources.ApplyResources(this.lblUnitDateTime, "lblUnitDateTime");
			this.lblUnitDateTime.Name = "lblUnitDateTime";
			// 
			// checkBoxMuteWindowsAudio
			// 
			resources.ApplyResources(this.checkBoxMuteWindowsAudio, "checkBoxMuteWindowsAudio");
			this.checkBoxMuteWindowsAudio.Name = "checkBoxMuteWindowsAudio";
			this.checkBoxMuteWindowsAudio.UseVisualStyleBackColor = true;
			// 
			// checkBoxPlayNotificationSounds
			// 
			resources.ApplyResources(this.checkBoxPlayNotificationSounds, "checkBoxPlayNotificationSounds");
			this.checkBoxPlayNotificationSounds.Name = "checkBoxPlayNotificationSounds";
			this.checkBoxPlayNotificationSounds.UseVisualStyleBackColor = true;
			// 
			// checkBoxDisableScreensaver
			// 
			resources.ApplyResources(this.checkBoxDisableScreensaver, "checkBoxDisableScreensaver");
			this.checkBoxDisableScreensaver.Name = "checkBoxDisableScreensaver";
			this.checkBoxDisableScreensaver.UseVisualStyleBackColor = true;
			// 
			// checkBoxEnableBluetooth
			// 
			resources.ApplyResources(this.checkBoxEnableBluetooth, "checkBoxEnableBluetooth");
			this.checkBoxEnableBluetooth.Name = "checkBoxEnableBluetooth";
			this.checkBoxEnableBluetooth.UseVisualStyleBackColor = true;
			// 
			// lblUlgLogsLevel
			// 
			resources.ApplyResources(this.lblUlgLogsLevel, "lblUlgLogsLevel");
			this.lblUlgLogsLevel.Name = "lblUlgLogsLevel";
			// 
			// tableMain
			// 
			resources.ApplyResources(this.tableMain, "tableMain");
			this.tableMain.Controls.Add(this.checkBoxEnableBluetooth, 0, 5);
			this.tableMain.Controls.Add(this.lblUlgLogsLevel, 0, 8);
			this.tableMain.Controls.Add(this.checkBoxDisableScreensaver, 0, 4);
			this.tableMain.Controls.Add(this.lblReportTo, 0, 6);
			this.tableMain.Controls.Add(this.checkBoxPlayNotificationSounds, 0, 3);
			this.tableMain.Controls.Add(this.checkBoxMuteWindowsAudio, 0, 2);
			this.tableMain.Controls.Add(this.lblUnitDateTimeCaption, 0, 0);
			this.tableMain.Controls.Add(this.lblWifiStatusPrefix, 0, 1);
			this.tableMain.Controls.Add(this.btnExtractApplicationLogs, 1, 11);
			this.tableMain.Controls.Add(this.btnSetUnitDateTime, 2, 0);
			this.tableMain.Controls.Add(this.btnWifiSettings, 2, 1);
			this.tableMain.Controls.Add(this.btnDisplayMode, 2, 2);
			this.tableMain.Controls.Add(this.lblUnitDateTime, 1, 0);
			this.tableMain.Controls.Add(this.lblWifiStatus, 1, 1);
			this.tableMain.Controls.Add(this.ddlReportingClient, 1, 6);
			this.tableMain.Controls.Add(this.ddlChannelTraceLevel, 1, 8);
			this.tableMain.Controls.Add(this.btnMapUsbPorts, 2, 3);
			this.tableMain.Controls.Add(this.exodusButtonSystemInformation, 0, 11);
			this.tableMain.Controls.Add(this.btnTransferCounter, 2, 11);
			this.tableMain.Name = "tableMain";
			// 
			// btnExtractApplicationLogs
			// 
			resources.ApplyResources(this.btnExtractApplicationLogs, "btnExtractApplicationLogs");
			this.btnExtractApplicationLogs.Name = "btnExtractApplicationLogs";
			// 
			// btnSetUnitDateTime
			// 
			resources.ApplyResources(this.btnSetUnitDateTime, "btnSetUnitDateTime");
			this.btnSetUnitDateTime.Name = "btnSetUnitDateTime";
			// 
			// btnWifiSettings
			// 
			resources.ApplyResources(this.btnWifiSettings, "btnWifiSettings");
			this.btnWifiSettings.Name = "btnWifiSettings";
			this.btnWifiSettings.Click += new System.EventHandler(this.btnWifiSettings_Click);
			// 
			// btnDisplayMode
			// 
			resources.ApplyResources(this.btnDisplayMode, "btnDisplayMode");
			this.btnDisplayMode.Name = "btnDisplayMode";
			this.btnDisplayMode.Click += new System.EventHandler(this.btnDisplayMode_Click);
			// 
			// ddlReportingClient
			// 
			resources.ApplyResources(this.ddlReportingClient, "ddlReportingClient");
			this.ddlReportingClient.MinimumSize = new System.Drawing.Size(0, 35);
			this.ddlReportingClient.Name = "ddlReportingClient";
			this.ddlReportingClient.PressedButtonImage = null;
			this.ddlReportingClient.ReleasedButtonImage = null;
			this.ddlReportingClient.SelectedBadgeLocation = new System.Drawing.Point(0, 0);
			this.ddlReportingClient.SelectedItem = null;
			// 
			// ddlChannelTraceLevel
			// 
			resources.ApplyResources(this.ddlChannelTraceLevel, "ddlChannelTraceLevel");
			this.ddlChannelTraceLevel.MinimumSize = new System.Drawing.Size(0, 35);
			this.ddlChannelTraceLevel.Name = "ddlChannelTraceLevel";
			this.ddlChannelTraceLevel.PressedButtonImage = null;
			this.ddlChannelTraceLevel.ReleasedButtonImage = null;
			this.ddlChannelTraceLevel.SelectedBadgeLocation = new System.Drawing.Point(0, 0);
			this.ddlChannelTraceLevel.SelectedItem = null;
			// 
			// btnMapUsbPorts
			// 
			resources.ApplyResources(this.btnMapUsbPorts, "btnMapUsbPorts");
			this.btnMapUsbPorts.Name = "btnMapUsbPorts";
			this.btnMapUsbPorts.Click += new System.EventHandler(this.btnMapUsbPorts_Click);
			// 
			// exodusButtonSystemInformation
			// 
			resources.ApplyResources(this.exodusButtonSystemInformation, "exodusButtonSystemInformation");
			this.exodusButtonSystemInformation.Name = "exodusButtonSystemInformation";
			this.exodusButtonSystemInformation.Click += new System.EventHandler(this.exodusButtonSystemInformation_Click);
			// 
			// btnTransferCounter
			// 
			resources.ApplyResources(this.btnTransferCounter, "btnTransferCounter");
			this.btnTransferCounter.Name = "btnTransferCounter";
			this.btnTransferCounter.Click += new System.EventHandler(this.btnTransferCounter_Click);
			// 
			// TabSystemSettings
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.tableMain);
			this.Name = "TabSystemSettings";
			this.tableMain.ResumeLayout(false);
			this.tableMain.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
		private ExodusButton btnWifiSettings;
		private ExodusButton btnSetUnitDateTime;
		private System.Windows.Forms.Label lblWifiStatus;
		private System.Windows.Forms.Label lblUnitDateTimeCaption;
		private System.Windows.Forms.Label lblUnitDateTime;
		private System.Windows.Forms.CheckBox checkBoxPlayNotificationSounds;
		private System.Windows.Forms.CheckBox checkBoxDisableScreensaver;
		private System.Windows.Forms.CheckBox checkBoxEnableBluetooth;
		private System.Windows.Forms.Label lblWifiStatusPrefix;
		private System.Windows.Forms.CheckBox checkBoxMuteWindowsAudio;
		private System.Windows.Forms.Label lblReportTo;
		private Exodus.UMETouch.ExodusDropdown ddlReportingClient;
		private System.Windows.Forms.Label lblUlgLogsLevel;
		private Exodus.UMETouch.ExodusDropdown ddlChannelTraceLevel;
		private ExodusButton btnExtractApplicationLogs;
		private System.Windows.Forms.TableLayoutPanel tableMain;
		private ExodusButton btnMapUsbPorts;
		private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
		private ExodusButton exodusButtonSystemInformation;
		private ExodusButton btnTransferCounter;
		private ExodusButton btnDisplayMode;
	}
}
