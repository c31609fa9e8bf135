/*
 * Presents an operation that runs without a known end: its title, its message and a running
 * (marquee) progress bar, one under the other.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Exodus.UMETouch.Controls
{
    public class AsyncActionPresenter : UserControl
    {
        private readonly Label _labelTitle;
        private readonly Label _labelMessage;
        private readonly ProgressBar _progressBar;

        public AsyncActionPresenter()
        {
            SuspendLayout();
            _labelTitle = new Label { Dock = DockStyle.Top, Height = 30, Font = new Font("Arial", 12F, FontStyle.Bold), UseMnemonic = false };
            _progressBar = new ProgressBar { Dock = DockStyle.Bottom, Height = 20, Style = ProgressBarStyle.Marquee };
            _labelMessage = new Label { Dock = DockStyle.Fill, UseMnemonic = false };
            Controls.Add(_labelMessage);
            Controls.Add(_progressBar);
            Controls.Add(_labelTitle);
            ResumeLayout(false);
        }

        public string Title
        {
            set { _labelTitle.Text = value; }
        }

        public string Message
        {
            set { _labelMessage.Text = value; }
        }
    }
}
