/*
 * Settings tab that shows the reporting server and pending-report status, sends or pings on
 * demand, and sets the transaction and day limits. All live behaviour sits behind Init, which runs
 * only outside design mode and only when UrsUpdater.Enabled is true. Init copies the stored limits
 * into local fields, picks the update or ping button text, connects the updater control, and
 * attaches the checkbox handlers last. The stepper buttons keep the local limits in range and
 * write each change straight to UrsUpdater. OnExit must be called before the tab closes to undo
 * what Init connected.
 */
using System;
using System.Drawing;
using System.Windows;
using System.Windows.Forms;
using Exodus.Core;
using Exodus.Connector;
using MessageBox = System.Windows.MessageBox;
using Zalvetor.Exodus.UI.Controls;

namespace Exodus.UMETouch.Controls
{
	/// <summary>
	/// This control is a tab in the settings dialog for setting advanced URS options.
	/// </summary>
	public class UrsReportingCtl : UserControl
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// These mirror UrsUpdater.TransactionsLimit and TimeLimit, but once Init has run they are
		/// never 0: a stored 0 shows as 1, with the limit checkbox unchecked.
		/// </summary>
		private uint _ursTransactionLimit = 0;
		private uint _ursTimeLimit = 0;
		private UrsInfo ursInfo;
		private RoundedPanel roundedPanelUrsServer;
		private Label labelUrsServerName;
		private FlowLayoutPanel ursUpdatePanel;
		private ExodusButton buttonUpdateUrs;
		private CheckBox checkboxUrsTimeLimit;
		private ExodusButton buttonUrsTimeLess;
		private Label labelUrsTimeLimit;
		private ExodusButton buttonUrsTimeMore;
		private Label labelUrsTimeSuffix;
		private CheckBox checkboxUrsTimeDontBugMe;
		private RoundedPanel panelUrsOptionsTransactions;
		private CheckBox checkboxUrsTransactionsLimit;
		private ExodusButton buttonUrsTransactionLess;
		private Label labelUrsTransactionsLimit;
		private ExodusButton buttonUrsTransactionMore;
		private Label labelUrsTransactionsSuffix;
		private CheckBox checkboxUrsTransactionsDontBugMe;
		private Label labelUrsOptions;
		private TableLayoutPanel tableMain;
		private TableLayoutPanel tableTransactions;
		private UrsUpdaterControl ursUpdaterControl;

		/// <summary>
		/// Create a new URS reporting tab.
		/// </summary>
		public UrsReportingCtl()
		{
			InitializeComponent();
			if ( !Zalvetor.Exodus.UI.Controls.Utils.IsDesignMode() )
				Init();
		}

