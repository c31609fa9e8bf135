/*
 * Source-side connection page for the state that allows every link but Bluetooth; it adds a button
 * to switch to Bluetooth. The button is added before the base page connects. Pressing that exact
 * instance calls the state's SwitchLinkType, and other buttons go to the base handler. No caption
 * is set here.
 */
namespace Exodus.UMETouch.Pages.Connection
{
    using System.Linq;

    using Exodus.Controls.MetaData;
    using Exodus.Core;
    using Exodus.Core.States.Connect;
    using Exodus.Types;

    /// <summary>
    /// This is the source connection page class.
    /// </summary>
    //Source
    internal class PageAllButBluetoothConnection : PageConnection
    {
        /// <summary>
        /// Navigation button to switch the link type
        /// </summary>
        private readonly ButtonMetadata _buttonSwitch;

        /// <summary>
        /// Initializes a new instance of the <see cref="PageAllButBluetoothConnection" /> class. 
        /// </summary>
        /// <param name="owner">
        /// The owner window.
        /// </param>
        /// <param name="state">
        /// The state object.
        /// </param>
        public PageAllButBluetoothConnection(MainWindow owner, StateConnectAllButBluetooth state)
            : base(owner, state)
        {
            // CanDisplaySwitchButton is evaluated once here as a bool, so the button's flags
            // reflect conditions at construction only.
            _buttonSwitch = new ButtonMetadata(
                "_buttonSwitch",
                Exodus.UMETouch.Properties.Strings.PageConnection_SwitchToBt,
                CanDisplaySwitchButton,
                CanDisplaySwitchButton);
        }

        /// <summary>
        /// Gets whether the switch button should be displayed or not
        /// </summary>
        private bool CanDisplaySwitchButton
        {
            get
            {
                // Unlike the Bluetooth-only page, this always checks the source side's link types.
                // Count() 2 shows the button and 1 hides it, and the button is hidden outside the
                // first connect state.
                return State.IsFirstStateConnect &&
                    _state.Context.ContentMemoryLinkMappingController.GetSupportedLinkTypes(Side.Source).Count() > 1;
            }
        }

        private StateConnectAllButBluetooth State
        {
            get
            {
                return (StateConnectAllButBluetooth)_state;
            }
        }

        public override void ConnectToState()
        {
            _owner.AddRightControl(_buttonSwitch);

            base.ConnectToState();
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
