/*
 * Lists the implementators that StateSelectImplementator offers and passes the tapped one back
 * through SelectImplementator. The items and the caption are refreshed every time the page
 * connects.
 */
using Exodus.Connector;
using Exodus.Controls;
using Exodus.Core.States;
using Exodus.Types;

namespace Exodus.UMETouch
{
    public class PageSelectImplementator : ListSelector<ImplementatorInfo>
    {
        #region Constructor

        public PageSelectImplementator(MainWindow owner, StateSelectImplementator state)
            : base(owner, state, false)
        {
        }

        #endregion

        #region Overrides

        public override void ConnectToState()
        {
            base.ConnectToState();            
            // The items are fetched after base.ConnectToState on each connection, so the list
            // reflects the state's current data.
            DataItems = (State as StateSelectImplementator)
                            .GetImplementatorsInfo();
            _owner.Caption =
                FormatStandardCaption(
                    Strings.PageSelectImplementator_Caption,
                    (State as StateSelectImplementator).Side);
        }

        protected override void SetSetupItem(ImplementatorInfo selectedItem)
        {
            (State as StateSelectImplementator).SelectImplementator(selectedItem);
        }

        #endregion
    }
}