		/// <summary>
		/// If an update or ping is in progress, this shows a notice and returns false so the caller
		/// can refuse to close. Otherwise it undoes Init's connection and checkbox handlers, which
		/// exist only when UrsUpdater is enabled, and returns true.
		/// </summary>
		public Boolean  OnExit()
      {
      if ( ursUpdaterControl.InProgress )
         {
         MessageBox.Show( App.MainWindow, Strings.SettingsDialog_CantExitWhileUrsUpdating, Strings.MessageBox_Caption_Notice, MessageBoxButton.OK );
         return false;
         }
         
      else if (UrsUpdater.Enabled)
         {
	      ursUpdaterControl.DisconnectFromUpdater();
	      // Once detached, later checkbox changes no longer write to UrsUpdater.
	      checkboxUrsTimeDontBugMe.CheckedChanged -= checkboxUrsTimeDontBugMe_CheckedChanged;
	      checkboxUrsTransactionsDontBugMe.CheckedChanged -= checkboxUrsTransactionsDontBugMe_CheckedChanged;
         }
      
      return true;
      }
      
      
		/// <summary>
		/// Intializes the UI data.
		/// </summary>
		private void Init()
		{
			if ( UrsUpdater.Enabled )
			{
				// A stored limit of 0 leaves the checkbox unchecked. For example, 0 gives
				// unchecked, a field of 1 and the label "1"; a stored 12 gives checked, 12 and
				// "12".
				checkboxUrsTransactionsLimit.Checked = ( UrsUpdater.TransactionsLimit != 0 );
				_ursTransactionLimit = (UrsUpdater.TransactionsLimit == 0) ? 1 : UrsUpdater.TransactionsLimit;
				labelUrsTransactionsLimit.Text = _ursTransactionLimit.ToString();

				checkboxUrsTimeLimit.Checked = ( UrsUpdater.TimeLimit != 0 );
				_ursTimeLimit = (UrsUpdater.TimeLimit == 0) ? 1 : UrsUpdater.TimeLimit;
				labelUrsTimeLimit.Text = _ursTimeLimit.ToString();

				labelUrsServerName.Text = string.Format( Strings.SettingsDialog_Urs_ServerName, GenesisIni.ReportsServerName );
				// A positive result from UpdateInformation selects the update text, otherwise the
				// ping text. The click handler decides again from DataSource, not from this text.
				if ( ursInfo.UpdateInformation() > 0 )
					buttonUpdateUrs.Text = Strings.SettingsDialog_Urs_Update;
				else
					buttonUpdateUrs.Text = Strings.SettingsDialog_Urs_Ping;
				ursInfo.EnableStoreAgentIdVisible = true;
				ursInfo.ExtractIMEIVisible = Exodus.Core.Properties.Settings.Default.AllowEdit_ExtractIMEI;
				ursUpdaterControl.ConnectToUpdater();
				// Both outcomes go through UrsUpdateFinished, which refreshes the info and decides
				// whether the button is enabled again.
				ursUpdaterControl.UpdateOrPingSucceeded += () => UrsUpdateFinished( true );
				ursUpdaterControl.UpdateOrPingFailed += () => UrsUpdateFinished( false );

				// These checkboxes are set before their handlers are attached, so loading the
				// stored values does not write them back to UrsUpdater.
				checkboxUrsTransactionsDontBugMe.Checked = UrsUpdater.ExtendTransactionsLimit;
				checkboxUrsTimeDontBugMe.Checked = UrsUpdater.ExtendTimeLimit;
				checkboxUrsTimeDontBugMe.CheckedChanged += checkboxUrsTimeDontBugMe_CheckedChanged;
				checkboxUrsTransactionsDontBugMe.CheckedChanged += checkboxUrsTransactionsDontBugMe_CheckedChanged;
			}
		}
		

		private void checkboxUrsTransactionsDontBugMe_CheckedChanged( object sender, EventArgs e )
		{
			UrsUpdater.ExtendTransactionsLimit = checkboxUrsTransactionsDontBugMe.Checked;
		}

		private void checkboxUrsTimeDontBugMe_CheckedChanged( object sender, EventArgs e )
		{
			UrsUpdater.ExtendTimeLimit = checkboxUrsTimeDontBugMe.Checked;
		}

		private void buttonUpdateUrs_Click( object sender, EventArgs e )
		{
			// The button stays disabled until UrsUpdateFinished runs. Sending versus pinging is
			// chosen from the pending transaction count at click time.
			buttonUpdateUrs.Enabled = false;
			if ( DataSource.GetPendingTransactionsForUrs() > 0 )
				UrsUpdater.Instance.UpdateUrs( true );
			else
				UrsUpdater.Instance.PingUrs( true );
		}

		private void UrsUpdateFinished( bool success )
		{
			ursInfo.UpdateInformation(  );
			// The button is enabled again after either outcome so the user can send, ping or retry.
			buttonUpdateUrs.Enabled = true;
		}

		/// <summary>
		/// The lower bound is 1, so a click at 1 does nothing. Otherwise, 5 becomes 4, is stored in
		/// UrsUpdater at once, the limit checkbox is checked, and the label shows "4".
		/// </summary>
		private void buttonUrsTransactionLess_Click( object sender, EventArgs e )
		{
			if ( _ursTransactionLimit == 1 )
				return;
			_ursTransactionLimit--;
			UrsUpdater.TransactionsLimit = _ursTransactionLimit;
			checkboxUrsTransactionsLimit.Checked = true;
			labelUrsTransactionsLimit.Text = _ursTransactionLimit.ToString();
		}

		private void buttonUrsTransactionMore_Click( object sender, EventArgs e )
		{
			// The upper bound is 300; a click at 300 changes nothing and leaves the checkbox as it
			// is.
			if ( _ursTransactionLimit == 300 )
				return;
			_ursTransactionLimit++;
			UrsUpdater.TransactionsLimit = _ursTransactionLimit;
			checkboxUrsTransactionsLimit.Checked = true;
			labelUrsTransactionsLimit.Text = _ursTransactionLimit.ToString();
		}

