/*
 * Shows a web page with yes and no buttons, an optional cancel button and optional printing, and
 * reports the operator's choice as a boolean. Cancel is offered only when CancelEnable is set;
 * otherwise a null caption is passed. Handle treats no result as a timeout and Cancel as a
 * cancellation. Every other result goes through DialogResultExtension.AsBool into a
 * BooleanFeedbackInteractionResult.
 */
namespace Exodus.UMETouch.Pages.Diagnostics
{
    #region Using Directives

    using Exodus.DiagnosticsClient.DiagnosticsService;
    using Zalvetor.Exodus.UI.Controls;
    
    #endregion

    public class PrintableBooleanWebViewInteractionHandler : InteractionHandler<PrintableBooleanWebViewInteraction>
    {
        protected override LightboxDialog CreateDialog(PrintableBooleanWebViewInteraction interaction)
        {
            return new BooleanWebDialog(interaction.DialogCaption, 
                                        interaction.ContentUrl,
                                        interaction.YesOptionCaption,
                                        interaction.NoOptionCaption, 
                                        interaction.CancelEnable ? interaction.CancelButtonCaption : null, 
                                        new PrintData(interaction.PrintVisible, interaction.PrintButtonCaption, interaction.PrintURL));
        }

        protected override InteractionStatus Handle(PrintableBooleanWebViewInteraction interaction, System.Action<InteractionResultBase> setResult, LightboxDialog dialog)
        {
            var dialogResult = dialog.DialogResult;

            if (dialogResult == System.Windows.Forms.DialogResult.None)
            {
                return InteractionStatus.TimedOut;
            }

            // Unlike the options list handlers, this handler detects cancellation by
            // DialogResult.Cancel, not Abort.
            if (dialogResult == System.Windows.Forms.DialogResult.Cancel)
            {
                return InteractionStatus.Cancelled;
            }

            setResult(new BooleanFeedbackInteractionResult { Value = DialogResultExtension.AsBool(dialogResult) });

            return InteractionStatus.Selected;
        }
    }
}
