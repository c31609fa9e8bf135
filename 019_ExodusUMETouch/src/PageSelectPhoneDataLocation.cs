/*
 * Offers the phone data locations exposed by StateSelectPhoneDataLocation, with each button
 * labelled through CaptionHelper, and passes the tapped one back through SelectLocation. Unlike
 * the other selection pages, the items are loaded once in the constructor and are not reloaded on
 * connect.
 */
using System.Windows.Forms;
using Exodus.Controls;
using Exodus.Core;
using Exodus.Core.Properties;
using Exodus.Core.Helpers.Controls;
using Exodus.Core.States;
using Exodus.Types;
using Exodus.Connector;
using Zalvetor.Exodus.UI.Controls;
using Exodus.UMETouch.Properties;

namespace Exodus.UMETouch
{
    public class PageSelectPhoneDataLocation : ListSelector<PhoneDataLocation>
    {
        #region Members

        private static readonly ButtonsBoardFormatter buttonsBoardFormatter = new ButtonsBoardFormatter();

        #endregion

        #region Constructor

        public PageSelectPhoneDataLocation(MainWindow owner, StateSelectPhoneDataLocation state)
            : base(owner, state)
        {
            // The formatter and the items are set at construction, so every later connection shows
            // the same Locations list.
            tsButtonsBoard.CustomFormatter = buttonsBoardFormatter;
            DataItems = (State as StateSelectPhoneDataLocation).Locations;
        }

        #endregion

        public override void ConnectToState()
        {
            base.ConnectToState();
            // The caption uses Side.Unknown, not a side taken from the state.
            _owner.Caption = FormatStandardCaption(Strings.PageSelectPhoneDataLocation_Caption, Side.Unknown);
        }

        protected override void SetSetupItem(PhoneDataLocation selectedItem)
        {
            (State as StateSelectPhoneDataLocation).SelectLocation(selectedItem);
        }

        #region Implementation of ButtonsBoardFormatter

        private class ButtonsBoardFormatter : ITsButtonsBoardCustomFormatter
        {
            #region Implementation of ITsButtonsBoardCustomFormatter

            public void Format(object item, out string text, out System.Drawing.Image image)
            {
                // The item must be a PhoneDataLocation, because the direct cast throws for
                // anything else; no image is ever shown.
                text = CaptionHelper.GetCaption((PhoneDataLocation)item);
                image = null;
            }
            #endregion
        }
        #endregion
    }
}
