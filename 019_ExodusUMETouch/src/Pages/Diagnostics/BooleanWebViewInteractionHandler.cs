/*
 * Shows a yes/no question as a web page in a BooleanWebDialog and reports the answer with the same
 * result type as the plain yes/no handler.
 */
using System;
using System.Windows.Forms;

using Zalvetor.Exodus.UI.Controls;

using Exodus.Connector;
using Exodus.DiagnosticsClient.DiagnosticsService;

namespace Exodus.UMETouch.Pages.Diagnostics
{
    public class BooleanWebViewInteractionHandler : InteractionHandler<BooleanWebViewInteraction>
    {
        protected override LightboxDialog CreateDialog(BooleanWebViewInteraction interaction)
        {
            // The cancel caption is null unless CancelEnable is set, and no print data is passed.
            return new BooleanWebDialog(
                interaction.DialogCaption,
                interaction.ContentUrl,
                interaction.YesOptionCaption,
                interaction.NoOptionCaption,
                interaction.CancelEnable ? interaction.CancelButtonCaption : null,
                PrintData.NoPrintData);
        }

        protected override InteractionStatus Handle(BooleanWebViewInteraction interaction, Action<InteractionResultBase> setResult, LightboxDialog dialog)
        {
            // None counts as a timeout and Cancel as a cancel; any other result is sent as a
            // BooleanFeedbackInteractionResult through AsBool.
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
