/*
 * The summary shown when an operation ends: the result message and, except on retail trade-in
 * units, the content that was to be transferred. UrsIsUpdating adds the notice that the reporting
 * server is being updated. OK closes it.
 */
using System.Drawing;
using System.Windows.Forms;
using Zalvetor.Exodus.UI.Controls;
using Exodus.Types;

namespace Exodus.UMETouch.Dialogs.Lightbox
{
    public class TransferSummaryDialog : LightboxDialog
    {
        private readonly Label _labelUrs;

        public TransferSummaryDialog(TransferSetup transferSetup, string transferResultMessage, bool isRetailTB)
        {
            SuspendLayout();
            var labelTitle = new Label
            {
                Dock = DockStyle.Top,
                AutoSize = true,
                Font = TouchUI.Default.Titles,
                Text = Strings.PageFinished_Caption
            };
            var labelMessage = new Label
            {
                Dock = DockStyle.Fill,
                Font = new Font("Arial", 12F),
                UseMnemonic = false,
                Text = isRetailTB || transferSetup.ContentToTransfer == EMemoryContentMask.None
                    ? transferResultMessage
                    : transferResultMessage + System.Environment.NewLine + transferSetup.ContentToTransfer
            };
            _labelUrs = new Label { Dock = DockStyle.Bottom, AutoSize = true, Visible = false };

            var buttonOk = new ExodusButton { Text = Strings.OK, AutoSize = true };
            buttonOk.Click += (s, e) =>
            {
                DialogResult = DialogResult.OK;
                Close();
            };
            var panelButtons = new FlowLayoutPanel
            {
                Dock = DockStyle.Bottom,
                Height = 55,
                FlowDirection = FlowDirection.RightToLeft,
                BackColor = Color.Transparent
            };
            panelButtons.Controls.Add(buttonOk);

            var roundedPanel = new RoundedPanel
            {
                Location = new Point(10, 10),
                Size = new Size(600, 320),
                Padding = new Padding(10),
                RoundedCornerBackColor = Color.White,
                RoundedCornerRadius = 20
            };
            roundedPanel.Controls.Add(labelMessage);
            roundedPanel.Controls.Add(_labelUrs);
            roundedPanel.Controls.Add(panelButtons);
            roundedPanel.Controls.Add(labelTitle);

            AutoScaleMode = AutoScaleMode.None;
            Controls.Add(roundedPanel);
            Name = "TransferSummaryDialog";
            Size = new Size(620, 340);
            ResumeLayout(false);
        }

        /// <summary>
        /// Tells the user that the transactions are being sent to the reporting server.
        /// </summary>
        public void UrsIsUpdating()
        {
            this.GUI(() =>
            {
                _labelUrs.Text = Strings.SettingsDialog_CantExitWhileUrsUpdating;
                _labelUrs.Visible = true;
            });
        }
    }
}
