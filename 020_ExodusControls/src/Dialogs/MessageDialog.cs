/*
 * Shows a message with a header and a row of buttons inside a popup, and reports which button
 * closed it. Every constructor ends in the one taking a ButtonMetadata array, which wires the
 * content's click event and the popup's close event. A click records the button and then closes
 * the popup. Closing raises Closed with that record and unhooks both handlers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using Exodus.Controls.Controls;
using Exodus.Controls.MetaData;

namespace Exodus.Controls.Dialogs
{
    public class MessageDialog : PopupDialog
    {
        public static readonly ButtonMetadata ButtonOK;
        public static readonly ButtonMetadata ButtonCancel;
        public static readonly ButtonMetadata ButtonYes;
        public static readonly ButtonMetadata ButtonNo;
        public static readonly ButtonMetadata ButtonAbort;

        private readonly MessageDialogContent _content;

        public ButtonMetadata MessageDialogResult { get; private set; }

        /// <summary>
        /// Captions come from the class's localized resources. Each static button is one shared
        /// instance, so a caller can compare the result by reference, as in result == ButtonOK.
        /// </summary>
        static MessageDialog()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MessageDialog));

            ButtonOK = new ButtonMetadata("buttonOK", resources.GetString("buttonOK"), true, true);
            ButtonCancel = new ButtonMetadata("buttonCancel", resources.GetString("buttonCancel"), true, true);
            ButtonYes = new ButtonMetadata("buttonYes", resources.GetString("buttonYes"), true, true);
            ButtonNo = new ButtonMetadata("buttonNo", resources.GetString("buttonNo"), true, true);
            ButtonAbort = new ButtonMetadata("buttonAbort", resources.GetString("buttonAbort"), true, true);
        }

        public MessageDialog(string messageText, string title = null)
            : this(messageText, title, MessageBoxButton.OK)
        {
        }
        public MessageDialog(string messageText, string title, MessageBoxButton buttons)
            : this(messageText, title, ConvertToButtonMetadata(buttons).ToArray())
        {
        }

        /// <summary>
        /// An empty buttons array gives content with no buttons to click.
        /// </summary>
        public MessageDialog(string messageText, string title = null, params ButtonMetadata[] buttons)
            : base(null, null)
        {
            _content = new MessageDialogContent
            {
                Text = messageText,
                Buttons = buttons
            };

            _content.ButtonClick += OnButtonClick;

            Content = _content;
            Header = title;

            base.Closed += OnClosed;
        }

        private static IEnumerable<ButtonMetadata> ConvertToButtonMetadata(MessageBoxButton buttons)
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(MessageDialog));
            // An enum value not listed here yields nothing, so the dialog gets an empty button
            // array.
            switch (buttons)
            {
                case MessageBoxButton.OK:
                    yield return ButtonOK;
                    break;
                case MessageBoxButton.OKCancel:
                    yield return ButtonOK;
                    yield return ButtonCancel;
                    break;

                case MessageBoxButton.YesNo:
                    yield return ButtonYes;
                    yield return ButtonNo;
                    break;

                case MessageBoxButton.YesNoCancel:
                    yield return ButtonYes;
                    yield return ButtonNo;
                    yield return ButtonCancel;
                    break;
            }
        }

        private void OnButtonClick(ButtonMetadata clickedButtonMetadata)
        {
            // Set before Close so the result is already in place when OnClosed reports it.
            MessageDialogResult = clickedButtonMetadata;
            Close();
        }

        public event Action<ButtonMetadata> Closed;

        private void OnClosed()
        {
            // Copied to a local so that removing a handler between the check and the call cannot
            // lead to a null call.
            var closed = Closed;
            // MessageDialogResult stays null if the dialog closes without a button click.
            if (closed != null)
                closed(MessageDialogResult);

            // After unhooking, a later close or click no longer reaches this instance.
            base.Closed -= OnClosed;
            _content.ButtonClick -= OnButtonClick;
        }
    }
}
