namespace Exodus.UMETouch.Controls
{
	partial class ZalvetorBanner
	{
		private System.ComponentModel.IContainer components = null;

    #region Component Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ZalvetorBanner));
      this.webBrowserMessage = new System.Windows.Forms.WebBrowser();
      this.roundedPanel1 = new Zalvetor.Exodus.UI.Controls.RoundedPanel();
      this.buttonHide = new System.Windows.Forms.PictureBox();
      this.roundedPanel1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.buttonHide)).BeginInit();
      this.SuspendLayout();
      // 
      // webBrowserMessage
      // 
      this.webBrowserMessage.AllowNavigation = false;
      this.webBrowserMessage.AllowWebBrowserDrop = false;
      this.webBrowserMessage.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
      this.webBrowserMessage.CausesValidation = false;
      this.webBrowserMessage.Location = new System.Drawing.Point(18, 0);
      this.webBrowserMessage.MinimumSize = new System.Drawing.Size(20, 20);
      this.webBrowserMessage.Name = "webBrowserMessage";
      this.webBrowserMessage.ScrollBarsEnabled = false;
      this.webBrowserMessage.Size = new System.Drawing.Size(783, 43);
      this.webBrowserMessage.TabIndex = 12;
      this.webBrowserMessage.WebBrowserShortcutsEnabled = false;
      // 
      // roundedPanel1
      // 
      this.roundedPanel1.Controls.Add(this.buttonHide);
      this.roundedPanel1.Controls.Add(this.webBrowserMessage);
      this.roundedPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.roundedPanel1.Location = new System.Drawing.Point(0, 0);
      this.roundedPanel1.Name = "roundedPanel1";
      this.roundedPanel1.RoundedCornerBackColor = System.Drawing.Color.White;
      this.roundedPanel1.RoundedCornerRadius = 20;
      this.roundedPanel1.Size = new System.Drawing.Size(849, 43);
      this.roundedPanel1.TabIndex = 14;
      // 
      // buttonHide
      // 
      this.buttonHide.Anchor = System.Windows.Forms.AnchorStyles.Right;
      this.buttonHide.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonHide.BackgroundImage")));
      this.buttonHide.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
      this.buttonHide.Location = new System.Drawing.Point(804, 7);
      this.buttonHide.Cursor = System.Windows.Forms.Cursors.Hand;
      this.buttonHide.Name = "buttonHide";
      this.buttonHide.Size = new System.Drawing.Size(38, 32);
      this.buttonHide.TabIndex = 13;
      this.buttonHide.TabStop = false;
      this.buttonHide.Click += new System.EventHandler(this.buttonHide_Click);
      // 
      // ZalvetorBanner
      // 
      this.BackColor = System.Drawing.Color.Transparent;
      this.Controls.Add(this.roundedPanel1);
      this.Name = "ZalvetorBanner";
      this.Size = new System.Drawing.Size(849, 43);
      this.roundedPanel1.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.buttonHide)).EndInit();
      this.ResumeLayout(false);

    }

    #endregion

    private System.Windows.Forms.WebBrowser webBrowserMessage;
    private Zalvetor.Exodus.UI.Controls.RoundedPanel roundedPanel1;
    private System.Windows.Forms.PictureBox buttonHide;
  }
}
