/*
 * Shows a caption, a message and a web page (a diagnostics report or any web prompt) in a lightbox.
 * Continue closes it with OK and Cancel, when a caption is given for it, with Cancel. Each print
 * button loads its document in a browser that is never shown and is enabled once that document
 * is loaded; pressing it prints the document and, when a message is given for it, shows that
 * message in place of the first one. The Spanish report is the Spanish base URL with the query of
 * the report's URL.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Zalvetor.Exodus.UI.Controls;
using Exodus.UMETouch.Properties;

namespace Exodus.UMETouch
{
    public class ReportDialog : LightboxDialog
    {
        private readonly string _url;
        private readonly string _onPrintButtonClickedMessage;
        private readonly RoundedPanel _roundedPanel;
        private readonly Label _labelTitle;
        private readonly Label _labelMessage;
        private readonly WebBrowser _browser;
        private readonly FlowLayoutPanel _panelButtons;

        public ReportDialog(string caption, string message, string reportUrl, string printButtonCaption,
            string spanishReportBaseUrl, string spanishPrintButtonCaption, string onPrintButtonClickedMessage)
            : this(caption, message, reportUrl, (string)null)
        {
            _onPrintButtonClickedMessage = onPrintButtonClickedMessage;

            if (!string.IsNullOrEmpty(printButtonCaption) && !string.IsNullOrEmpty(reportUrl))
            {
                AddPrintButton(printButtonCaption, reportUrl);
            }

            if (!string.IsNullOrEmpty(spanishPrintButtonCaption) && !string.IsNullOrEmpty(spanishReportBaseUrl))
            {
                AddPrintButton(spanishPrintButtonCaption, spanishReportBaseUrl + new Uri(reportUrl).Query);
            }
        }

        public ReportDialog(string caption, string url, string cancelCaption, PrintData printData)
            : this(caption, null, url, cancelCaption)
        {
            if (printData.Visible)
            {
                AddPrintButton(printData.Caption, printData.Url);
            }
        }

        private ReportDialog(string caption, string message, string url, string cancelCaption)
        {
            _url = url;

            SuspendLayout();
            _labelTitle = new Label
            {
                Dock = DockStyle.Top,
                AutoSize = true,
                Font = TouchUI.Default.Titles,
                UseMnemonic = false,
                Text = caption
            };
            _labelMessage = new Label
            {
                Dock = DockStyle.Top,
                AutoSize = true,
                Font = new Font("Arial", 9.75F, FontStyle.Bold),
                ForeColor = Color.Gray,
                UseMnemonic = false,
                Text = message,
                Visible = !string.IsNullOrEmpty(message)
            };
            _browser = new WebBrowser
            {
                Dock = DockStyle.Fill,
                WebBrowserShortcutsEnabled = false,
                IsWebBrowserContextMenuEnabled = false
            };
            _panelButtons = new FlowLayoutPanel
            {
                Dock = DockStyle.Bottom,
                Height = 55,
                FlowDirection = FlowDirection.RightToLeft,
                BackColor = Color.Transparent
            };

            AddButton(Strings.ButtonContinue_Text, (s, e) => SetResultAndClose(DialogResult.OK));
            if (!string.IsNullOrEmpty(cancelCaption))
            {
                AddButton(cancelCaption, (s, e) => SetResultAndClose(DialogResult.Cancel));
            }

            _roundedPanel = new RoundedPanel
            {
                Location = new Point(10, 10),
                Size = new Size(760, 500),
                Padding = new Padding(10),
                RoundedCornerBackColor = Color.White,
                RoundedCornerRadius = 20
            };
            // The browser fills what the docked title, message and buttons leave.
            _roundedPanel.Controls.Add(_browser);
            _roundedPanel.Controls.Add(_panelButtons);
            _roundedPanel.Controls.Add(_labelMessage);
            _roundedPanel.Controls.Add(_labelTitle);

            AutoScaleMode = AutoScaleMode.None;
            Controls.Add(_roundedPanel);
            Name = "ReportDialog";
            Size = new Size(780, 520);
            ResumeLayout(false);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The page is fetched only once the dialog is shown.
            if (!string.IsNullOrEmpty(_url))
            {
                _browser.Navigate(_url);
            }
        }

        private ExodusButton AddButton(string text, EventHandler onClick)
        {
            var button = new ExodusButton { Text = text, AutoSize = true };
            button.Click += onClick;
            _panelButtons.Controls.Add(button);
            return button;
        }

        private void AddPrintButton(string caption, string printUrl)
        {
            var printBrowser = new WebBrowser { Url = new Uri(printUrl) };
            var printButton = AddButton(caption, (s, e) =>
            {
                printBrowser.Print();
                if (!string.IsNullOrEmpty(_onPrintButtonClickedMessage))
                {
                    _labelMessage.Text = _onPrintButtonClickedMessage;
                    _labelMessage.Visible = true;
                }
            });
            printButton.Enabled = false;
            printBrowser.DocumentCompleted += (s, e) => printButton.Enabled = true;
            Disposed += (s, e) => printBrowser.Dispose();
        }

        private void SetResultAndClose(DialogResult result)
        {
            DialogResult = result;
            Close();
        }
    }
}
