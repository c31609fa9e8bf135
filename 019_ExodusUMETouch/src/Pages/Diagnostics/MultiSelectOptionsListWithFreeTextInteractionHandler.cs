/*
 * Builds a multi-select dialog with optional free text from the request, and returns the chosen
 * item keys plus any typed text. Cancel and send buttons are passed in as caption and action
 * pairs, and send validates the input before closing. A keyboard request from the dialog opens the
 * main window's keyboard.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using Zalvetor.Exodus.UI.Controls;
using Zalvetor.Exodus.Utilities.Events;

using Exodus.Connector;
using Exodus.DiagnosticsClient.DiagnosticsService;
using Exodus.UMETouch.Dialogs.Lightbox;

namespace Exodus.UMETouch.Pages.Diagnostics
{
    public class MultiSelectOptionsListWithFreeTextInteractionHandler : MultiSelectOptionsListInteractionHandler<MultiSelectOptionsListWithFreeTextInteraction>
    {
        protected override LightboxDialog CreateDialog(MultiSelectOptionsListWithFreeTextInteraction interaction)
        {
            // The button lambdas capture this variable, which is assigned below before any button
            // can be pressed, so they see the built dialog.
            MultiSelectWithCustomTextDialog dialog = null;
            if (interaction.ItemsData == null)
            {
                // A null item map is replaced on the request itself by an empty one, so the Select
                // below does not throw.
                interaction.ItemsData = new Dictionary<long, string>();
            }

            List<Tuple<string, System.Action>> buttons = new List<Tuple<string, System.Action>>();
            // Cancel, when enabled, is added before the send button, so it comes first in the
            // list.
            if (interaction.CancelEnable)
            {
                buttons.Add(new Tuple<string, System.Action>(
                    interaction.CancelButtonCaption,
                    () => SetResultAndCloseDialog(dialog, DialogResult.Cancel)));
            }
            buttons.Add(new Tuple<string, System.Action>(
                interaction.ButtonCaption,
                () => OnSend(dialog)));

            dialog = new MultiSelectWithCustomTextDialog(
                interaction.DialogCaption,
                interaction.Message,
                buttons,
                interaction.ItemsData.Select(p => new Tuple<long, string>(p.Key, p.Value ?? String.Empty)),
                interaction.SelectedItems,
                interaction.EnableMultiSelection,
                interaction.EnableFreeText,
                interaction.FreeTextItemRegularExpression,
                interaction.FreeTextValidationErrorMessage,
                interaction.SelectionRequired);

            dialog.KeyboardRequest += () => App.MainWindow.OpenKeyboard(KeyboardHintEnum.MultiSelectWithFreeTextDialog);

            return dialog;
        }

        protected override InteractionStatus Handle(MultiSelectOptionsListWithFreeTextInteraction interaction, Action<InteractionResultBase> setResult, LightboxDialog dialog)
        {
            // Same mapping as the base handler, with the typed text added to the result.
            var dr = dialog.DialogResult;
            switch (dr)
            {
                case DialogResult.None:
                    return InteractionStatus.TimedOut;
                case DialogResult.Cancel:
                    return InteractionStatus.Cancelled;
                default:
                    var response = new MultiSelectOptionsListWithFreeTextInteractionResult();
                    var dlgMsgFreeText = (MultiSelectWithCustomTextDialog)dialog;
                    response.SelectedItems = dlgMsgFreeText.SelectedItems.ToArray();
                    string customText = dlgMsgFreeText.CustomText;
                    // Free text is sent as a one-element array only when it is non-empty;
                    // otherwise SelectedFreeTextItems is left unset.
                    if (!string.IsNullOrEmpty(customText))
                    {
                        response.SelectedFreeTextItems = new[] { customText };
                    }

                    setResult(response);
                    return InteractionStatus.Selected;
            }
        }
    }
}
