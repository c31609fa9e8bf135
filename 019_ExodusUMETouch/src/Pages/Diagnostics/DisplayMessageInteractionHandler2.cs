/*
 * Message handler built on a YesNoDialog. The Yes button carries the message's button caption, and
 * the No button acts as cancel; it is shown only when cancel is enabled and its caption is
 * non-empty. A flag set in the dialog's Closed event carries the cancel choice to Handle.
 */
using System;

using Zalvetor.Exodus.UI.Controls;

using Exodus.Connector;
using Exodus.DiagnosticsClient.DiagnosticsService;

namespace Exodus.UMETouch.Pages.Diagnostics
{
    using System.Windows.Forms;

    public class DisplayMessageInteractionHandler2 : InteractionHandler<DisplayMessageInteraction>
    {
        private bool _canceled;

        protected override LightboxDialog CreateDialog(DisplayMessageInteraction interaction)
        {
            var dialog = new YesNoDialog(false)
                             {
                                 Caption = interaction.DialogCaption ?? string.Empty,
                                 Message = interaction.Message,
                                 ButtonYesText = interaction.ButtonCaption,
                                 HideNoButton = true
                             };

            if (interaction.CancelEnable && !string.IsNullOrEmpty(interaction.CancelButtonCaption))
            {
                dialog.HideNoButton = false;
                dialog.ButtonNoText = interaction.CancelButtonCaption;
                // This Closed handler is attached before the base class attaches its own, so with
                // in-order event invocation the flag is set before Handle reads it.
                dialog.Closed += (sender, dialogResult) =>
                {
                    if (dialogResult == DialogResult.No)
                    {
                        _canceled = true;
                    }
                };
            }

            return dialog;
        }

        protected override InteractionStatus Handle(DisplayMessageInteraction interaction, Action<InteractionResultBase> setResult, LightboxDialog dialog)
        {
            var canceled = _canceled;
            // Resetting the flag lets the next interaction start uncancelled; every close other
            // than No returns Selected.
            _canceled = false;
            return !canceled ? InteractionStatus.Selected : InteractionStatus.Cancelled;
        }
    }
}
