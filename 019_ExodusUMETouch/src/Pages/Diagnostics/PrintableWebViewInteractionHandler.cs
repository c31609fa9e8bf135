/*
 * A web page prompt that, unlike its base, passes the interaction's print visibility, button
 * caption and print URL to the dialog. Timeout and cancel handling come from
 * WebViewInteractionHandler.Handle.
 */
namespace Exodus.UMETouch.Pages.Diagnostics
{
    #region Using Directives

    using Exodus.DiagnosticsClient.DiagnosticsService;
    using Zalvetor.Exodus.UI.Controls;
    
    #endregion

    public class PrintableWebViewInteractionHandler : WebViewInteractionHandler<PrintableWebViewInteraction>
    {
        protected override LightboxDialog CreateDialog(PrintableWebViewInteraction interaction)
        {
            return CreateDialog(interaction, new PrintData(interaction.PrintVisible, interaction.PrintButtonCaption, interaction.PrintURL));
        }
    }
}
