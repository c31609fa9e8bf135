using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Zalvetor.Exodus.UI.Controls;

namespace Exodus.UMETouch
{
partial class WaitDialog
{
    private SmoothRoundedPanel roundedPanel;
    private VerticallyAlignedFlowLayout verticallyAlignedFlowLayout1;
    private DoubleBufferedTableLayoutPanel tableLayoutPanel;
    private SmoothLabel labelMessage;
    private SmoothProgressBar progressBar;
    private SmoothLabel labelIcon;
    private ExodusButton buttonCancel;

    private void InitializeComponent()
    {
        ComponentResourceManager resources = new ComponentResourceManager(typeof(WaitDialog));
        roundedPanel = new SmoothRoundedPanel();
        verticallyAlignedFlowLayout1 = new VerticallyAlignedFlowLayout();
        tableLayoutPanel = new DoubleBufferedTableLayoutPanel();
        labelMessage = new SmoothLabel();
        progressBar = new SmoothProgressBar();
        labelIcon = new SmoothLabel();
        buttonCancel = new ExodusButton();
        roundedPanel.SuspendLayout();
        verticallyAlignedFlowLayout1.SuspendLayout();
        tableLayoutPanel.SuspendLayout();
        SuspendLayout();
        // 
        // roundedPanel
        // 
        roundedPanel.Controls.Add(verticallyAlignedFlowLayout1);
        resources.ApplyResources(roundedPanel, "roundedPanel");
        roundedPanel.Name = "roundedPanel";
        roundedPanel.RoundedCornerBackColor = Color.White;
        roundedPanel.RoundedCornerRadius = 20;
        // 
        // verticallyAlignedFlowLayout1
        // 
        verticallyAlignedFlowLayout1.Controls.Add(tableLayoutPanel);
        verticallyAlignedFlowLayout1.Controls.Add(buttonCancel);
        resources.ApplyResources(verticallyAlignedFlowLayout1, "verticallyAlignedFlowLayout1");
        verticallyAlignedFlowLayout1.Name = "verticallyAlignedFlowLayout1";
        // 
        // tableLayoutPanel
        // 
        resources.ApplyResources(tableLayoutPanel, "tableLayoutPanel");
        tableLayoutPanel.Controls.Add(labelMessage, 1, 0);
        tableLayoutPanel.Controls.Add(progressBar, 1, 1);
        tableLayoutPanel.Controls.Add(labelIcon, 0, 0);
        tableLayoutPanel.Name = "tableLayoutPanel";
        // 
        // labelMessage
        // 
        resources.ApplyResources(labelMessage, "labelMessage");
        labelMessage.Font = TouchUI.Default.MessageText;
        labelMessage.Name = "labelMessage";
        labelMessage.UseMnemonic = false;
        // 
        // progressBar
        // 
        resources.ApplyResources(progressBar, "progressBar");
        progressBar.Name = "progressBar";
        // 
        // labelIcon
        // 
        resources.ApplyResources(labelIcon, "labelIcon");
        labelIcon.Image = Properties.Resources.clock;
        labelIcon.Name = "labelIcon";
        tableLayoutPanel.SetRowSpan(labelIcon, 2);
        // 
        // buttonCancel
        // 
        resources.ApplyResources(buttonCancel, "buttonCancel");
        buttonCancel.Name = "buttonCancel";
        buttonCancel.Click += new EventHandler(buttonCancel_Click);
        // 
        // WaitDialog
        // 
        Controls.Add(roundedPanel);
        Name = "WaitDialog";
        resources.ApplyResources(this, "$this");
        roundedPanel.ResumeLayout(false);
        verticallyAlignedFlowLayout1.ResumeLayout(false);
        verticallyAlignedFlowLayout1.PerformLayout();
        tableLayoutPanel.ResumeLayout(false);
        ResumeLayout(false);
    }
}
}
