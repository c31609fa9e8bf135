/*
 * Shows an options list as a rich checkbox dialog built from the interaction itself. It reports
 * which item was picked, or whether one of two action buttons was pressed. The dialog gets the
 * shared _selectedItemsRichUI list. Handle reads that list afterwards as OptionItem objects and
 * maps them back to ItemsData keys by value equality. Clear empties the list before the base class
 * clears.
 */
namespace Exodus.UMETouch.Pages.Diagnostics
{
    #region Using Directives

    using System.Collections.Generic;
    using System.Linq;
    using Exodus.DiagnosticsClient.DiagnosticsService;
    using Exodus.UMETouch.Dialogs.UserInteraction;
    using Zalvetor.Exodus.UI.Controls;
    using Strings = Exodus.UMETouch.Properties.Strings;
    
    #endregion

    public class RichUIOptionsListInteractionHandler : InteractionHandler<RichUIOptionsListInteraction>
    {
        private readonly List<OptionItem> _selectedItemsRichUI = new List<OptionItem>();

        protected override void Clear()
        {
            _selectedItemsRichUI.Clear();

            base.Clear();
        }

        protected override LightboxDialog CreateDialog(RichUIOptionsListInteraction interaction)
        {
            return new CheckBoxDialogRichUI(interaction, _selectedItemsRichUI, Strings.ButtonContinue_Text, 40);
        }
        protected override InteractionStatus Handle(RichUIOptionsListInteraction interaction, System.Action<InteractionResultBase> setResult, LightboxDialog dialog)
        {
            var resultReturn = dialog.DialogResult;

            if (resultReturn == System.Windows.Forms.DialogResult.None)
            {
                return InteractionStatus.TimedOut;
            }

            // As in the plain options list handler, cancellation is signalled by Abort.
            if (resultReturn == System.Windows.Forms.DialogResult.Abort)
            {
                return InteractionStatus.Cancelled;
            }

            // Each selected item is matched to the first ItemsData entry whose value Equals it, in
            // the order the list holds the items.
            var values = _selectedItemsRichUI.Select(item => interaction.ItemsData.FirstOrDefault(key => key.Value.Equals(item))).Select(found => found.Key).ToList();
            bool actionButtonPressed = resultReturn == System.Windows.Forms.DialogResult.Yes;
            bool actionButton2Pressed = resultReturn == System.Windows.Forms.DialogResult.OK;
            // Yes means the first action button and OK means the second. The first selected key is
            // copied into SelectedValue only when neither was pressed.
            var result = new RichUIOptionsListInteractionResult { ActionButtonPressed = actionButtonPressed, ActionButton2Pressed = actionButton2Pressed };
            if (!actionButtonPressed && !actionButton2Pressed)
            {
                result.SelectedValue = values[0];
            }
            setResult(result);

            return InteractionStatus.Selected;
        }
    }
}
