/*
 * Asks whether to go on after restoring data to the phone failed, and passes the Yes or No answer
 * to the state. The constructor runs InitializeComponent first, because the labels and buttons
 * exist only after it runs. It then replaces their "[Do Not Localize]" placeholder texts with
 * localized strings and sets the owner's caption for the target side. Each button's Click handler
 * only calls State.Decide, so the state chooses what comes next.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using Exodus.Core.States;
using Exodus.Types;

namespace Exodus.UMETouch
{
  // ReSharper disable InconsistentNaming
  public class PageContinueAfterRestoreToPhoneFailed : UIPageBase
  {
    public PageContinueAfterRestoreToPhoneFailed(MainWindow owner, StateContinueAfterRestoreToPhoneFailed state)
      : base(owner, state)
    {
      InitializeComponent();
      _owner.Caption = FormatStandardCaption(Strings.PageContinueAfterRestoreToPhoneFailed_Caption, Side.Target, false, false);
      labelTitle.Text = Strings.PageContinueAfterRestoreToPhoneFailed_Caption;
      labelInfo.Text = Strings.PageContinueAfterRestoreToPhoneFailed_Info;
      buttonNo.Text = Strings.No;
      buttonYes.Text = Strings.Yes;
    }

    #region Properties

    // ReSharper disable InconsistentNaming
    private StateContinueAfterRestoreToPhoneFailed State
    {
      // The cast relies on _state holding the StateContinueAfterRestoreToPhoneFailed passed to the
      // constructor.
      get { return (StateContinueAfterRestoreToPhoneFailed)_state; }
    }

    #endregion

    #region Events

    private void buttonYes_Click(object sender, EventArgs e)
    {
      State.Decide(YesNoDecision.Yes);
    }

    private void buttonNo_Click(object sender, EventArgs e)
    {
      State.Decide(YesNoDecision.No);
    }

    #endregion

    #region Designer

    /// <summary>
    /// The button panel flows right to left and buttonNo is added first. So No sits on the right
    /// and Yes to its left, whatever their designer Location values say.
    /// </summary>
    [SuppressMessage("Reliability", "CA2000:Dispose objects before losing scope", Justification = "Controls are added to controls collections which should dispose them")]
    private void InitializeComponent()
    {
      this.roundedDialog = new Zalvetor.Exodus.UI.Controls.RoundedDialog();
      this.labelTitle = new System.Windows.Forms.Label();
      this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
      this.buttonNo = new Zalvetor.Exodus.UI.Controls.ExodusButton();
      this.buttonYes = new Zalvetor.Exodus.UI.Controls.ExodusButton();
      this.labelInfo = new System.Windows.Forms.Label();
      this.roundedDialog.SuspendLayout();
      this.flowLayoutPanel1.SuspendLayout();
      this.SuspendLayout();
      // 
      // roundedDialog
      // 
      this.roundedDialog.Anchor = System.Windows.Forms.AnchorStyles.None;
      this.roundedDialog.ContentBackColor = System.Drawing.Color.White;
      this.roundedDialog.Controls.Add(this.labelTitle);
      this.roundedDialog.Controls.Add(this.flowLayoutPanel1);
      this.roundedDialog.Controls.Add(this.labelInfo);
      this.roundedDialog.Location = new System.Drawing.Point(112, 112);
      this.roundedDialog.Name = "roundedDialog";
      this.roundedDialog.RoundedCornerRadius = 20;
      this.roundedDialog.Size = new System.Drawing.Size(673, 315);
      this.roundedDialog.TabIndex = 0;
      this.roundedDialog.TitleBackColor = System.Drawing.Color.WhiteSmoke;
      this.roundedDialog.TitleHeight = 35;
      // 
      // labelTitle
      // 
      this.labelTitle.Font = TouchUI.Default.Titles;
      this.labelTitle.Location = new System.Drawing.Point(15, 6);
      this.labelTitle.Name = "labelTitle";
      this.labelTitle.Size = new System.Drawing.Size(614, 28);
      this.labelTitle.TabIndex = 5;
      this.labelTitle.Text = "[Do Not Localize]";
      // 
      // flowLayoutPanel1
      // 
      this.flowLayoutPanel1.Controls.Add(this.buttonNo);
      this.flowLayoutPanel1.Controls.Add(this.buttonYes);
      this.flowLayoutPanel1.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
      this.flowLayoutPanel1.Location = new System.Drawing.Point(36, 255);
      this.flowLayoutPanel1.Name = "flowLayoutPanel1";
      this.flowLayoutPanel1.Size = new System.Drawing.Size(612, 61);
      this.flowLayoutPanel1.TabIndex = 4;
      // 
      // buttonNo
      // 
      this.buttonNo.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
      this.buttonNo.Location = new System.Drawing.Point(418, 0);
      this.buttonNo.Name = "buttonNo";
      this.buttonNo.Size = new System.Drawing.Size(203, 53);
      this.buttonNo.TabIndex = 3;
      this.buttonNo.Text = "[Do Not Localize]";
      this.buttonNo.Click += new System.EventHandler(this.buttonNo_Click);
      // 
      // buttonYes
      // 
      this.buttonYes.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
      this.buttonYes.Location = new System.Drawing.Point(221, 0);
      this.buttonYes.Name = "buttonYes";
      this.buttonYes.Size = new System.Drawing.Size(203, 53);
      this.buttonYes.TabIndex = 2;
      this.buttonYes.Text = "[Do Not Localize]";
      this.buttonYes.Click += new System.EventHandler(this.buttonYes_Click);
      // 
      // labelInfo
      // 
      this.labelInfo.Font = TouchUI.Default.MessageText;
      this.labelInfo.Location = new System.Drawing.Point(25, 61);
      this.labelInfo.Name = "labelInfo";
      this.labelInfo.Size = new System.Drawing.Size(620, 181);
      this.labelInfo.TabIndex = 1;
      this.labelInfo.Text = "[Do Not Localize]";
      // 
      // PageContinueAfterRestoreToPhoneFailed
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
      this.Controls.Add(this.roundedDialog);
      this.Name = "PageContinueAfterRestoreToPhoneFailed";
      this.Size = new System.Drawing.Size(900, 547);
      this.roundedDialog.ResumeLayout(false);
      this.flowLayoutPanel1.ResumeLayout(false);
      this.ResumeLayout(false);

    }

    private System.ComponentModel.IContainer components = null;

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private Zalvetor.Exodus.UI.Controls.RoundedDialog roundedDialog;
    private Zalvetor.Exodus.UI.Controls.ExodusButton buttonNo;
    private Zalvetor.Exodus.UI.Controls.ExodusButton buttonYes;
    private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
    private System.Windows.Forms.Label labelTitle;
    private System.Windows.Forms.Label labelInfo;

    #endregion
  }
}
