namespace Zalvetor.Exodus.UI.Controls
{
    partial class InputTextBox
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InputTextBox));
            this.toolTipTextHelp = new System.Windows.Forms.ToolTip(this.components);
            this.roundedPanel1 = new RoundedPanel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.txtInput = new System.Windows.Forms.TextBox();
            this.roundedPanel1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolTipTextHelp
            // 
            this.toolTipTextHelp.IsBalloon = true;
            // 
            // roundedPanel1
            // 
            this.roundedPanel1.Controls.Add(this.tableLayoutPanel1);
            resources.ApplyResources(this.roundedPanel1, "roundedPanel1");
            this.roundedPanel1.Name = "roundedPanel1";
            this.roundedPanel1.RoundedCornerBackColor = System.Drawing.Color.FromArgb(88, 139, 178);
            this.roundedPanel1.RoundedCornerRadius = 20;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.txtInput, 1, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // txtInput
            // 
            resources.ApplyResources(this.txtInput, "txtInput");
            this.txtInput.BackColor = System.Drawing.Color.FromArgb(88, 139, 178);
            this.txtInput.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtInput.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.txtInput.ForeColor = System.Drawing.SystemColors.Window;
            this.txtInput.Name = "txtInput";
            this.txtInput.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtInput_KeyDown);
            this.txtInput.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtInput_KeyPress);
            // 
            // InputTextBox
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.roundedPanel1);
            this.ForeColor = System.Drawing.SystemColors.Window;
            this.Name = "InputTextBox";
            this.roundedPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
        }

        private RoundedPanel roundedPanel1;
        private System.Windows.Forms.TextBox txtInput;
        private System.Windows.Forms.ToolTip toolTipTextHelp;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
    }
}
