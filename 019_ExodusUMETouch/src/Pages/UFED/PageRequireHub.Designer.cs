using System.Drawing;
using Zalvetor.Exodus.UI.Controls;
using Exodus.UMETouch.Properties;

namespace Exodus.UMETouch.Pages.UFED
{
    partial class PageRequireHub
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
            components = new System.ComponentModel.Container();
            tableLayoutPanelMain = new DoubleBufferedTableLayoutPanel(components);
            roundedAdapterPanel = new RoundedPanel();
            tableLayoutPanelSource = new DoubleBufferedTableLayoutPanel(components);
            labelModelSide = new System.Windows.Forms.Label();
            panelContent = new RoundedPanel();
            tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            labelInstructions = new System.Windows.Forms.Label();
            pictureBox1 = new System.Windows.Forms.PictureBox();
            pictureModel = new System.Windows.Forms.PictureBox();
            labelModelName = new AutoFontSizeLabel();
            tableLayoutPanelMain.SuspendLayout();
            panelContent.SuspendLayout();
            tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(pictureBox1)).BeginInit();
            roundedAdapterPanel.SuspendLayout();
            tableLayoutPanelSource.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(pictureModel)).BeginInit();
            SuspendLayout();
            // 
            // tableLayoutPanelMain
            // 
            tableLayoutPanelMain.ColumnCount = 2;
            tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanelMain.Controls.Add(panelContent, 1, 0);
            tableLayoutPanelMain.Controls.Add(roundedAdapterPanel, 0, 0);
            tableLayoutPanelMain.Dock = System.Windows.Forms.DockStyle.Fill;
            tableLayoutPanelMain.Location = new System.Drawing.Point(0, 0);
            tableLayoutPanelMain.Name = "tableLayoutPanelMain";
            tableLayoutPanelMain.RowCount = 1;
            tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanelMain.Size = new System.Drawing.Size(950, 430);
            tableLayoutPanelMain.TabIndex = 3;
            // 
            // roundedAdapterPanel
            // 
            roundedAdapterPanel.Controls.Add(tableLayoutPanelSource);
            roundedAdapterPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            roundedAdapterPanel.Location = new System.Drawing.Point(3, 3);
            roundedAdapterPanel.Name = "roundedAdapterPanel";
            roundedAdapterPanel.Padding = new System.Windows.Forms.Padding(10);
            roundedAdapterPanel.RoundedCornerBackColor = System.Drawing.Color.White;
            roundedAdapterPanel.RoundedCornerRadius = 10;
            roundedAdapterPanel.Size = new System.Drawing.Size(305, 424);
            roundedAdapterPanel.TabIndex = 2;
            // 
            // tableLayoutPanelSource
            // 
            tableLayoutPanelSource.ColumnCount = 1;
            tableLayoutPanelSource.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanelSource.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            tableLayoutPanelSource.Controls.Add(labelModelName, 0, 2);
            tableLayoutPanelSource.Controls.Add(labelModelSide, 0, 0);
            tableLayoutPanelSource.Controls.Add(pictureModel, 0, 1);
            tableLayoutPanelSource.Dock = System.Windows.Forms.DockStyle.Fill;
            tableLayoutPanelSource.Location = new System.Drawing.Point(10, 10);
            tableLayoutPanelSource.Name = "tableLayoutPanelSource";
            tableLayoutPanelSource.RowCount = 3;
            tableLayoutPanelSource.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tableLayoutPanelSource.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanelSource.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tableLayoutPanelSource.Size = new System.Drawing.Size(285, 404);
            tableLayoutPanelSource.TabIndex = 2;
            // 
            // labelModelSide
            // 
            labelModelSide.Dock = System.Windows.Forms.DockStyle.Top;
            labelModelSide.Font = new Font("Arial", 15.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(177)));
            labelModelSide.ForeColor = System.Drawing.Color.FromArgb(0, 64, 128);
            labelModelSide.Location = new System.Drawing.Point(3, 0);
            labelModelSide.Name = "labelModelSide";
            labelModelSide.Size = new System.Drawing.Size(279, 45);
            labelModelSide.TabIndex = 2;
            labelModelSide.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            labelModelSide.UseMnemonic = false;
            // 
            // panelContent
            // 
            panelContent.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            panelContent.Controls.Add(tableLayoutPanel1);
            panelContent.Dock = System.Windows.Forms.DockStyle.Fill;
            panelContent.Location = new System.Drawing.Point(314, 3);
            panelContent.Name = "panelContent";
            panelContent.Padding = new System.Windows.Forms.Padding(10);
            panelContent.RoundedCornerBackColor = System.Drawing.Color.White;
            panelContent.RoundedCornerRadius = 10;
            panelContent.Size = new System.Drawing.Size(633, 424);
            panelContent.TabIndex = 3;
            // 
            // tableLayoutPanel1
            // 
            tableLayoutPanel1.ColumnCount = 1;
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            tableLayoutPanel1.Controls.Add(labelInstructions, 0, 0);
            tableLayoutPanel1.Controls.Add(pictureBox1, 0, 1);
            tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            tableLayoutPanel1.Location = new System.Drawing.Point(10, 10);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 2;
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanel1.Size = new System.Drawing.Size(613, 404);
            tableLayoutPanel1.TabIndex = 2;
            // 
            // labelInstructions
            // 
            labelInstructions.Dock = System.Windows.Forms.DockStyle.Fill;
            labelInstructions.Font = new Font("Arial", 15.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            labelInstructions.Location = new System.Drawing.Point(20, 20);
            labelInstructions.Margin = new System.Windows.Forms.Padding(20);
            labelInstructions.Name = "labelInstructions";
            labelInstructions.Size = new System.Drawing.Size(573, 72);
            labelInstructions.TabIndex = 1;
            labelInstructions.Text = "[Localizable prompt]";
            labelInstructions.UseMnemonic = false;
            // 
            // pictureBox1
            // 
            pictureBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            pictureBox1.Image = Resources_Ufed.Device_Adapter;
            pictureBox1.Location = new System.Drawing.Point(3, 115);
            pictureBox1.Name = "pictureBox1";
            pictureBox1.Size = new System.Drawing.Size(607, 286);
            pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            pictureBox1.TabIndex = 2;
            pictureBox1.TabStop = false;
            // 
            // pictureModel
            // 
            pictureModel.BackColor = System.Drawing.Color.Transparent;
            pictureModel.Dock = System.Windows.Forms.DockStyle.Fill;
            pictureModel.Location = new System.Drawing.Point(10, 55);
            pictureModel.Margin = new System.Windows.Forms.Padding(10);
            pictureModel.Name = "pictureModel";
            pictureModel.Size = new System.Drawing.Size(265, 316);
            pictureModel.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            pictureModel.TabIndex = 3;
            pictureModel.TabStop = false;
            // 
            // labelModelName
            // 
            labelModelName.AutoSize = true;
            labelModelName.BackColor = System.Drawing.Color.White;
            labelModelName.Dock = System.Windows.Forms.DockStyle.Bottom;
            labelModelName.Font = new Font("Arial", 14.5F);
            labelModelName.ForeColor = System.Drawing.Color.FromArgb(0, 64, 128);
            labelModelName.Location = new System.Drawing.Point(3, 381);
            labelModelName.Name = "labelModelName";
            labelModelName.Size = new System.Drawing.Size(279, 23);
            labelModelName.TabIndex = 4;
            labelModelName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // PageRequireHub
            // 
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            Controls.Add(tableLayoutPanelMain);
            Name = "PageRequireHub";
            Size = new System.Drawing.Size(950, 430);
            tableLayoutPanelMain.ResumeLayout(false);
            panelContent.ResumeLayout(false);
            tableLayoutPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(pictureBox1)).EndInit();
            roundedAdapterPanel.ResumeLayout(false);
            tableLayoutPanelSource.ResumeLayout(false);
            tableLayoutPanelSource.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(pictureModel)).EndInit();
            ResumeLayout(false);
        }
        private DoubleBufferedTableLayoutPanel tableLayoutPanelMain;
        private RoundedPanel panelContent;
        private System.Windows.Forms.Label labelInstructions;
        private RoundedPanel roundedAdapterPanel;
        private DoubleBufferedTableLayoutPanel tableLayoutPanelSource;
        private AutoFontSizeLabel labelModelName;
        private System.Windows.Forms.Label labelModelSide;
        private System.Windows.Forms.PictureBox pictureModel;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.PictureBox pictureBox1;
    }
}
