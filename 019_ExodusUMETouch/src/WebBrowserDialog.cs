using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Zalvetor.Exodus.UI.Controls;

namespace Exodus.UMETouch
{
    public class WebBrowserDialog : LightboxDialog
    {
        private string m_url;
        private WebBrowser m_browser;
        private IContainer components;
        private RoundedPanel roundedPanel1;
        private TableLayoutPanel tableLayoutPanel1;
        private Panel panelButtons;
        private ExodusButton exodusButtonClose;
        private Panel panelBrowser;
        private ExodusButton exodusButtonBack;

        protected override bool UseCenterLayoutEngine
        {
            get { return false; }
        }

        public WebBrowserDialog(string url)
        {
            m_url = string.Copy(url);

            InitializeComponent();

            m_browser = new WebBrowser
            {
                Dock = DockStyle.Fill,
                Name = "webBrowserHelp",
                WebBrowserShortcutsEnabled = false,
                IsWebBrowserContextMenuEnabled = false,
                AllowNavigation = true
            };
            m_browser.Parent = panelBrowser;

            m_browser.CanGoBackChanged += mbrowser_CanGoBackChanged;
            m_browser.Navigating += mbrowser_Navigating;
        }

        protected override void OnLoad(System.EventArgs e)
        {
            base.OnLoad(e);
            exodusButtonBack.Enabled = false;
            m_browser.Navigate(m_url);
        }

        private void exodusButtonClose_Click(object sender, System.EventArgs e)
        {
            if (m_browser != null)
            {
                m_browser.CanGoBackChanged -= mbrowser_CanGoBackChanged;
                m_browser.Navigating -= mbrowser_Navigating;
                m_browser.Parent = null;
                m_browser.Dispose();
                m_browser = null;
            }
            base.Close();
        }

        private void mbrowser_CanGoBackChanged(object sender, System.EventArgs e)
        {
            exodusButtonBack.Enabled = m_browser.CanGoBack;
        }

        private void mbrowser_Navigating(object sender, WebBrowserNavigatingEventArgs e)
        {
            e.Cancel = Directory.Exists(e.Url.LocalPath);
        }

        private void exodusButtonBack_Click(object sender, System.EventArgs e)
        {
            if (m_browser.CanGoBack)
            {
                m_browser.GoBack();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            roundedPanel1 = new RoundedPanel();
            tableLayoutPanel1 = new TableLayoutPanel();
            panelButtons = new Panel();
            exodusButtonBack = new ExodusButton();
            exodusButtonClose = new ExodusButton();
            panelBrowser = new Panel();
            roundedPanel1.SuspendLayout();
            tableLayoutPanel1.SuspendLayout();
            panelButtons.SuspendLayout();
            SuspendLayout();
            roundedPanel1.AutoSize = true;
            roundedPanel1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            roundedPanel1.Controls.Add(tableLayoutPanel1);
            roundedPanel1.Dock = DockStyle.Fill;
            roundedPanel1.Location = new Point(13, 238);
            roundedPanel1.Margin = new Padding(0, 10, 0, 0);
            roundedPanel1.Name = "roundedPanel1";
            roundedPanel1.Padding = new Padding(15, 15, 15, 0);
            roundedPanel1.RoundedCornerBackColor = Color.White;
            roundedPanel1.RoundedCornerRadius = 20;
            roundedPanel1.Size = new Size(877, 83);
            roundedPanel1.TabIndex = 0;
            tableLayoutPanel1.AutoSize = true;
            tableLayoutPanel1.ColumnCount = 1;
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
            tableLayoutPanel1.Controls.Add(panelButtons, 0, 1);
            tableLayoutPanel1.Controls.Add(panelBrowser, 0, 0);
            tableLayoutPanel1.Dock = DockStyle.Fill;
            tableLayoutPanel1.Location = new Point(15, 15);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 2;
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
            tableLayoutPanel1.RowStyles.Add(new RowStyle());
            tableLayoutPanel1.Size = new Size(847, 68);
            tableLayoutPanel1.TabIndex = 0;
            panelButtons.Controls.Add(exodusButtonBack);
            panelButtons.Controls.Add(exodusButtonClose);
            panelButtons.Dock = DockStyle.Fill;
            panelButtons.Location = new Point(3, 9);
            panelButtons.Name = "panelButtons";
            panelButtons.Size = new Size(841, 56);
            panelButtons.TabIndex = 0;
            exodusButtonBack.AutoSize = true;
            exodusButtonBack.Dock = DockStyle.Right;
            exodusButtonBack.Font = new Font("Tahoma", 14f, FontStyle.Bold);
            exodusButtonBack.Location = new Point(674, 0);
            exodusButtonBack.Name = "exodusButtonBack";
            exodusButtonBack.Size = new Size(80, 53);
            exodusButtonBack.TabIndex = 1;
            exodusButtonBack.Text = "Back";
            exodusButtonBack.Click += exodusButtonBack_Click;
            exodusButtonClose.AutoSize = true;
            exodusButtonClose.Dock = DockStyle.Right;
            exodusButtonClose.Font = new Font("Tahoma", 14f, FontStyle.Bold);
            exodusButtonClose.Location = new Point(754, 0);
            exodusButtonClose.Name = "exodusButtonClose";
            exodusButtonClose.Size = new Size(87, 53);
            exodusButtonClose.TabIndex = 0;
            exodusButtonClose.Text = "Close";
            exodusButtonClose.Click += exodusButtonClose_Click;
            panelBrowser.AutoSize = true;
            panelBrowser.Dock = DockStyle.Fill;
            panelBrowser.Location = new Point(3, 3);
            panelBrowser.Name = "panelBrowser";
            panelBrowser.Size = new Size(841, 1);
            panelBrowser.TabIndex = 1;
            AutoScaleMode = AutoScaleMode.None;
            AutoSize = true;
            Controls.Add(roundedPanel1);
            Name = "WebBrowserDialog";
            Padding = new Padding(20);
            Size = new Size(903, 539);
            roundedPanel1.ResumeLayout(false);
            roundedPanel1.PerformLayout();
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            panelButtons.ResumeLayout(false);
            panelButtons.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }

}
