/*
 * Shows a caption and a message with one button that closes the dialog, optionally after running
 * an action set through OverrideButton.
 */
using System;
using System.Windows.Forms;
using Zalvetor.Exodus.UI.Controls;

namespace Exodus.UMETouch
{
    public partial class MessageBoxDialog : LightboxDialog
    {
        /// <summary>
        /// Null unless OverrideButton set it; run on click before Close.
        /// </summary>
        Action _onClick;

        public MessageBoxDialog() : this(false)
        {
        }

        public MessageBoxDialog(bool ignoreButtonClick)
        {
            InitializeComponent();

            IgnoreButtonClick = ignoreButtonClick;
        }

        public string Caption
        {
            get
            {
                return labelCaption.Text;
            }
            set
            {
                labelCaption.Text = value;
            }
        }

        public string Message
        {
            get
            {
                return txtMessage.Text;
            }
            set
            {
                txtMessage.Text = value;
            }
        }

        /// <summary>
        /// True disables the button, so the button cannot close the dialog.
        /// </summary>
        public bool IgnoreButtonClick
        {
            set
            {
                buttonOk.Enabled = !value;
            }
        }

        public string ButtonCaption
        {
            set
            {
                buttonOk.Text = value;
            }
        }

        /// <summary>
        /// Passing a null action leaves a button that only closes.
        /// </summary>
        public void OverrideButton(string text, Action onClick)
        {
            ButtonCaption = text;
            _onClick = onClick;
        }

        /// <summary>
        /// Returns the dialog after ShowDialog returns, so the caller can still read its
        /// properties.
        /// </summary>
        public static MessageBoxDialog ShowMessageBox(Control parent, string caption, string content)
        {
            var dialog = new MessageBoxDialog
            {
                Caption = caption,
                Message = content,
            };

            dialog.ShowDialog(parent);
            return dialog;
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            if(_onClick != null)
                _onClick();

            Close();
        }
    }
}
