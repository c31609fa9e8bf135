/*
 * The multi-select dialog with, when free text is enabled, a text box under the list in which the
 * user may type an item of his own. Typed text must match the given regular expression as a whole;
 * otherwise the validation message is shown beside the box. Typed text counts as a selection for
 * the required-selection rule. Entering the box raises KeyboardRequest.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Exodus.UMETouch.Dialogs.Lightbox
{
    public class MultiSelectWithCustomTextDialog : MultiSelectDialog
    {
        private readonly TextBox _textBoxCustom;
        private readonly string _freeTextItemRegularExpression;
        private readonly string _freeTextValidationErrorMessage;

        public event Action KeyboardRequest;

        public MultiSelectWithCustomTextDialog(string caption, string message, IEnumerable<Tuple<string, Action>> buttons,
            IEnumerable<Tuple<long, string>> items, IEnumerable<long> preselectedItemIds, bool allowMultiSelect,
            bool enableFreeText, string freeTextItemRegularExpression, string freeTextValidationErrorMessage,
            bool selectionRequired)
            : base(caption, message, buttons, items, preselectedItemIds, allowMultiSelect, selectionRequired)
        {
            _freeTextItemRegularExpression = freeTextItemRegularExpression;
            _freeTextValidationErrorMessage = freeTextValidationErrorMessage;

            _textBoxCustom = new TextBox
            {
                Name = "textBoxCustom",
                Dock = DockStyle.Bottom,
                Font = new Font("Arial", 15.75F, FontStyle.Bold),
                Visible = enableFreeText
            };
            _textBoxCustom.Enter += (sender, args) => OnKeyboardRequest();
            roundedPanel.Controls.Add(_textBoxCustom);
            // Docked after the buttons and before the list, so it sits right above the buttons.
            roundedPanel.Controls.SetChildIndex(_textBoxCustom, 1);
        }

        /// <summary>
        /// The typed text, trimmed; empty when free text is disabled.
        /// </summary>
        public string CustomText
        {
            get { return _textBoxCustom.Visible ? _textBoxCustom.Text.Trim() : string.Empty; }
        }

        public override bool ValidateUserInput()
        {
            var customText = CustomText;
            if (string.IsNullOrEmpty(customText))
            {
                return base.ValidateUserInput();
            }

            ClearError();
            if (string.IsNullOrEmpty(_freeTextItemRegularExpression)
                || Regex.IsMatch(customText, "^(?:" + _freeTextItemRegularExpression + ")$"))
            {
                return true;
            }

            errorProvider.SetIconAlignment(_textBoxCustom, ErrorIconAlignment.MiddleRight);
            errorProvider.SetIconPadding(_textBoxCustom, -20);
            // An empty text would clear the error, so a missing message shows as a single space.
            errorProvider.SetError(_textBoxCustom,
                string.IsNullOrEmpty(_freeTextValidationErrorMessage) ? " " : _freeTextValidationErrorMessage);
            return false;
        }

        protected override void ClearError()
        {
            base.ClearError();
            errorProvider.SetError(_textBoxCustom, string.Empty);
        }

        private void OnKeyboardRequest()
        {
            var handler = KeyboardRequest;
            if (handler != null)
            {
                handler();
            }
        }
    }
}
