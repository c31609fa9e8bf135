/*
 * Shows a warning text on a rounded panel and hides itself when there is nothing to show.
 * SetMessage with text fills the label and makes the panel visible, while null or HideMessage
 * hides the panel and clears the label.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Zalvetor.Exodus.UI.Controls
{
    public partial class WarningPanel : Panel
    {
        public WarningPanel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Forwards to the label, so this font changes only the warning text.
        /// </summary>
        public Font Font
        {
            get { return this.labelWarning.Font; }
            set { this.labelWarning.Font = value; }
        }

        protected override void OnHandleCreated(System.EventArgs e)
        {
            base.OnHandleCreated(e);
            // In the designer, a two-line sample makes the layout visible with text in it.
            if (Utils.IsDesignMode())
            {
                this.SetMessage("Design-mode line 1.\nDesign mode line 2.");
            }
        }

        public void HideMessage()
        {
            this.Hide();
            // The text is emptied after hiding, so a hidden panel never keeps an old message.
            this.labelWarning.Text = string.Empty;
        }

        public void SetMessage(string warningMessage)
        {
            if (warningMessage != null)
            {
                // Text is assigned only when it differs; an empty string still counts as a message
                // and shows the panel.
                if (this.labelWarning.Text != warningMessage)
                {
                    this.labelWarning.Text = warningMessage;
                }
                if (!this.Visible)
                {
                    this.Show();
                }
            }
            else
            {
                this.HideMessage();
            }
        }
    }
}
