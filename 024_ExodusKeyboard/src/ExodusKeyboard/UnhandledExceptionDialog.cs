/*
 * The modal message shown when the keyboard fails: the exception's message, its details below, and
 * an OK button that closes the dialog.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ExodusKeyboard
{
    public class UnhandledExceptionDialog : Form
    {
        private readonly Label _labelMessage;
        private readonly TextBox _textDetails;
        private Exception _exception;

        public UnhandledExceptionDialog()
        {
            Text = "Exodus Keyboard";
            Size = new Size(500, 300);
            StartPosition = FormStartPosition.CenterScreen;
            TopMost = true;

            var buttonOK = new Button { Text = "OK", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
            _textDetails = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, Dock = DockStyle.Fill };
            _labelMessage = new Label { Dock = DockStyle.Top, Height = 50, Text = "An unexpected error occurred. The keyboard will close." };

            Controls.Add(_textDetails);
            Controls.Add(_labelMessage);
            Controls.Add(buttonOK);
            AcceptButton = buttonOK;
        }

        public Exception Exception
        {
            get { return _exception; }
            set
            {
                _exception = value;
                if (value != null)
                {
                    _labelMessage.Text = value.Message;
                    _textDetails.Text = value.ToString();
                }
            }
        }
    }
}
