/*
 * Shows a caption and a web page in a lightbox, and each answer button sets the dialog result and
 * closes the form. When print data is visible and has a URL, the constructor creates a second
 * WebBrowser that is never added to the form, and it starts loading at once. Its completion
 * enables the print button, which prints that browser. The main page only loads in OnLoad, after
 * layout adaptation. Dispose unhooks and releases both browsers.
 */
using System.Windows.Forms;
using System.Drawing;
using System;
using Zalvetor.Exodus.Utilities;
using Zalvetor.Exodus.UI.Controls;

namespace Exodus.UMETouch {
    public class BooleanWebDialog : LightboxDialog {
        private readonly string _url;
        private readonly WebBrowser _printBrowser;
        private System.ComponentModel.IContainer components;
        private RoundedPanel roundedPanel;
        private ExodusButton mYesButton;
        private SmoothPanel panelButtons;
        private SmoothLabel labelTitle;
        private ExodusButton mCancelButton;
        private ExodusButton mNoButton;
        private ExodusButton mPrintButton;
        private DoubleBufferedTableLayoutPanel tableLayoutPanel1;
        private SmoothPanel framePanel;
        private WebBrowser mBrowser;
        private DoubleBufferedTableLayoutPanel tableLayoutPanel2;

        public BooleanWebDialog(string caption, string url, string yesCaption, string noCaption, string cancelCaption,
            PrintData printData) {
            InitializeComponent();
            labelTitle.Text = caption;
            _url = url;
            mYesButton.Text = yesCaption;
            mNoButton.Text = noCaption;
            // A null or empty cancel caption hides the cancel button, so only yes and no are
            // offered.
            if(!string.IsNullOrEmpty(cancelCaption)) {
                mCancelButton.Text = cancelCaption;
            } else {
                mCancelButton.Visible = false;
            }

            // This is the only place _printBrowser is created; if either check fails, it stays
            // null.
            if(printData.Visible && !string.IsNullOrEmpty(printData.Url)) {
                mPrintButton.Text = printData.Caption;
                mPrintButton.Visible = true;
                // Setting Url starts navigation immediately, so the print document loads while the
                // dialog is still being built.
                _printBrowser = new WebBrowser { Url = new Uri(printData.Url) };
                _printBrowser.DocumentCompleted += PrintDocumentCompleted;
            }            
        }

        private void PrintDocumentCompleted(object s, WebBrowserDocumentCompletedEventArgs e)
        {
            mPrintButton.Enabled = true;
        }

        protected override void OnLoad(EventArgs e) {
            base.OnLoad(e);
            // Navigation waits until OnLoad, so constructing the dialog does not fetch the main
            // page.
            AdaptResolutions();
            mBrowser.Navigate(_url);
        }

        private void AdaptResolutions()
        {
            // The outer panels are scaled against the form, and the inner table against
            // roundedPanel; the title is only shifted vertically.
            LowResSupport.AdaptAnchoredLocationsAndSizes(new Control[] { roundedPanel, panelButtons }, this);
            LowResSupport.AdaptAnchoredLocationsAndSizes(new Control[] { tableLayoutPanel1 }, roundedPanel);
            labelTitle.Top = LowResSupport.AdaptVertically(labelTitle.Top);
        }

        private void OnDisposed()
        {
            if (_printBrowser != null && !_printBrowser.IsDisposed)
            {
                // The handler is removed before disposal so a late completion cannot touch this
                // form's button.
                _printBrowser.DocumentCompleted -= PrintDocumentCompleted;
                _printBrowser.Dispose();
            }

            if(!mBrowser.IsDisposed) {
                mBrowser.Dispose();
            }
        }

        protected void OnYesButtonPress(object sender, EventArgs e) {
            SetResultAndClose(DialogResult.Yes);
        }

        protected void OnNoButtonPress(object sender, EventArgs e) {
            SetResultAndClose(DialogResult.No);
        }

        protected void OnCancelButtonPress(object sender, EventArgs e) {
            SetResultAndClose(DialogResult.Cancel);
        }

        protected void OnPrintButtonPress(object sender, EventArgs e) {
           _printBrowser.Print();
        }

        private void SetResultAndClose(DialogResult result) {
            // DialogResult is set before Close so the ShowDialog caller reads the chosen answer.
            DialogResult = result;
            Close();
        }

