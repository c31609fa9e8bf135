using System.Drawing;
using System.Windows.Forms;
using Zalvetor.Exodus.UI.Controls;

namespace Exodus.UMETouch.Controls
{
    partial class WifiManagerCtrl
    {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WifiManagerCtrl));
            this.progressBarWorking = new ProgressBar();
            this.groupBoxNetworks = new GroupBox();
            this.tsButtonsBoardWifiNetworks = new TsButtonsBoard();
            this.groupBoxStatus = new GroupBox();
            this.labelStatus = new TextBox();
            this.btnConnect = new ExodusButton();
            this.tableMain = new TableLayoutPanel();
            this.groupBoxNetworks.SuspendLayout();
            this.groupBoxStatus.SuspendLayout();
            this.tableMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // progressBarWorking
            // 
            resources.ApplyResources(this.progressBarWorking, "progressBarWorking");
            this.progressBarWorking.Name = "progressBarWorking";
            this.progressBarWorking.Style = ProgressBarStyle.Marquee;
            // 
            // groupBoxNetworks
            // 
            this.groupBoxNetworks.Controls.Add(this.tsButtonsBoardWifiNetworks);
            resources.ApplyResources(this.groupBoxNetworks, "groupBoxNetworks");
            this.groupBoxNetworks.Font = TouchUI.Default.Titles;
            this.groupBoxNetworks.ForeColor = SystemColors.ControlText;
            this.groupBoxNetworks.Name = "groupBoxNetworks";
            this.tableMain.SetRowSpan(this.groupBoxNetworks, 2);
            this.groupBoxNetworks.TabStop = false;
            // 
            // tsButtonsBoardWifiNetworks
            // 
            resources.ApplyResources(this.tsButtonsBoardWifiNetworks, "tsButtonsBoardWifiNetworks");
            this.tsButtonsBoardWifiNetworks.SelectedIsBolden = true;
            this.tsButtonsBoardWifiNetworks.ContrastTextColor = Color.White;
            this.tsButtonsBoardWifiNetworks.CurrentPage = 0;
            this.tsButtonsBoardWifiNetworks.CustomFormatter = null;
            this.tsButtonsBoardWifiNetworks.EnableEnterKeySelect = false;
            this.tsButtonsBoardWifiNetworks.EnableRollover = true;
            this.tsButtonsBoardWifiNetworks.HighlightFormatter = null;
            this.tsButtonsBoardWifiNetworks.Name = "tsButtonsBoardWifiNetworks";
            this.tsButtonsBoardWifiNetworks.PressedButtonImage = Properties.Resources.ts_button_long;
            this.tsButtonsBoardWifiNetworks.ReleasedButtonImage = Properties.Resources.ts_button_long;
            this.tsButtonsBoardWifiNetworks.SelectedBadgeLocation = new Point(444, 51);
            this.tsButtonsBoardWifiNetworks.VerticalSpacing = -8;
            this.tsButtonsBoardWifiNetworks.ItemSelected += new TsButtonsBoard.ItemEventHandler(this.tsButtonsBoard1_ItemSelected);
            // 
            // groupBoxStatus
            // 
            this.groupBoxStatus.Controls.Add(this.labelStatus);
            this.groupBoxStatus.Controls.Add(this.progressBarWorking);
            resources.ApplyResources(this.groupBoxStatus, "groupBoxStatus");
            this.groupBoxStatus.Font = TouchUI.Default.Controls;
            this.groupBoxStatus.Name = "groupBoxStatus";
            this.groupBoxStatus.TabStop = false;
            // 
            // labelStatus
            // 
            this.labelStatus.BorderStyle = BorderStyle.None;
            resources.ApplyResources(this.labelStatus, "labelStatus");
            this.labelStatus.Font = TouchUI.Default.MessageText;
            this.labelStatus.Name = "labelStatus";
            this.labelStatus.ReadOnly = true;
            // 
            // btnConnect
            // 
            resources.ApplyResources(this.btnConnect, "btnConnect");
            this.btnConnect.Name = "btnConnect";
            this.btnConnect.Click += new System.EventHandler(this.btnConnect_Click);
            // 
            // tableMain
            // 
            resources.ApplyResources(this.tableMain, "tableMain");
            this.tableMain.Controls.Add(this.groupBoxNetworks, 0, 0);
            this.tableMain.Controls.Add(this.groupBoxStatus, 1, 1);
            this.tableMain.Controls.Add(this.btnConnect, 1, 0);
            this.tableMain.Name = "tableMain";
            // 
            // WifiManagerCtrl
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.Controls.Add(this.tableMain);
            this.Name = "WifiManagerCtrl";
            resources.ApplyResources(this, "$this");
            this.groupBoxNetworks.ResumeLayout(false);
            this.groupBoxNetworks.PerformLayout();
            this.groupBoxStatus.ResumeLayout(false);
            this.groupBoxStatus.PerformLayout();
            this.tableMain.ResumeLayout(false);
            this.tableMain.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private ExodusButton btnConnect;
        private ProgressBar progressBarWorking;
        private GroupBox groupBoxNetworks;
        private GroupBox groupBoxStatus;
        private TextBox labelStatus;
        private TsButtonsBoard tsButtonsBoardWifiNetworks;
        private TableLayoutPanel tableMain;
    }
}
