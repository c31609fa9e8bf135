/*
 * Lists the connection links that the select-link state provides and passes the operator's choice
 * back to that state.
 */
using Exodus.Core.States;
using Exodus.Types;

namespace Exodus.UMETouch
{
    public class PageSelectLinkStandAlone : ListSelector<LinkInfo>
    {
        public PageSelectLinkStandAlone(MainWindow owner, StateSelectLinkStandAlone state) : base(owner, state, false)
        { }
        
        public override void ConnectToState()
        {
            base.ConnectToState();

            DataItems = ((StateSelectLinkStandAlone) _state).GetLinks();
            // The caption text embeds the state's Side value, while the page caption itself is
            // formatted with Side.None.
            _owner.Caption = FormatStandardCaption(string.Format(Strings.PageSelectLink_Caption, ((StateSelectLinkStandAlone)_state).Side.FirstName()), Side.None, false, false);
        }

        protected override void SetSetupItem(LinkInfo selectedItem)
        {
            ((StateSelectLinkStandAlone)_state).SelectLink(selectedItem);
        }
    }
}