        protected override void Dispose(bool disposing) {
            if(disposing && (components != null)) {
                components.Dispose();
            }
            // OnDisposed runs on both dispose paths, not only when disposing is true.
            OnDisposed();
            base.Dispose(disposing);
        }
        
        #region Designer generated code
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BooleanWebDialog));
            this.roundedPanel = new Zalvetor.Exodus.UI.Controls.RoundedPanel();
            this.tableLayoutPanel1 = new Zalvetor.Exodus.UI.Controls.DoubleBufferedTableLayoutPanel();
            this.labelTitle = new Zalvetor.Exodus.UI.Controls.SmoothLabel();
            this.panelButtons = new Zalvetor.Exodus.UI.Controls.SmoothPanel();
            this.tableLayoutPanel2 = new Zalvetor.Exodus.UI.Controls.DoubleBufferedTableLayoutPanel();
            this.mNoButton = new Zalvetor.Exodus.UI.Controls.ExodusButton();
            this.mYesButton = new Zalvetor.Exodus.UI.Controls.ExodusButton();
            this.mCancelButton = new Zalvetor.Exodus.UI.Controls.ExodusButton();
            this.mPrintButton = new Zalvetor.Exodus.UI.Controls.ExodusButton();
            this.framePanel = new Zalvetor.Exodus.UI.Controls.SmoothPanel();
            this.mBrowser = new System.Windows.Forms.WebBrowser();
            this.roundedPanel.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.panelButtons.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.framePanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // roundedPanel
            // 
            this.roundedPanel.Controls.Add(this.tableLayoutPanel1);
            resources.ApplyResources(this.roundedPanel, "roundedPanel");
            this.roundedPanel.Name = "roundedPanel";
            this.roundedPanel.RoundedCornerBackColor = System.Drawing.Color.White;
            this.roundedPanel.RoundedCornerRadius = 20;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.labelTitle, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.panelButtons, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.framePanel, 0, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // labelTitle
            // 
            resources.ApplyResources(this.labelTitle, "labelTitle");
            this.labelTitle.Font = TouchUI.Default.Titles;
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.UseMnemonic = false;
            // 
            // panelButtons
            // 
            this.panelButtons.Controls.Add(this.tableLayoutPanel2);
            this.panelButtons.Controls.Add(this.mCancelButton);
            this.panelButtons.Controls.Add(this.mPrintButton);
            resources.ApplyResources(this.panelButtons, "panelButtons");
            this.panelButtons.Name = "panelButtons";
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.mNoButton, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.mYesButton, 2, 0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // mNoButton
            // 
            resources.ApplyResources(this.mNoButton, "mNoButton");
            this.mNoButton.Name = "mNoButton";
            this.mNoButton.UseCompatibleTextRendering = true;
            this.mNoButton.Click += new System.EventHandler(this.OnNoButtonPress);
            // 
            // mYesButton
            // 
            resources.ApplyResources(this.mYesButton, "mYesButton");
            this.mYesButton.Name = "mYesButton";
            this.mYesButton.UseCompatibleTextRendering = true;
            this.mYesButton.Click += new System.EventHandler(this.OnYesButtonPress);
            // 
            // mCancelButton
            // 
            resources.ApplyResources(this.mCancelButton, "mCancelButton");
            this.mCancelButton.Name = "mCancelButton";
            this.mCancelButton.UseCompatibleTextRendering = true;
            this.mCancelButton.Click += new System.EventHandler(this.OnCancelButtonPress);
            // 
            // mPrintButton
            // 
            resources.ApplyResources(this.mPrintButton, "mPrintButton");
            this.mPrintButton.Name = "mPrintButton";
            this.mPrintButton.UseCompatibleTextRendering = true;
            this.mPrintButton.Click += new System.EventHandler(this.OnPrintButtonPress);
            // 
            // framePanel
            // 
            this.framePanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.framePanel.Controls.Add(this.mBrowser);
            resources.ApplyResources(this.framePanel, "framePanel");
            this.framePanel.Name = "framePanel";
            // 
            // mBrowser
            // 
            resources.ApplyResources(this.mBrowser, "mBrowser");
            this.mBrowser.Name = "mBrowser";
            // 
            // BooleanWebDialog
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.roundedPanel);
            this.Name = "BooleanWebDialog";
            resources.ApplyResources(this, "$this");
            this.roundedPanel.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.panelButtons.ResumeLayout(false);
            this.panelButtons.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.framePanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion Designer generated code

        
    }

    
}
