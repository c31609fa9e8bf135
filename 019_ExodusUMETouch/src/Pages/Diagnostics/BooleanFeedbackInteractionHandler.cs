/*
 * Asks a yes/no question in a YesNoDialog and reports the answer. Cancel is shown only when the
 * request enables it, and the caption falls back to an empty string when null.
 */
using System;
using System.Windows.Forms;

using Zalvetor.Exodus.UI.Controls;

using Exodus.Connector;
using Exodus.DiagnosticsClient.DiagnosticsService;

namespace Exodus.UMETouch.Pages.Diagnostics
{
    public class BooleanFeedbackInteractionHandler : InteractionHandler<BooleanFeedbackInteraction>
    {
        protected override LightboxDialog CreateDialog(BooleanFeedbackInteraction interaction)
        {
            return new YesNoDialog
            {
                Caption = interaction.DialogCaption ?? String.Empty,
                Message = interaction.Message,
                ButtonYesText = interaction.YesOptionCaption,
                ButtonNoText = interaction.NoOptionCaption,
                ButtonCancelText = interaction.CancelButtonCaption,
                HideCancelButton = !interaction.CancelEnable
            };
        }

        protected override InteractionStatus Handle(BooleanFeedbackInteraction interaction, Action<InteractionResultBase> setResult, LightboxDialog dialog)
        {
            // None is read as a timeout and Cancel as a cancel. Any other result, such as Yes or
            // No, is turned into a bool by AsBool and sent through setResult before Selected is
            // returned.
            var dr = dialog.DialogResult;
            switch (dr)
            {
                case DialogResult.None:
                    return InteractionStatus.TimedOut;
                case DialogResult.Cancel:
                    return InteractionStatus.Cancelled;
                default:
                    setResult(new BooleanFeedbackInteractionResult { Value = dr.AsBool() });
                    return InteractionStatus.Selected;
            }
        }
    }
}
