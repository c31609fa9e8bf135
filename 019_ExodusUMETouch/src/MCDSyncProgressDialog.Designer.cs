using Zalvetor.Exodus.UI.Controls;

namespace Exodus.UMETouch
{
  partial class MCDSyncProgressDialog
  {
    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MCDSyncProgressDialog));
        this.roundedPanel = new Zalvetor.Exodus.UI.Controls.RoundedPanel();
        this.tableLayoutPanel1 = new Zalvetor.Exodus.UI.Controls.DoubleBufferedTableLayoutPanel();
        this.progressBarCurrent = new Exodus.UMETouch.PercentProgressBar();
        this.lblTitle = new System.Windows.Forms.Label();
        this.lblPleaseWait = new System.Windows.Forms.Label();
        this.lblCurrentFile = new System.Windows.Forms.Label();
        this.progressBarOverall = new Exodus.UMETouch.PercentProgressBar();
        this.panelButtons = new Zalvetor.Exodus.UI.Controls.DoubleBufferedTableLayoutPanel();
        this.btnCancel = new Zalvetor.Exodus.UI.Controls.ExodusButton();
        this.btnHide = new Zalvetor.Exodus.UI.Controls.ExodusButton();
        this.panelRate = new Zalvetor.Exodus.UI.Controls.DoubleBufferedTableLayoutPanel();
        this.lblETAValue = new System.Windows.Forms.Label();
        this.lblETATitle = new System.Windows.Forms.Label();
        this.lblRateValue = new System.Windows.Forms.Label();
        this.lblRateTitle = new System.Windows.Forms.Label();
        this.roundedPanel.SuspendLayout();
        this.tableLayoutPanel1.SuspendLayout();
        this.panelButtons.SuspendLayout();
        this.panelRate.SuspendLayout();
        this.SuspendLayout();
        // 
        // roundedPanel
        // 
        resources.ApplyResources(this.roundedPanel, "roundedPanel");
        this.roundedPanel.Controls.Add(this.tableLayoutPanel1);
        this.roundedPanel.Name = "roundedPanel";
        this.roundedPanel.RoundedCornerBackColor = System.Drawing.Color.White;
        this.roundedPanel.RoundedCornerRadius = 20;
        // 
        // tableLayoutPanel1
        // 
        resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
        this.tableLayoutPanel1.Controls.Add(this.progressBarCurrent, 2, 7);
        this.tableLayoutPanel1.Controls.Add(this.lblTitle, 1, 1);
        this.tableLayoutPanel1.Controls.Add(this.lblPleaseWait, 2, 2);
        this.tableLayoutPanel1.Controls.Add(this.lblCurrentFile, 2, 5);
        this.tableLayoutPanel1.Controls.Add(this.progressBarOverall, 2, 9);
        this.tableLayoutPanel1.Controls.Add(this.panelButtons, 2, 13);
        this.tableLayoutPanel1.Controls.Add(this.panelRate, 2, 11);
        this.tableLayoutPanel1.Name = "tableLayoutPanel1";
        // 
        // progressBarCurrent
        // 
        resources.ApplyResources(this.progressBarCurrent, "progressBarCurrent");
        this.progressBarCurrent.ForeColor = System.Drawing.SystemColors.ControlText;
        this.progressBarCurrent.MinimumSize = new System.Drawing.Size(0, 25);
        this.progressBarCurrent.Name = "progressBarCurrent";
        // 
        // lblTitle
        // 
        resources.ApplyResources(this.lblTitle, "lblTitle");
        this.tableLayoutPanel1.SetColumnSpan(this.lblTitle, 3);
        this.lblTitle.Font = TouchUI.Default.Titles;
        this.lblTitle.Name = "lblTitle";
        // 
        // lblPleaseWait
        // 
        resources.ApplyResources(this.lblPleaseWait, "lblPleaseWait");
        this.lblPleaseWait.Font = TouchUI.Default.MessageText;
        this.lblPleaseWait.MinimumSize = new System.Drawing.Size(0, 30);
        this.lblPleaseWait.Name = "lblPleaseWait";
        // 
        // lblCurrentFile
        // 
        resources.ApplyResources(this.lblCurrentFile, "lblCurrentFile");
        this.lblCurrentFile.Font = TouchUI.Default.MessageText;
        this.lblCurrentFile.Name = "lblCurrentFile";
        // 
        // progressBarOverall
        // 
        resources.ApplyResources(this.progressBarOverall, "progressBarOverall");
        this.progressBarOverall.ForeColor = System.Drawing.SystemColors.ControlText;
        this.progressBarOverall.MinimumSize = new System.Drawing.Size(0, 25);
        this.progressBarOverall.Name = "progressBarOverall";
        // 
        // panelButtons
        // 
        resources.ApplyResources(this.panelButtons, "panelButtons");
        this.panelButtons.Controls.Add(this.btnCancel, 2, 0);
        this.panelButtons.Controls.Add(this.btnHide, 0, 0);
        this.panelButtons.Name = "panelButtons";
        // 
        // btnCancel
        // 
        resources.ApplyResources(this.btnCancel, "btnCancel");
        this.btnCancel.Name = "btnCancel";
        this.btnCancel.Click += new System.EventHandler(this.OnButtonCancel_Click);
        // 
        // btnHide
        // 
        resources.ApplyResources(this.btnHide, "btnHide");
        this.btnHide.Name = "btnHide";
        this.btnHide.Click += new System.EventHandler(this.OnButtonHide_Click);
        // 
        // panelRate
        // 
        resources.ApplyResources(this.panelRate, "panelRate");
        this.panelRate.Controls.Add(this.lblETAValue, 6, 0);
        this.panelRate.Controls.Add(this.lblETATitle, 4, 0);
        this.panelRate.Controls.Add(this.lblRateValue, 2, 0);
        this.panelRate.Controls.Add(this.lblRateTitle, 0, 0);
        this.panelRate.Name = "panelRate";
        // 
        // lblETAValue
        // 
        resources.ApplyResources(this.lblETAValue, "lblETAValue");
        this.lblETAValue.Font = TouchUI.Default.MessageText;
        this.lblETAValue.Name = "lblETAValue";
        // 
        // lblETATitle
        // 
        resources.ApplyResources(this.lblETATitle, "lblETATitle");
        this.lblETATitle.Font = TouchUI.Default.MessageText;
        this.lblETATitle.Name = "lblETATitle";
        // 
        // lblRateValue
        // 
        resources.ApplyResources(this.lblRateValue, "lblRateValue");
        this.lblRateValue.Font = TouchUI.Default.MessageText;
        this.lblRateValue.Name = "lblRateValue";
        // 
        // lblRateTitle
        // 
        resources.ApplyResources(this.lblRateTitle, "lblRateTitle");
        this.lblRateTitle.Font = TouchUI.Default.MessageText;
        this.lblRateTitle.Name = "lblRateTitle";
        // 
        // MCDSyncProgressDialog
        // 
        this.Controls.Add(this.roundedPanel);
        this.Name = "MCDSyncProgressDialog";
        resources.ApplyResources(this, "$this");
        this.roundedPanel.ResumeLayout(false);
        this.tableLayoutPanel1.ResumeLayout(false);
        this.tableLayoutPanel1.PerformLayout();
        this.panelButtons.ResumeLayout(false);
        this.panelButtons.PerformLayout();
        this.panelRate.ResumeLayout(false);
        this.panelRate.PerformLayout();
        this.ResumeLayout(false);

    }

    #endregion

    private RoundedPanel roundedPanel;
    private Zalvetor.Exodus.UI.Controls.DoubleBufferedTableLayoutPanel tableLayoutPanel1;
    private System.Windows.Forms.Label lblTitle;
    private System.Windows.Forms.Label lblCurrentFile;
    private PercentProgressBar progressBarOverall;
    private System.Windows.Forms.Label lblPleaseWait;
    private PercentProgressBar progressBarCurrent;
    private Zalvetor.Exodus.UI.Controls.DoubleBufferedTableLayoutPanel panelButtons;
    private ExodusButton btnCancel;
    private ExodusButton btnHide;
    private Zalvetor.Exodus.UI.Controls.DoubleBufferedTableLayoutPanel panelRate;
    private System.Windows.Forms.Label lblETATitle;
    private System.Windows.Forms.Label lblRateTitle;
    private System.Windows.Forms.Label lblETAValue;
    private System.Windows.Forms.Label lblRateValue;
  }
}
