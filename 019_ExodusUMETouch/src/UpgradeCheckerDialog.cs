/*
 * Shows a borderless, topmost window that hosts a web browser on the upgrade checker page beneath
 * a toolbar. The constructor fixes the window size first, scaling it on low-resolution screens. It
 * then builds the full-width toolbar, wires its four button events, and only then creates the
 * browser, whose placement depends on the toolbar height. Back and forward use the browser's
 * history, close closes the form, and the keyboard button is passed on to subscribers of
 * OpenKeyboard.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Exodus.UMETouch.Properties;
using Exodus.Core.Helpers;
using System.ComponentModel;
using Zalvetor.Exodus.UI.Controls;

namespace Exodus.UMETouch
{
    public class UpgradeCheckerDialog : Form
    {
        /// <summary>
        /// Static and mutable, so a value assigned before construction is the page that gets
        /// loaded.
        /// </summary>
        public static string UpgradeCheckerURI = "http://www.upgrades.example/upgradechecker";
        readonly UpgradeCheckerToolbar mToolBar;
        WebBrowser mWebBrowser;
        IContainer components;

        readonly Size mSize = new Size(1024, 600);

        public event EventHandler OpenKeyboard;

        public UpgradeCheckerDialog()
        {
            InitializeComponent();

            // This must run before ClientSize and the toolbar are set, since both read mSize.
            if (LowresHelper.IsLowRes)
                mSize = new Size(
                    LowResSupport.AdaptHorizontally(mSize.Width), 
                    LowResSupport.AdaptVertically(mSize.Height));

            ClientSize = mSize;
            
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.CenterScreen;
            
            mToolBar = new UpgradeCheckerToolbar(
                this,
                0, 0, mSize.Width, Resources.toolbar_background.Height,
                Resources.back_normal, Resources.back_pressed,
                Resources.forward_normal, Resources.forward_pressed,
                Resources.keyboard_normal, Resources.keyboard_pressed,
                Resources.close_normal, Resources.close_pressed);
            mToolBar.GoBackClicked += new EventHandler(mToolBar_GoBackClicked);
            mToolBar.GoForwardClicked += new EventHandler(mToolBar_GoForwardClicked);
            mToolBar.OpenKeyboardClicked += new EventHandler(mToolBar_OpenKeyboardClicked);
            mToolBar.CloseClicked += new EventHandler(mToolBar_CloseClicked);

            InitWebBrowser();
        }

        void InitWebBrowser()
        {
            mWebBrowser = new WebBrowser();
            Controls.Add(mWebBrowser);

            // The browser fills the space below the toolbar; with a 1024x600 window and a 60-pixel
            // toolbar it gets 1024x540. Width matches the client width because the form has no
            // border.
            mWebBrowser.Location = new Point(0, mToolBar.Height);
            mWebBrowser.Size = new Size(this.Width, this.Height - mToolBar.Height);
            mWebBrowser.Navigate(UpgradeCheckerURI);

            mWebBrowser.IsWebBrowserContextMenuEnabled = false;
            // Pop-ups are cancelled, so links aimed at a new window open nothing.
            mWebBrowser.NewWindow += (sender, e) => { e.Cancel = true; };
        }

        void mToolBar_CloseClicked(object sender, EventArgs e)
        {
            Close();
        }

        void mToolBar_OpenKeyboardClicked(object sender, EventArgs e)
        {
            // With no subscribers, the button does nothing.
            if (OpenKeyboard != null)
                OpenKeyboard(this, EventArgs.Empty);
        }

        void mToolBar_GoForwardClicked(object sender, EventArgs e)
        {
            // When there is no forward history, GoForward returns false and nothing changes;
            // GoBack behaves the same way.
            mWebBrowser.GoForward();
        }

        void mToolBar_GoBackClicked(object sender, EventArgs e)
        {
            mWebBrowser.GoBack();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Turning off auto-scaling keeps the computed pixel sizes from being rescaled by system
        /// DPI.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            Text = "UpgradeCheckerDialog";
            TopMost = true;
        }
    }
}
