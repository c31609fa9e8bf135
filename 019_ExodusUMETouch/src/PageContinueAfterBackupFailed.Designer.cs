using System.Drawing;
using System.Windows.Forms;
using Zalvetor.Exodus.UI.Controls;

namespace Exodus.UMETouch
{
    public partial class PageContinueAfterBackupFailed
    {
        private System.ComponentModel.IContainer components;
        private RoundedDialog roundedDialog;
        private Label labelInfo;
        private ExodusButton buttonNo;
        private ExodusButton buttonYes;
        private FlowLayoutPanel flowLayoutPanel1;
        private Label labelTitle;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.roundedDialog = new RoundedDialog();
            this.labelTitle = new Label();
            this.flowLayoutPanel1 = new FlowLayoutPanel();
            this.buttonNo = new ExodusButton();
            this.buttonYes = new ExodusButton();
            this.labelInfo = new Label();
            this.roundedDialog.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // roundedDialog
            // 
            this.roundedDialog.Anchor = AnchorStyles.None;
            this.roundedDialog.ContentBackColor = Color.White;
            this.roundedDialog.Controls.Add(this.labelTitle);
            this.roundedDialog.Controls.Add(this.flowLayoutPanel1);
            this.roundedDialog.Controls.Add(this.labelInfo);
            this.roundedDialog.Location = new Point(112, 112);
            this.roundedDialog.Name = "roundedDialog";
            this.roundedDialog.RoundedCornerRadius = 20;
            this.roundedDialog.Size = new Size(673, 315);
            this.roundedDialog.TabIndex = 0;
            this.roundedDialog.TitleBackColor = Color.WhiteSmoke;
            this.roundedDialog.TitleHeight = 35;
            // 
            // labelTitle
            // 
            this.labelTitle.Font = TouchUI.Default.Titles;
            this.labelTitle.Location = new Point(15, 6);
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.Size = new Size(614, 28);
            this.labelTitle.TabIndex = 5;
            this.labelTitle.Text = "[Do Not Localize]";
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this.buttonNo);
            this.flowLayoutPanel1.Controls.Add(this.buttonYes);
            this.flowLayoutPanel1.FlowDirection = FlowDirection.RightToLeft;
            this.flowLayoutPanel1.Location = new Point(36, 255);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new Size(612, 61);
            this.flowLayoutPanel1.TabIndex = 4;
            // 
            // buttonNo
            // 
            this.buttonNo.Font = new Font("Tahoma", 14F, FontStyle.Bold);
            this.buttonNo.Location = new Point(406, 0);
            this.buttonNo.Name = "buttonNo";
            this.buttonNo.Size = new Size(203, 53);
            this.buttonNo.TabIndex = 3;
            this.buttonNo.Text = "[Do Not Localize]";
            this.buttonNo.Click += new System.EventHandler(this.buttonNo_Click);
            // 
            // buttonYes
            // 
            this.buttonYes.Font = new Font("Tahoma", 14F, FontStyle.Bold);
            this.buttonYes.Location = new Point(197, 0);
            this.buttonYes.Name = "buttonYes";
            this.buttonYes.Size = new Size(203, 53);
            this.buttonYes.TabIndex = 2;
            this.buttonYes.Text = "[Do Not Localize]";
            this.buttonYes.Click += new System.EventHandler(this.buttonYes_Click);
            // 
            // labelInfo
            // 
            this.labelInfo.Font = TouchUI.Default.MessageText;
            this.labelInfo.Location = new Point(25, 61);
            this.labelInfo.Name = "labelInfo";
            this.labelInfo.Size = new Size(620, 181);
            this.labelInfo.TabIndex = 1;
            this.labelInfo.Text = "[Do Not Localize]";
            // 
            // PageContinueAfterBackupFailed
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.Controls.Add(this.roundedDialog);
            this.Name = "PageContinueAfterBackupFailed";
            this.Size = new Size(900, 547);
            this.roundedDialog.ResumeLayout(false);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
