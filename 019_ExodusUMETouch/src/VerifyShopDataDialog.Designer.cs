using Zalvetor.Exodus.UI.Controls;
using Exodus.Core.Helpers;
using Exodus.UMETouch.Controls;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Exodus.UMETouch
{
    public class VerifyShopDataDialog : LightboxDialog
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private RoundedDialog roundedDialog;
        private SmoothLabel labelMessage;
        private ExodusButton mYesButton;
        private ExodusButton mNoButton;
        private ShopDataControl shopDataControl1;
        private Label labelCaption;
        public string SeverRecordShopDbId { get; private set; }

        public VerifyShopDataDialog(UnitToShopMatchingHelper.UnitShopData shopData) : this()
        {
            this.shopDataControl1.ShopData = shopData;
            SeverRecordShopDbId = shopData.ShopDbId;
        }

        public VerifyShopDataDialog()
        {
            this.InitializeComponent();
        }

        public string Caption
        {
            set { this.labelCaption.Text = value; }
            get { return this.labelCaption.Text; }
        }

        public string Message
        {
            set { this.labelMessage.Text = value; }
            get { return this.labelMessage.Text; }
        }

        protected void OnYesButtonPress(object sender, EventArgs e){
            this.DialogResult = DialogResult.Yes;
            this.Close();
        }

        protected void OnNoButtonPress(object sender, EventArgs e){
            this.DialogResult = DialogResult.No;
            this.Close();
        }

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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VerifyShopDataDialog));
            this.roundedDialog = new Zalvetor.Exodus.UI.Controls.RoundedDialog();
            this.shopDataControl1 = new Exodus.UMETouch.Controls.ShopDataControl();
            this.labelMessage = new Zalvetor.Exodus.UI.Controls.SmoothLabel();
            this.mYesButton = new Zalvetor.Exodus.UI.Controls.ExodusButton();
            this.mNoButton = new Zalvetor.Exodus.UI.Controls.ExodusButton();
            this.labelCaption = new System.Windows.Forms.Label();
            this.roundedDialog.SuspendLayout();
            this.SuspendLayout();
            // 
            // roundedDialog
            // 
            this.roundedDialog.ContentBackColor = System.Drawing.Color.White;
            this.roundedDialog.Controls.Add(this.shopDataControl1);
            this.roundedDialog.Controls.Add(this.labelMessage);
            this.roundedDialog.Controls.Add(this.mYesButton);
            this.roundedDialog.Controls.Add(this.mNoButton);
            this.roundedDialog.Controls.Add(this.labelCaption);
            resources.ApplyResources(this.roundedDialog, "roundedDialog");
            this.roundedDialog.Name = "roundedDialog";
            this.roundedDialog.RoundedCornerRadius = 20;
            this.roundedDialog.TitleBackColor = System.Drawing.Color.WhiteSmoke;
            this.roundedDialog.TitleHeight = 40;
            // 
            // shopDataControl1
            // 
            resources.ApplyResources(this.shopDataControl1, "shopDataControl1");
            this.shopDataControl1.Name = "shopDataControl1";
            this.shopDataControl1.ShopData = null;
            // 
            // labelMessage
            // 
            resources.ApplyResources(this.labelMessage, "labelMessage");
            this.labelMessage.Name = "labelMessage";
            // 
            // mYesButton
            // 
            resources.ApplyResources(this.mYesButton, "mYesButton");
            this.mYesButton.Name = "mYesButton";
            this.mYesButton.Click += OnYesButtonPress;
            // 
            // mNoButton
            // 
            resources.ApplyResources(this.mNoButton, "mNoButton");
            this.mNoButton.Name = "mNoButton";
            this.mNoButton.Click += OnNoButtonPress;
            // 
            // labelCaption
            // 
            resources.ApplyResources(this.labelCaption, "labelCaption");
            this.labelCaption.Name = "labelCaption";
            this.labelCaption.UseMnemonic = false;
            // 
            // VerifyShopDataDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.roundedDialog);
            this.Name = "VerifyShopDataDialog";
            this.roundedDialog.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
