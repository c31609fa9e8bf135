/*
 * Shows an options list as a checkbox dialog and turns the operator's answer into an interaction
 * status and the selected key. CreateDialog gives the dialog the item values and the shared
 * _selectedItems list. Handle reads that list back afterwards as indexes into ItemsData and maps
 * each index to a key by position. Clear empties the list before the base class clears, so picks
 * from an earlier prompt are dropped.
 */
namespace Exodus.UMETouch.Pages.Diagnostics
{
    #region Using Directives

    using Exodus.DiagnosticsClient.DiagnosticsService;
    using System.Collections.Generic;
    using System.Linq;
    using Exodus.UMETouch.GenesisUI;
    using Zalvetor.Exodus.UI.Controls;
    using Strings = Exodus.UMETouch.Properties.Strings;
    
    #endregion

    public class OptionsListInteractionHandler : InteractionHandler<OptionsListInteraction>
    {
        #region Private Fields

        /// <summary>
        /// Positions into ItemsData, in the order of the values list given to the dialog.
        /// CreateDialog and Handle share this list.
        /// </summary>
        private readonly IList<int> _selectedItems;

        #endregion

        #region C'Tors

        public OptionsListInteractionHandler()
        {
            _selectedItems = new List<int>();
        }

        #endregion 
        
        #region Overriden Methods

        protected override void Clear()
        {
            _selectedItems.Clear();

            base.Clear();
        }

        /// <summary>
        /// A null caption becomes an empty string. The values are listed in the dictionary's
        /// enumeration order, so Handle can map index t back to the t-th key.
        /// </summary>
        protected override LightboxDialog CreateDialog(OptionsListInteraction interaction)
        {
            return new CheckBoxDialog(interaction.DialogCaption ?? string.Empty,
                                      interaction.ItemsData.Values.ToList(), 
                                      _selectedItems,
                                      false,
                                      interaction.CancelEnable,
                                      interaction.CancelButtonCaption,
                                      Strings.ButtonContinue_Text,
                                      40);
        }

        protected override InteractionStatus Handle(OptionsListInteraction interaction, System.Action<InteractionResultBase> setResult, LightboxDialog dialog)
        {
            var dialogResult = dialog.DialogResult;

            if (dialogResult == System.Windows.Forms.DialogResult.None)
            {
                return InteractionStatus.TimedOut;
            }

            if (dialogResult == System.Windows.Forms.DialogResult.Abort)
            {
                return InteractionStatus.Cancelled;
            }

            if (dialogResult == System.Windows.Forms.DialogResult.OK)
            {
                // Example: with ItemsData {"a":"Apple","b":"Pear"} and index 1 selected, values is
                // ["b"]. Only the first selected key is reported.
                var values = _selectedItems.Select(t => interaction.ItemsData.Keys.ToArray()[t]).ToList();

                setResult(new OptionsListInteractionResult { SelectedValue = values[0] });
            }

            // Any other dialog result, such as Cancel, also reports Selected, but no result is
            // set.
            return InteractionStatus.Selected;
        }

        #endregion 
    }
}
