/*
 * Base handler for plain web page prompts. CreateDialog forwards to an overload that takes print
 * data and passes PrintData.NoPrintData. Handle reports only a status and never sets a result.
 * Subclasses such as PrintableWebViewInteractionHandler override CreateDialog to supply print data
 * and keep this Handle.
 */
namespace Exodus.UMETouch.Pages.Diagnostics
{
    #region Using Directives

    using Exodus.DiagnosticsClient.DiagnosticsService;
    using Zalvetor.Exodus.UI.Controls;
    
    #endregion

    public partial class WebViewInteractionHandler<TWebViewInteraction> : InteractionHandler<TWebViewInteraction> where TWebViewInteraction : WebViewInteraction
    {
        protected override LightboxDialog CreateDialog(TWebViewInteraction interaction)
        {
            return CreateDialog(interaction, PrintData.NoPrintData);
        }

        protected override InteractionStatus Handle(TWebViewInteraction interaction, System.Action<InteractionResultBase> setResult, LightboxDialog dialog)
        {
            // None is treated as a timeout and Cancel as a cancellation. Anything else is a
            // selection with no result set.
            if (dialog.DialogResult == System.Windows.Forms.DialogResult.None)
            {
                return InteractionStatus.TimedOut;
            }

            if (dialog.DialogResult == System.Windows.Forms.DialogResult.Cancel)
            {
                return InteractionStatus.Cancelled;
            }

            return InteractionStatus.Selected;
        }
    }
}
