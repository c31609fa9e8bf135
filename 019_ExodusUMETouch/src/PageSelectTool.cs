/*
 * Page that lists the tools offered by a StateSelectTool state and passes the user's choice back
 * to that state.
 */
using Exodus.Core.States.Ufed;
using Exodus.Core.States;
using Exodus.Types;

namespace Exodus.UMETouch
{
    public class PageSelectTool : ListSelector<string>
    {
        StateSelectTool m_state;

        public PageSelectTool(MainWindow owner, StateSelectTool state) : base(owner, state, false)
        {
            m_state = state;
        }

        public override void ConnectToState()
        {
            base.ConnectToState();

            // The tool list is loaded after the base connection, then the caption is set.
            DataItems = m_state.GetTools();
            _owner.Caption = FormatStandardCaption(Strings.PageSelectTool_Caption, Side.None, false, false);
        }

        protected override void SetSetupItem(string selectedItem)
        {
            // The selected tool name goes straight to the state.
            m_state.SelectTool(selectedItem);
        }
    }
}
