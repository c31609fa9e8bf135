/*
 * Shows the Bluetooth-only connection page and adds a button that switches the link to cable. The
 * button is built once in the constructor and added before the base page connects. The caption,
 * which names the state's side, is set after the base connects. A press on that exact button
 * instance calls the state's SwitchLinkType, and every other button goes to the base handler.
 */
namespace Exodus.UMETouch.Pages.Connection
{
    using System.Linq;

    using Exodus.Controls.MetaData;
    using Exodus.Core;
    using Exodus.Core.States.Connect;
    using Exodus.Types;
    using Exodus.UMETouch.Properties;

    internal class PageBlueToothOnlyConnection : PageConnection
    {
        private readonly ButtonMetadata _buttonSwitch;

        public PageBlueToothOnlyConnection(MainWindow owner, StateConnectBlueToothOnly state)
            : base(owner, state)
        {
            // CanDisplaySwitchButton is read here as a plain bool, so both flags are fixed when
            // the page is constructed and do not follow later changes.
            _buttonSwitch = new ButtonMetadata(
                "_buttonSwitch",
                Strings.PageBlueToothConnection_SwitchToCable,
                CanDisplaySwitchButton,
                CanDisplaySwitchButton);
        }

        private bool CanDisplaySwitchButton
        {
            get
            {
                // True only in the first connect state when the side supports more than one link
                // type: two types give Count() 2 and show the button, while a single type hides
                // it.
                return State.IsFirstStateConnect &&
                    _state.Context.ContentMemoryLinkMappingController.GetSupportedLinkTypes(State.Side).Count() > 1;
            }
        }

        private StateConnectBlueToothOnly State
        {
            get
            {
                return (StateConnectBlueToothOnly)_state;
            }
        }

        public override void ConnectToState()
        {
            AddButtons();
            base.ConnectToState();
            InitializeCaption();
        }

        private void InitializeCaption()
        {
            _owner.Caption = FormatStandardCaption(Strings.PageBlueToothConnection_SelectBtConnection, State.Side);
        }

        private void AddButtons()
        {
            _owner.AddRightControl(_buttonSwitch);
        }

        public override void HandleNavigationButton(ButtonMetadata navigationButtonMetadata)
        {
            if (navigationButtonMetadata == _buttonSwitch)
            {
                State.SwitchLinkType();
            }
            else
            {
                base.HandleNavigationButton(navigationButtonMetadata);
            }
        }
    }
}
