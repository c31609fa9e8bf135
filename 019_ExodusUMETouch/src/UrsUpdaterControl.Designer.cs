namespace Exodus.UMETouch
{
    partial class UrsUpdaterControl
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

        #region - Component Designer generated code -

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UrsUpdaterControl));
            this.labelStatusIndication = new System.Windows.Forms.Label();
            this.progressbarFake = new System.Windows.Forms.ProgressBar();
            this.tableMain = new Zalvetor.Exodus.UI.Controls.DoubleBufferedTableLayoutPanel();
            this.pictureResult = new System.Windows.Forms.PictureBox();
            this.tableMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureResult)).BeginInit();
            this.SuspendLayout();
            // 
            // labelStatusIndication
            // 
            resources.ApplyResources(this.labelStatusIndication, "labelStatusIndication");
            this.labelStatusIndication.Font = TouchUI.Default.MessageText;
            this.labelStatusIndication.Name = "labelStatusIndication";
            // 
            // progressbarFake
            // 
            resources.ApplyResources(this.progressbarFake, "progressbarFake");
            this.progressbarFake.MarqueeAnimationSpeed = 0;
            this.progressbarFake.Name = "progressbarFake";
            // 
            // tableMain
            // 
            resources.ApplyResources(this.tableMain, "tableMain");
            this.tableMain.Controls.Add(this.labelStatusIndication, 0, 0);
            this.tableMain.Controls.Add(this.pictureResult, 2, 0);
            this.tableMain.Controls.Add(this.progressbarFake, 1, 0);
            this.tableMain.Name = "tableMain";
            // 
            // pictureResult
            // 
            resources.ApplyResources(this.pictureResult, "pictureResult");
            this.pictureResult.Name = "pictureResult";
            this.pictureResult.TabStop = false;
            // 
            // UrsUpdaterControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.tableMain);
            this.Name = "UrsUpdaterControl";
            this.tableMain.ResumeLayout(false);
            this.tableMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureResult)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ProgressBar progressbarFake;
        private System.Windows.Forms.PictureBox pictureResult;
        private System.Windows.Forms.Label labelStatusIndication;
        private Zalvetor.Exodus.UI.Controls.DoubleBufferedTableLayoutPanel tableMain;
    }
}
