/*
 * The dialog of a web page prompt: the interaction's caption over its page, a continue button, a
 * cancel button when the interaction allows it, and a print button when the print data is visible.
 */
namespace Exodus.UMETouch.Pages.Diagnostics
{
    using Exodus.DiagnosticsClient.DiagnosticsService;
    using Zalvetor.Exodus.UI.Controls;

    public partial class WebViewInteractionHandler<TWebViewInteraction>
    {
        protected LightboxDialog CreateDialog(TWebViewInteraction interaction, PrintData printData)
        {
            return new ReportDialog(
                interaction.DialogCaption,
                interaction.ContentUrl,
                interaction.CancelEnable ? interaction.CancelButtonCaption : null,
                printData);
        }
    }
}
