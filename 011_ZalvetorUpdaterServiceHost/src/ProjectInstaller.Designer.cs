namespace Zalvetor.UpdaterService.Host
{
    partial class ProjectInstaller
    {
        /// <summary>
        ///  Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        ///  Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        ///  Required method for Designer support - do not modify
        ///  the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.UpdaterServiceProcessInstaller = new System.ServiceProcess.ServiceProcessInstaller();
            this.serviceInstaller1= new System.ServiceProcess.ServiceInstaller();
            // 
            // UpdaterServiceProcessInstaller
            // 
            this.UpdaterServiceProcessInstaller.Account = System.ServiceProcess.ServiceAccount.LocalSystem;
            this.UpdaterServiceProcessInstaller.Password = null;
            this.UpdaterServiceProcessInstaller.Username = null;
            //
            // serviceInstaller1
            //
            this.serviceInstaller1.ServiceName = "Zalvetor Update Service Host";


            // 
            // ProjectInstaller
            // 
            this.Installers.AddRange(new System.Configuration.Install.Installer[] {
            this.UpdaterServiceProcessInstaller,
            this.serviceInstaller1});

        }

        #endregion

        private System.ServiceProcess.ServiceProcessInstaller UpdaterServiceProcessInstaller;
        private System.ServiceProcess.ServiceInstaller serviceInstaller1;
    }
}
