/*
 * The progress of a phonebook operation on one side of the transfer page: its title and the entry
 * being handled out of the total ("3 / 120") with a progress bar. Like the other operation dialogs
 * it is no window: ShowDialog and HideDialog go through its Owner.
 */
using System.Drawing;
using System.Windows.Forms;
using Exodus.UMETouch.Dialogs.UserInteraction;
using Zalvetor.Exodus.UI.Controls;

namespace Exodus.UMETouch.GenesisUI
{
    public class PhonebookOperationDialog : UserControl, IPhoneBookOperationDialog, IBaseDialog
    {
        private readonly Label _labelTitle;
        private readonly Label _labelEntry;
        private readonly ProgressBar _progressBar;
        private int _totalEntries;

        public PhonebookOperationDialog()
        {
            SuspendLayout();
            _labelTitle = new Label { Dock = DockStyle.Top, Height = 30, Font = new Font("Arial", 12F, FontStyle.Bold), UseMnemonic = false };
            _progressBar = new ProgressBar { Dock = DockStyle.Bottom, Height = 20 };
            _labelEntry = new Label { Dock = DockStyle.Fill, Font = new Font("Arial", 12F) };
            Controls.Add(_labelEntry);
            Controls.Add(_progressBar);
            Controls.Add(_labelTitle);
            BackColor = Color.Transparent;
            Size = new Size(340, 150);
            ResumeLayout(false);
        }

        public IDialogOwner Owner { get; set; }

        public void ShowDialog()
        {
            Owner.Show(this);
        }

        public void HideDialog()
        {
            Owner.Hide(this);
        }

        public string Title
        {
            set { this.GUI(() => _labelTitle.Text = value); }
        }

        public int TotalEntries
        {
            set
            {
                _totalEntries = value;
                this.GUI(() =>
                {
                    _progressBar.Maximum = value > 0 ? value : 1;
                    _progressBar.Value = 0;
                });
            }
        }

        public int CurrentEntry
        {
            set
            {
                this.GUI(() =>
                {
                    _labelEntry.Text = _totalEntries > 0 ? string.Format("{0} / {1}", value, _totalEntries) : value.ToString();
                    _progressBar.Value = System.Math.Max(0, System.Math.Min(value, _progressBar.Maximum));
                });
            }
        }
    }
}
