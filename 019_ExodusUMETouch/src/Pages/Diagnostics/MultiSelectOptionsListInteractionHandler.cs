/*
 * Shared pieces for multi-select diagnostics handlers: a send action that closes only on valid
 * input, and a helper that sets the dialog result and closes. It also maps the closed dialog to a
 * status and the selected items.
 */
using System;
using System.Linq;
using System.Windows.Forms;

using Zalvetor.Exodus.UI.Controls;

using Exodus.Connector;
using Exodus.DiagnosticsClient.DiagnosticsService;
using Exodus.UMETouch.Dialogs.Lightbox;

namespace Exodus.UMETouch.Pages.Diagnostics
{
    public class MultiSelectOptionsListInteractionHandler<T> : InteractionHandler<T>
        where T : MultiSelectOptionsListInteraction
    {
        protected override LightboxDialog CreateDialog(T interaction)
        {
            // Built like the free-text variant, without the text box: the buttons capture the
            // dialog variable, which is assigned before any button can be pressed.
            MultiSelectDialog dialog = null;
            var items = interaction.ItemsData ?? new System.Collections.Generic.Dictionary<long, string>();

            var buttons = new System.Collections.Generic.List<Tuple<string, Action>>();
            if (interaction.CancelEnable)
            {
                buttons.Add(new Tuple<string, Action>(
                    interaction.CancelButtonCaption,
                    () => SetResultAndCloseDialog(dialog, DialogResult.Cancel)));
            }
            buttons.Add(new Tuple<string, Action>(interaction.ButtonCaption, () => OnSend(dialog)));

            dialog = new MultiSelectDialog(
                interaction.DialogCaption,
                interaction.Message,
                buttons,
                items.Select(p => new Tuple<long, string>(p.Key, p.Value ?? String.Empty)),
                interaction.SelectedItems,
                interaction.EnableMultiSelection,
                interaction.SelectionRequired);

            return dialog;
        }

        protected static void OnSend(MultiSelectDialog dialog)
        {
            // Invalid input leaves the dialog open with no result, so the user can correct it and
            // send again.
            if (!dialog.ValidateUserInput())
            {
                return;
            }

            SetResultAndCloseDialog(dialog, DialogResult.OK);
        }

        protected static void SetResultAndCloseDialog(MultiSelectDialog dialog, DialogResult dialogResult)
        {
            // The result is set before Close so the base class's Closed handler sees OK or Cancel
            // instead of None.
            dialog.DialogResult = dialogResult;
            dialog.Close();
        }

        protected override InteractionStatus Handle(T interaction, Action<InteractionResultBase> setResult, LightboxDialog dialog)
        {
            var dr = dialog.DialogResult;
            switch (dr)
            {
                case DialogResult.None:
                    return InteractionStatus.TimedOut;
                case DialogResult.Cancel:
                    return InteractionStatus.Cancelled;
                default:
                    setResult(new MultiSelectOptionsListInteractionResult { SelectedItems = ((MultiSelectDialog)dialog).SelectedItems.ToArray() });
                    return InteractionStatus.Selected;
            }
        }
    }
}
