namespace Exodus.UMETouch
{
	partial class UrsCommunicationDialog
	{
		private System.ComponentModel.IContainer components = null;
		
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
				components.Dispose();
			
			base.Dispose(disposing);
		}
		
		#region Windows Forms Designer generated code
		
		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UrsCommunicationDialog));
			this.labelTitle = new System.Windows.Forms.Label();
			this.buttonStart = new Zalvetor.Exodus.UI.Controls.ExodusButton();
			this.buttonCancel = new Zalvetor.Exodus.UI.Controls.ExodusButton();
			this.checkboxDontAsk = new System.Windows.Forms.CheckBox();
			this.buttonExit = new Zalvetor.Exodus.UI.Controls.ExodusButton();
			this.roundedDialog = new Zalvetor.Exodus.UI.Controls.RoundedDialog();
			this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
			this.labelCause = new System.Windows.Forms.Label();
			this.ursUpdaterAndButtonPanel = new System.Windows.Forms.FlowLayoutPanel();
			this.ursUpdaterControl = new Exodus.UMETouch.UrsUpdaterControl();
			this.roundedDialog.SuspendLayout();
			this.flowLayoutPanel2.SuspendLayout();
			this.ursUpdaterAndButtonPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// labelTitle
			// 
			resources.ApplyResources(this.labelTitle, "labelTitle");
			this.labelTitle.Font = TouchUI.Default.Titles;
			this.labelTitle.Name = "labelTitle";
			// 
			// buttonStart
			// 
			resources.ApplyResources(this.buttonStart, "buttonStart");
			this.buttonStart.Name = "buttonStart";
			this.buttonStart.Click += new System.EventHandler(this.buttonStart_Click);
			// 
			// buttonCancel
			// 
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// checkboxDontAsk
			// 
			resources.ApplyResources(this.checkboxDontAsk, "checkboxDontAsk");
			this.checkboxDontAsk.Font = TouchUI.Default.MessageText;
			this.checkboxDontAsk.Name = "checkboxDontAsk";
			this.checkboxDontAsk.UseVisualStyleBackColor = true;
			// 
			// buttonExit
			// 
			resources.ApplyResources(this.buttonExit, "buttonExit");
			this.buttonExit.Name = "buttonExit";
			this.buttonExit.Click += new System.EventHandler(this.buttonExit_Click);
			// 
			// roundedDialog
			// 
			this.roundedDialog.ContentBackColor = System.Drawing.Color.White;
			this.roundedDialog.Controls.Add(this.flowLayoutPanel2);
			this.roundedDialog.Controls.Add(this.buttonExit);
			this.roundedDialog.Controls.Add(this.checkboxDontAsk);
			this.roundedDialog.Controls.Add(this.buttonCancel);
			this.roundedDialog.Controls.Add(this.labelTitle);
			resources.ApplyResources(this.roundedDialog, "roundedDialog");
			this.roundedDialog.Name = "roundedDialog";
			this.roundedDialog.RoundedCornerRadius = 20;
			this.roundedDialog.TitleBackColor = System.Drawing.Color.WhiteSmoke;
			this.roundedDialog.TitleHeight = 40;
			// 
			// flowLayoutPanel2
			// 
			this.flowLayoutPanel2.Controls.Add(this.labelCause);
			this.flowLayoutPanel2.Controls.Add(this.ursUpdaterAndButtonPanel);
			resources.ApplyResources(this.flowLayoutPanel2, "flowLayoutPanel2");
			this.flowLayoutPanel2.Name = "flowLayoutPanel2";
			// 
			// labelCause
			// 
			resources.ApplyResources(this.labelCause, "labelCause");
			this.labelCause.Font = TouchUI.Default.MessageText;
			this.labelCause.Name = "labelCause";
			// 
			// ursUpdaterAndButtonPanel
			// 
			this.ursUpdaterAndButtonPanel.Controls.Add(this.buttonStart);
			this.ursUpdaterAndButtonPanel.Controls.Add(this.ursUpdaterControl);
			resources.ApplyResources(this.ursUpdaterAndButtonPanel, "ursUpdaterAndButtonPanel");
			this.ursUpdaterAndButtonPanel.Name = "ursUpdaterAndButtonPanel";
			// 
			// ursUpdaterControl
			// 
			resources.ApplyResources(this.ursUpdaterControl, "ursUpdaterControl");
			this.ursUpdaterControl.BackColor = System.Drawing.Color.Transparent;
			this.ursUpdaterControl.Name = "ursUpdaterControl";
			// 
			// UrsCommunicationDialog
			// 
			this.Controls.Add(this.roundedDialog);
			this.Name = "UrsCommunicationDialog";
			resources.ApplyResources(this, "$this");
			this.roundedDialog.ResumeLayout(false);
			this.roundedDialog.PerformLayout();
			this.flowLayoutPanel2.ResumeLayout(false);
			this.flowLayoutPanel2.PerformLayout();
			this.ursUpdaterAndButtonPanel.ResumeLayout(false);
			this.ursUpdaterAndButtonPanel.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion

		private Exodus.UMETouch.UrsUpdaterControl ursUpdaterControl;
		private System.Windows.Forms.Label labelTitle;
		private Zalvetor.Exodus.UI.Controls.ExodusButton buttonStart;
		private Zalvetor.Exodus.UI.Controls.ExodusButton buttonCancel;
		private System.Windows.Forms.CheckBox checkboxDontAsk;
		private Zalvetor.Exodus.UI.Controls.ExodusButton buttonExit;
		private Zalvetor.Exodus.UI.Controls.RoundedDialog roundedDialog;
		private System.Windows.Forms.Label labelCause;
		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel2;
		private System.Windows.Forms.FlowLayoutPanel ursUpdaterAndButtonPanel;
	}
}
