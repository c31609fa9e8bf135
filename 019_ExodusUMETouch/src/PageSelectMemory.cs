/*
 * Lets the operator pick one or more memory types from those the state supports, restoring any
 * earlier choice, and hands the final selection to the state when Next is pressed.
 */
using System.Collections.Generic;
using Exodus.Core.States;
using Exodus.Types;

namespace Exodus.UMETouch
{
    public class PageSelectMemory : ListSelector<StateSelectMemory.CMemoryTypeDescriptor>
    {
        public PageSelectMemory(MainWindow owner, StateSelectMemory state)
            : base(owner, state, true)
        { }

        private StateSelectMemory State
        {
            get
            {
                return (StateSelectMemory)_state;
            }
        }

        public override void ConnectToState()
        {
            ShowNextButton = true;
            base.ConnectToState();
            _owner.Caption = FormatStandardCaption(Strings.PageSelectMemory_Caption, Side.None, false, true);
            DataItems = State.GetSupportedMemoryTypes();
            // Next starts disabled and is enabled only when a saved selection is restored, so it
            // cannot be pressed with nothing chosen.
            buttonNext.Enabled = false;
            if (State.GetSelectedMemoryTypes().Count > 0)
            {
                SelectedItems = State.GetSelectedMemoryTypes();
                buttonNext.Enabled = true;
            }            
        }

        protected override void SetSetupItemList(ICollection<StateSelectMemory.CMemoryTypeDescriptor> selectedItemsList)
        {
            // Reads the page's SelectedItems rather than the passed list; for example, clearing
            // the last item gives Count 0 and disables Next.
            buttonNext.Enabled = (SelectedItems.Count > 0);
        }

        protected override void OnNextClicked()
        {            
            State.SetSelectionResults(SelectedItems);
        }
    }
}
