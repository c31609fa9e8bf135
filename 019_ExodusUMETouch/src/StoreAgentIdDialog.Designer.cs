namespace Exodus.UMETouch
{
    partial class StoreAgentIdDialog
    {
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StoreAgentIdDialog));
            this.roundedPanel1 = new Zalvetor.Exodus.UI.Controls.RoundedPanel();
            this.elementHost1 = new System.Windows.Forms.Integration.ElementHost();
            this.storeAgentIdControl1 = new Exodus.Controls.StoreAgentIdControl();
            this.roundedPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // roundedPanel1
            // 
            this.roundedPanel1.Controls.Add(this.elementHost1);
            resources.ApplyResources(this.roundedPanel1, "roundedPanel1");
            this.roundedPanel1.Name = "roundedPanel1";
            this.roundedPanel1.RoundedCornerBackColor = System.Drawing.Color.White;
            this.roundedPanel1.RoundedCornerRadius = 20;
            // 
            // elementHost1
            // 
            this.elementHost1.BackColorTransparent = true;
            resources.ApplyResources(this.elementHost1, "elementHost1");
            this.elementHost1.Name = "elementHost1";
            this.elementHost1.Child = this.storeAgentIdControl1;
            // 
            // StoreAgentIdDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.roundedPanel1);
            this.Name = "StoreAgentIdDialog";
            this.roundedPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private Zalvetor.Exodus.UI.Controls.RoundedPanel roundedPanel1;
        private System.Windows.Forms.Integration.ElementHost elementHost1;
        private Exodus.Controls.StoreAgentIdControl storeAgentIdControl1;
    }
}
