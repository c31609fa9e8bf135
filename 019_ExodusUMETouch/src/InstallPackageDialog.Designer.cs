namespace Exodus.UMETouch
{
    partial class InstallPackageDialog
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InstallPackageDialog));
            this.PackageCtrl = new Exodus.UMETouch.Dialogs.Lightbox.InstallPackageCtrl();
            this.SuspendLayout();
            // 
            // PackageCtrl
            // 
            resources.ApplyResources(this.PackageCtrl, "PackageCtrl");
            this.PackageCtrl.Name = "PackageCtrl";
            this.PackageCtrl.SelectedItems = ((System.Collections.Generic.List<object>)(resources.GetObject("PackageCtrl.SelectedItems")));
            this.PackageCtrl.Cancel += new System.EventHandler(this.PackageCtrl_Cancel);
            this.PackageCtrl.OK += new System.EventHandler(this.PackageCtrl_OK);
            // 
            // InstallPackageDialog
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.PackageCtrl);
            this.Name = "InstallPackageDialog";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);
        }

        #endregion

        private Exodus.UMETouch.Dialogs.Lightbox.InstallPackageCtrl PackageCtrl;
    }
}
