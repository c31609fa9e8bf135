/*
 * Lists the cable links from StateSelectLink and passes the tapped one back through SelectLink.
 * The formatter labels each button with its translated cable text, and the caption shows the
 * state's side.
 */
using Exodus.Connector;
using Exodus.Controls;
using Exodus.Core.States;
using Exodus.Types;

namespace Exodus.UMETouch
{
    public class PageSelectLink : ListSelector<LinkInfo>
    {
        #region Constructor

        public PageSelectLink(MainWindow owner, StateSelectLink state)
            : base(owner, state, false)
        {
        }

        #endregion

        #region Overrides

        public override void ConnectToState()
        {
            base.ConnectToState();
            // The formatter is assigned before DataItems, so the buttons are labelled with it when
            // the items are set.
            tsButtonsBoard.CustomFormatter = buttonsBoardFormatter;
            DataItems = (State as StateSelectLink).GetLinks();
            _owner.Caption = FormatStandardCaption(Strings.PageSelectLink_Caption, (State as StateSelectLink).Side);
        }

        protected override void SetSetupItem(LinkInfo selectedItem)
        {
            (State as StateSelectLink).SelectLink(selectedItem);
        }

        #endregion

        /// <summary>
        /// Static and stateless, so one instance is shared by every link page.
        /// </summary>
        private static readonly ButtonsBoardFormatter buttonsBoardFormatter = new ButtonsBoardFormatter();
        private class ButtonsBoardFormatter : Zalvetor.Exodus.UI.Controls.ITsButtonsBoardCustomFormatter
        {
            public void Format(object item, out string text, out System.Drawing.Image image)
            {
                LinkInfo linkInfo = (LinkInfo)item;
                // A null or empty CableText falls back to the item's ToString(); otherwise the
                // cable text is translated, with true passed as the second argument.
                text = string.IsNullOrEmpty(linkInfo.CableText) ?
                    item.ToString() :
                    DataSource.TranslateToLocalLanguage(linkInfo.CableText, true);
                image = null;
            }
        }
    }
}