		private void buttonUrsTimeLess_Click( object sender, EventArgs e )
		{
			// The lower bound is 1, as with transactions; each step is stored in
			// UrsUpdater.TimeLimit at once.
			if ( _ursTimeLimit == 1 )
				return;
			_ursTimeLimit--;
			UrsUpdater.TimeLimit = _ursTimeLimit;
			checkboxUrsTimeLimit.Checked = true;
			labelUrsTimeLimit.Text = _ursTimeLimit.ToString();
		}

		private void buttonUrsTimeMore_Click( object sender, EventArgs e )
		{
			// The upper bound is 365; 364 becomes 365, and a further click changes nothing.
			if ( _ursTimeLimit == 365 )
				return;
			_ursTimeLimit++;
			UrsUpdater.TimeLimit = _ursTimeLimit;
			checkboxUrsTimeLimit.Checked = true;
			labelUrsTimeLimit.Text = _ursTimeLimit.ToString();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UrsReportingCtl));
			this.tableMain = new System.Windows.Forms.TableLayoutPanel();
			this.labelUrsOptions = new System.Windows.Forms.Label();
			this.ursInfo = new Exodus.UMETouch.UrsInfo();
			this.roundedPanelUrsServer = new Zalvetor.Exodus.UI.Controls.RoundedPanel();
			this.labelUrsServerName = new System.Windows.Forms.Label();
			this.ursUpdatePanel = new System.Windows.Forms.FlowLayoutPanel();
			this.buttonUpdateUrs = new Zalvetor.Exodus.UI.Controls.ExodusButton();
			this.ursUpdaterControl = new Exodus.UMETouch.UrsUpdaterControl();
			this.panelUrsOptionsTransactions = new Zalvetor.Exodus.UI.Controls.RoundedPanel();
			this.tableTransactions = new System.Windows.Forms.TableLayoutPanel();
			this.checkboxUrsTimeDontBugMe = new System.Windows.Forms.CheckBox();
			this.labelUrsTimeSuffix = new System.Windows.Forms.Label();
			this.labelUrsTransactionsSuffix = new System.Windows.Forms.Label();
			this.checkboxUrsTransactionsDontBugMe = new System.Windows.Forms.CheckBox();
			this.buttonUrsTimeMore = new Zalvetor.Exodus.UI.Controls.ExodusButton();
			this.buttonUrsTransactionMore = new Zalvetor.Exodus.UI.Controls.ExodusButton();
			this.labelUrsTimeLimit = new System.Windows.Forms.Label();
			this.labelUrsTransactionsLimit = new System.Windows.Forms.Label();
			this.buttonUrsTimeLess = new Zalvetor.Exodus.UI.Controls.ExodusButton();
			this.buttonUrsTransactionLess = new Zalvetor.Exodus.UI.Controls.ExodusButton();
			this.checkboxUrsTimeLimit = new System.Windows.Forms.CheckBox();
			this.checkboxUrsTransactionsLimit = new System.Windows.Forms.CheckBox();
			this.tableMain.SuspendLayout();
			this.roundedPanelUrsServer.SuspendLayout();
			this.ursUpdatePanel.SuspendLayout();
			this.panelUrsOptionsTransactions.SuspendLayout();
			this.tableTransactions.SuspendLayout();
			this.SuspendLayout();
			// 
			// tableMain
			// 
			resources.ApplyResources(this.tableMain, "tableMain");
			this.tableMain.Controls.Add(this.labelUrsOptions, 0, 0);
			this.tableMain.Controls.Add(this.ursInfo, 0, 1);
			this.tableMain.Controls.Add(this.roundedPanelUrsServer, 0, 2);
			this.tableMain.Controls.Add(this.ursUpdatePanel, 0, 3);
			this.tableMain.Controls.Add(this.panelUrsOptionsTransactions, 0, 4);
			this.tableMain.Name = "tableMain";
			// 
			// labelUrsOptions
			// 
			resources.ApplyResources(this.labelUrsOptions, "labelUrsOptions");
			this.labelUrsOptions.Font = TouchUI.Default.Titles;
			this.labelUrsOptions.Name = "labelUrsOptions";
			// 
			// ursInfo
			// 
			resources.ApplyResources(this.ursInfo, "ursInfo");
			this.ursInfo.BackColor = System.Drawing.Color.Transparent;
			this.ursInfo.ExtractIMEIVisible = false;
			this.ursInfo.MinimumSize = new System.Drawing.Size(400, 90);
			this.ursInfo.Name = "ursInfo";
			// 
			// roundedPanelUrsServer
			// 
			resources.ApplyResources(this.roundedPanelUrsServer, "roundedPanelUrsServer");
			this.roundedPanelUrsServer.Controls.Add(this.labelUrsServerName);
			this.roundedPanelUrsServer.Name = "roundedPanelUrsServer";
			this.roundedPanelUrsServer.RoundedCornerBackColor = System.Drawing.Color.Gainsboro;
			this.roundedPanelUrsServer.RoundedCornerRadius = 10;
			// 
			// labelUrsServerName
			// 
			resources.ApplyResources(this.labelUrsServerName, "labelUrsServerName");
			this.labelUrsServerName.Font = TouchUI.Default.MessageText;
			this.labelUrsServerName.Name = "labelUrsServerName";
			// 
			// ursUpdatePanel
			// 
			resources.ApplyResources(this.ursUpdatePanel, "ursUpdatePanel");
			this.ursUpdatePanel.Controls.Add(this.buttonUpdateUrs);
			this.ursUpdatePanel.Controls.Add(this.ursUpdaterControl);
			this.ursUpdatePanel.Name = "ursUpdatePanel";
			// 
			// buttonUpdateUrs
			// 
			resources.ApplyResources(this.buttonUpdateUrs, "buttonUpdateUrs");
			this.buttonUpdateUrs.Name = "buttonUpdateUrs";
			this.buttonUpdateUrs.Click += new System.EventHandler(this.buttonUpdateUrs_Click);
			// 
			// ursUpdaterControl
			// 
			resources.ApplyResources(this.ursUpdaterControl, "ursUpdaterControl");
			this.ursUpdaterControl.BackColor = System.Drawing.Color.Transparent;
			this.ursUpdaterControl.Name = "ursUpdaterControl";
			// 
			// panelUrsOptionsTransactions
			// 
			resources.ApplyResources(this.panelUrsOptionsTransactions, "panelUrsOptionsTransactions");
			this.panelUrsOptionsTransactions.Controls.Add(this.tableTransactions);
			this.panelUrsOptionsTransactions.MinimumSize = new System.Drawing.Size(0, 47);
			this.panelUrsOptionsTransactions.Name = "panelUrsOptionsTransactions";
			this.panelUrsOptionsTransactions.RoundedCornerBackColor = System.Drawing.Color.Gainsboro;
			this.panelUrsOptionsTransactions.RoundedCornerRadius = 10;
			// 
			// tableTransactions
			// 
			resources.ApplyResources(this.tableTransactions, "tableTransactions");
			this.tableTransactions.Controls.Add(this.checkboxUrsTimeDontBugMe, 6, 1);
			this.tableTransactions.Controls.Add(this.labelUrsTimeSuffix, 4, 1);
			this.tableTransactions.Controls.Add(this.labelUrsTransactionsSuffix, 4, 0);
			this.tableTransactions.Controls.Add(this.checkboxUrsTransactionsDontBugMe, 6, 0);
			this.tableTransactions.Controls.Add(this.buttonUrsTimeMore, 3, 1);
			this.tableTransactions.Controls.Add(this.buttonUrsTransactionMore, 3, 0);
			this.tableTransactions.Controls.Add(this.labelUrsTimeLimit, 2, 1);
			this.tableTransactions.Controls.Add(this.labelUrsTransactionsLimit, 2, 0);
			this.tableTransactions.Controls.Add(this.buttonUrsTimeLess, 1, 1);
			this.tableTransactions.Controls.Add(this.buttonUrsTransactionLess, 1, 0);
			this.tableTransactions.Controls.Add(this.checkboxUrsTimeLimit, 0, 1);
			this.tableTransactions.Controls.Add(this.checkboxUrsTransactionsLimit, 0, 0);
			this.tableTransactions.Name = "tableTransactions";
			// 
			// checkboxUrsTimeDontBugMe
			// 
			resources.ApplyResources(this.checkboxUrsTimeDontBugMe, "checkboxUrsTimeDontBugMe");
			this.checkboxUrsTimeDontBugMe.Font = TouchUI.Default.MessageText;
			this.checkboxUrsTimeDontBugMe.Name = "checkboxUrsTimeDontBugMe";
			this.checkboxUrsTimeDontBugMe.UseVisualStyleBackColor = true;
			// 
			// labelUrsTimeSuffix
			// 
			resources.ApplyResources(this.labelUrsTimeSuffix, "labelUrsTimeSuffix");
			this.labelUrsTimeSuffix.Font = TouchUI.Default.MessageText;
			this.labelUrsTimeSuffix.Name = "labelUrsTimeSuffix";
			// 
			// labelUrsTransactionsSuffix
			// 
			resources.ApplyResources(this.labelUrsTransactionsSuffix, "labelUrsTransactionsSuffix");
			this.labelUrsTransactionsSuffix.Font = TouchUI.Default.MessageText;
			this.labelUrsTransactionsSuffix.Name = "labelUrsTransactionsSuffix";
			// 
			// checkboxUrsTransactionsDontBugMe
			// 
			resources.ApplyResources(this.checkboxUrsTransactionsDontBugMe, "checkboxUrsTransactionsDontBugMe");
			this.checkboxUrsTransactionsDontBugMe.Font = TouchUI.Default.MessageText;
			this.checkboxUrsTransactionsDontBugMe.Name = "checkboxUrsTransactionsDontBugMe";
			this.checkboxUrsTransactionsDontBugMe.UseVisualStyleBackColor = true;
			// 
			// buttonUrsTimeMore
			// 
			resources.ApplyResources(this.buttonUrsTimeMore, "buttonUrsTimeMore");
			this.buttonUrsTimeMore.Name = "buttonUrsTimeMore";
			this.buttonUrsTimeMore.Click += new System.EventHandler(this.buttonUrsTimeMore_Click);
			// 
			// buttonUrsTransactionMore
			// 
			resources.ApplyResources(this.buttonUrsTransactionMore, "buttonUrsTransactionMore");
			this.buttonUrsTransactionMore.Name = "buttonUrsTransactionMore";
			this.buttonUrsTransactionMore.Click += new System.EventHandler(this.buttonUrsTransactionMore_Click);
			// 
			// labelUrsTimeLimit
			// 
			resources.ApplyResources(this.labelUrsTimeLimit, "labelUrsTimeLimit");
			this.labelUrsTimeLimit.Font = TouchUI.Default.MessageText;
			this.labelUrsTimeLimit.Name = "labelUrsTimeLimit";
			// 
			// labelUrsTransactionsLimit
			// 
			resources.ApplyResources(this.labelUrsTransactionsLimit, "labelUrsTransactionsLimit");
			this.labelUrsTransactionsLimit.Font = TouchUI.Default.MessageText;
			this.labelUrsTransactionsLimit.Name = "labelUrsTransactionsLimit";
			// 
			// buttonUrsTimeLess
			// 
			resources.ApplyResources(this.buttonUrsTimeLess, "buttonUrsTimeLess");
			this.buttonUrsTimeLess.Name = "buttonUrsTimeLess";
			this.buttonUrsTimeLess.Click += new System.EventHandler(this.buttonUrsTimeLess_Click);
			// 
			// buttonUrsTransactionLess
			// 
			resources.ApplyResources(this.buttonUrsTransactionLess, "buttonUrsTransactionLess");
			this.buttonUrsTransactionLess.Name = "buttonUrsTransactionLess";
			this.buttonUrsTransactionLess.Click += new System.EventHandler(this.buttonUrsTransactionLess_Click);
			// 
			// checkboxUrsTimeLimit
			// 
			resources.ApplyResources(this.checkboxUrsTimeLimit, "checkboxUrsTimeLimit");
			this.checkboxUrsTimeLimit.Font = TouchUI.Default.MessageText;
			this.checkboxUrsTimeLimit.Name = "checkboxUrsTimeLimit";
			this.checkboxUrsTimeLimit.UseVisualStyleBackColor = true;
			// 
			// checkboxUrsTransactionsLimit
			// 
			resources.ApplyResources(this.checkboxUrsTransactionsLimit, "checkboxUrsTransactionsLimit");
			this.checkboxUrsTransactionsLimit.Font = TouchUI.Default.MessageText;
			this.checkboxUrsTransactionsLimit.Name = "checkboxUrsTransactionsLimit";
			this.checkboxUrsTransactionsLimit.UseVisualStyleBackColor = true;
			// 
			// UrsReportingCtl
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.tableMain);
			this.Name = "UrsReportingCtl";
			this.tableMain.ResumeLayout(false);
			this.tableMain.PerformLayout();
			this.roundedPanelUrsServer.ResumeLayout(false);
			this.roundedPanelUrsServer.PerformLayout();
			this.ursUpdatePanel.ResumeLayout(false);
			this.ursUpdatePanel.PerformLayout();
			this.panelUrsOptionsTransactions.ResumeLayout(false);
			this.panelUrsOptionsTransactions.PerformLayout();
			this.tableTransactions.ResumeLayout(false);
			this.tableTransactions.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
