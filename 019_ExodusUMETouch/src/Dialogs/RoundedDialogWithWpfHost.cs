using System.ComponentModel;
using System.Drawing;
using Exodus.UMETouch.Controls;

namespace Exodus.UMETouch.Dialogs
{
	public class RoundedDialogWithWpfHost : RoundedPopupDialog
	{
		private IContainer components;
		private System.Windows.Forms.Integration.ElementHost wpfHost;

	    public RoundedDialogWithWpfHost()
		{
			InitializeComponent();
		}

        public System.Windows.Forms.DialogResult ShowDialog(System.Windows.UIElement child)
        {
            wpfHost.Child = child;
            return ShowDialog();
        }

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
			wpfHost = new System.Windows.Forms.Integration.ElementHost();
			SuspendLayout();
			wpfHost.BackColor = Color.Transparent;
			wpfHost.BackColorTransparent = true;
			wpfHost.Dock = System.Windows.Forms.DockStyle.Fill;
			wpfHost.Location = new Point(0, 0);
			wpfHost.Name = "wpfHost";
			wpfHost.Size = new Size(587, 361);
			wpfHost.TabIndex = 0;
			wpfHost.TabStop = false;
			wpfHost.Child = null;
			AutoScaleDimensions = new SizeF(6f, 13f);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			ClientSize = new Size(587, 361);
			Controls.Add(wpfHost);
			Name = "RoundedDialogWithWpfHost";
			StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			Text = "RoundedDialogWithWpfHost";
			ResumeLayout(false);
		}
	}
}
