/*
 * Adapts the USB port setup dialog for a single-port unit by hiding the target port labels and
 * skipping one configuration stage.
 */
using System.Drawing;
using System.Windows.Forms;
using Exodus.Types;
using Zalvetor.Exodus.UI.Controls;

namespace Exodus.UMETouch
{
    public class ConfigureUsbPortsDialogUFED : ConfigureUsbPortsDialog
    {
        public ConfigureUsbPortsDialogUFED()
        {
            // The target port labels are not shown in this dialog.
            labelTargetUsb2Port.Visible = false;
            labelTargetUsb2.Visible = false;
            labelTargetUsb1Port.Visible = false;
            labelTargetUsb1.Visible = false;
        }

        protected override void GoNextStage()
        {
            stage++;
            // When the increment lands on ConfigureSourceUsb2, the stage jumps to
            // ConfigureTargetUsb1, so that stage is never shown.
            if (stage == Stage.ConfigureSourceUsb2)
            {
                stage = Stage.ConfigureTargetUsb1;
            }
        }

        private void InitializeComponent()
        {
            roundedDialog1.SuspendLayout();
            roundedPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // timerOneShotPoll
            // 
            this.timerOneShotPoll.Enabled = true;
            // 
            // labelTargetUsb2Port
            // 
            this.labelTargetUsb2Port.Font = TouchUI.Default.MessageText;
            // 
            // labelTargetUsb2
            // 
            this.labelTargetUsb2.Font = TouchUI.Default.MessageText;
            this.labelTargetUsb2.Size = new System.Drawing.Size(129, 19);
            // 
            // labelTargetUsb1Port
            // 
            this.labelTargetUsb1Port.Font = TouchUI.Default.MessageText;
            // 
            // labelTargetUsb1
            // 
            this.labelTargetUsb1.Font = TouchUI.Default.MessageText;
            this.labelTargetUsb1.Size = new System.Drawing.Size(129, 19);
            // 
            // labelSourceUsb2Port
            // 
            this.labelSourceUsb2Port.Font = TouchUI.Default.MessageText;
            // 
            // labelSourceUsb2
            // 
            this.labelSourceUsb2.Font = TouchUI.Default.MessageText;
            this.labelSourceUsb2.Size = new System.Drawing.Size(131, 19);
            // 
            // labelSourceUsb1Port
            // 
            this.labelSourceUsb1Port.Font = TouchUI.Default.MessageText;
            // 
            // labelSourceUsb1
            // 
            this.labelSourceUsb1.Font = TouchUI.Default.MessageText;
            this.labelSourceUsb1.Size = new System.Drawing.Size(131, 19);
            // 
            // labelInstruction
            // 
            this.labelInstruction.Font = TouchUI.Default.MessageText;
            this.labelInstruction.Text = "Please connect a USB 1.1 device to the USB port which should be used for source de" +
    "vices.";
            // 
            // labelTitle
            // 
            this.labelTitle.Font = TouchUI.Default.Titles;
            // 
            // ConfigureUsbPortsDialogUFED
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Name = "ConfigureUsbPortsDialogUFED";
            roundedDialog1.ResumeLayout(false);
            roundedDialog1.PerformLayout();
            roundedPanel1.ResumeLayout(false);
            roundedPanel1.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
