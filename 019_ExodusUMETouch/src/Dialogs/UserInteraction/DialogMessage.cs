/*
 * Shows a title above a message on a white panel, and both texts can be written from any thread.
 * Each setter converts its text with Ume36ToUmeTouch. Off the UI thread, the setter passes the
 * label and text to SetControlText through Invoke. Showing and hiding go to the owner given at
 * construction.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Exodus.Types;
using Exodus.UMETouch.GenesisUI;
using Zalvetor.Exodus.UI.Controls;

namespace Exodus.UMETouch.Dialogs.UserInteraction
{
    [DesignTimeVisible(false)]
    [ToolboxItem(false)]
    public class DialogMessage : UserControl, IDialogMessage, IBaseDialog
    {
        private readonly IDialogOwner _owner;
        private IContainer components;
        private SmoothLabel labelMessage;
        private SmoothLabel labelTitle;
        private TableLayoutPanel tableLayoutPanel;

        public DialogMessage(IDialogOwner owner)
        {
            DoubleBuffered = true;
            InitializeComponent();
            AdaptResolutions();
            _owner = owner;
            // This runs after InitializeComponent, which creates the labels and fills them with
            // placeholder text, so the dialog starts out blank.
            labelMessage.Text = string.Empty;
            labelTitle.Text = string.Empty;
        }

        private void AdaptResolutions()
        {
           
        }

        #region Implementation of IDialogMessage

        public string Message
        {
            set
            {
                if (InvokeRequired)
                {
                    // Invoke blocks the calling thread until the UI thread has set the label, and
                    // the text is converted on the calling thread before it is handed over.
                    Invoke(new SetControlTextHandler(SetControlText), new object[] { labelMessage, value.Ume36ToUmeTouch() });
                    return;
                }
                labelMessage.Text = value.Ume36ToUmeTouch();
            }
        }

        public string Title
        {
            set
            {
                if (InvokeRequired)
                {
                    Invoke(new SetControlTextHandler(SetControlText), new object[] { labelTitle, value.Ume36ToUmeTouch() });
                    return;
                }
                labelTitle.Text = value.Ume36ToUmeTouch();
            }
        }

        private void SetControlText(Control control, string text)
        {
            control.Text = text;
        }

        #endregion

        #region Implementation of IBaseDialog

        public void ShowDialog()
        {
            _owner.Show(this);
        }

        public void HideDialog()
        {
            _owner.Hide(this);
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The title row sizes itself to its text and keeps a 10-pixel gap below it, while the
        /// message row takes all of the remaining height.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelMessage = new SmoothLabel();
            this.labelTitle = new SmoothLabel();
            this.tableLayoutPanel = new TableLayoutPanel();
            this.tableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelMessage
            // 
            this.labelMessage.AutoSize = true;
            this.labelMessage.Font = TouchUI.Default.MessageText;
            this.labelMessage.Location = new Point(3, 29);
            this.labelMessage.Name = "labelMessage";
            this.labelMessage.Size = new Size(198, 19);
            this.labelMessage.TabIndex = 2;
            this.labelMessage.Text = "[Message text will be here]";
            this.labelMessage.UseMnemonic = false;
            // 
            // labelTitle
            // 
            this.labelTitle.AutoSize = true;
            this.labelTitle.Dock = DockStyle.Fill;
            this.labelTitle.Font = TouchUI.Default.MessageText;
            this.labelTitle.Location = new Point(3, 0);
            this.labelTitle.Margin = new Padding(3, 0, 3, 10);
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.Size = new Size(344, 19);
            this.labelTitle.TabIndex = 3;
            this.labelTitle.Text = "[Message title will be here]";
            this.labelTitle.TextAlign = ContentAlignment.MiddleCenter;
            this.labelTitle.UseMnemonic = false;
            // 
            // tableLayoutPanel
            // 
            this.tableLayoutPanel.ColumnCount = 1;
            this.tableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel.Controls.Add(this.labelTitle, 0, 0);
            this.tableLayoutPanel.Controls.Add(this.labelMessage, 0, 1);
            this.tableLayoutPanel.Dock = DockStyle.Fill;
            this.tableLayoutPanel.Location = new Point(0, 0);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            this.tableLayoutPanel.RowCount = 2;
            this.tableLayoutPanel.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel.Size = new Size(350, 140);
            this.tableLayoutPanel.TabIndex = 4;
            // 
            // DialogMessage
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = Color.White;
            this.Controls.Add(this.tableLayoutPanel);
            this.Name = "DialogMessage";
            this.Size = new Size(350, 140);
            this.tableLayoutPanel.ResumeLayout(false);
            this.tableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
