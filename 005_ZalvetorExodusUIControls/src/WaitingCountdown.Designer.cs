using System.ComponentModel;
using System.Windows.Forms;

namespace Zalvetor.Exodus.UI.Controls
{
    partial class WaitingCountdown
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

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

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tableLayoutMain = new System.Windows.Forms.TableLayoutPanel();
            this.pictureBoxWaiting = new System.Windows.Forms.PictureBox();
            this.labelCounter = new System.Windows.Forms.Label();
            this.timer = new System.Windows.Forms.Timer(this.components);
            this.tableLayoutMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxWaiting)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutMain
            // 
            this.tableLayoutMain.AutoSize = true;
            this.tableLayoutMain.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutMain.ColumnCount = 1;
            this.tableLayoutMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutMain.Controls.Add(this.pictureBoxWaiting, 0, 0);
            this.tableLayoutMain.Controls.Add(this.labelCounter, 0, 2);
            this.tableLayoutMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutMain.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutMain.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutMain.Name = "tableLayoutMain";
            this.tableLayoutMain.RowCount = 3;
            this.tableLayoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 3F));
            this.tableLayoutMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutMain.Size = new System.Drawing.Size(32, 58);
            this.tableLayoutMain.TabIndex = 0;
            // 
            // pictureBoxWaiting
            // 
            this.pictureBoxWaiting.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.pictureBoxWaiting.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pictureBoxWaiting.Image = global::Zalvetor.Exodus.UI.Controls.Properties.Resources.WaitingCountdown;
            this.pictureBoxWaiting.Location = new System.Drawing.Point(0, 0);
            this.pictureBoxWaiting.Margin = new System.Windows.Forms.Padding(0);
            this.pictureBoxWaiting.Name = "pictureBoxWaiting";
            this.pictureBoxWaiting.Size = new System.Drawing.Size(32, 32);
            this.pictureBoxWaiting.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pictureBoxWaiting.TabIndex = 0;
            this.pictureBoxWaiting.TabStop = false;
            // 
            // labelCounter
            // 
            this.labelCounter.AutoSize = true;
            this.labelCounter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelCounter.ForeColor = System.Drawing.Color.White;
            this.labelCounter.Location = new System.Drawing.Point(0, 35);
            this.labelCounter.Margin = new System.Windows.Forms.Padding(0);
            this.labelCounter.Name = "labelCounter";
            this.labelCounter.Size = new System.Drawing.Size(32, 23);
            this.labelCounter.TabIndex = 1;
            this.labelCounter.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.labelCounter.UseMnemonic = false;
            // 
            // timer
            // 
            this.timer.Interval = 1000;
            // 
            // WaitingCountdown
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoSize = true;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.tableLayoutMain);
            this.Font = new System.Drawing.Font("Tahoma", 14.25F, System.Drawing.FontStyle.Bold);
            this.Name = "WaitingCountdown";
            this.Size = new System.Drawing.Size(32, 58);
            this.tableLayoutMain.ResumeLayout(false);
            this.tableLayoutMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxWaiting)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private TableLayoutPanel tableLayoutMain;
        private PictureBox pictureBoxWaiting;
        private Label labelCounter;
        private Timer timer;

        #endregion
    }
}
