/*
 * Shows a report message with the report URL and its print button caption. It also shows a second
 * base URL and caption for the Spanish variant, plus the OnPrintButtonClickedMessage text. All of
 * these go straight to ReportDialog. Like the web view handler, it reports only a status: None is
 * a timeout, Cancel a cancellation, and anything else a selection.
 */
namespace Exodus.UMETouch.Pages.Diagnostics
{
    #region Using Directives

    using Zalvetor.Exodus.UI.Controls;
    using Exodus.DiagnosticsClient.DiagnosticsService;
    using Strings = Exodus.UMETouch.Properties.Strings;
    
    #endregion

    public class ReportMessageInteractionHandler : InteractionHandler<ReportMessageInteraction>
    {
        protected override LightboxDialog CreateDialog(ReportMessageInteraction interaction)
        {
            return new ReportDialog(interaction.DialogCaption,
                                    interaction.Message,
                                    interaction.ReportUrl,
                                    interaction.PrintButtonCaption,
                                    interaction.SpanishReportBaseUrl,
                                    interaction.SpanishPrintButtonCaption,
                                    interaction.OnPrintButtonClickedMessage);
        }

        protected override InteractionStatus Handle(ReportMessageInteraction interaction, System.Action<InteractionResultBase> setResult, LightboxDialog dialog)
        {
            if (dialog.DialogResult == System.Windows.Forms.DialogResult.None)
            {
                return InteractionStatus.TimedOut;
            }

            if (dialog.DialogResult == System.Windows.Forms.DialogResult.Cancel)
            {
                return InteractionStatus.Cancelled;
            }

            // A selection carries no value here, because setResult is never called.
            return InteractionStatus.Selected;
        }
    }
}
