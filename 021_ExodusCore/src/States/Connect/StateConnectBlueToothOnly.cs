/*
 * Runs the source connect step for a Bluetooth link. Unlike the all-but-Bluetooth variant, it
 * saves BlueTooth as the source link without consulting the mapping, and it routes the Bluetooth
 * patch hook to HandleBluetoothPatch. SwitchLinkType turns the Bluetooth indicator off and fires
 * the trigger that StateConnectLinkType maps back to StateConnectAllButBluetooth. Cancel behaves
 * as in that state: it goes back on the first connect step and fires Skip otherwise.
 */
using Zalvetor.Exodus.Devices;
using Exodus.Types;
using Exodus.Core.PortIndication;

namespace Exodus.Core.States.Connect
{
    /// <summary>
    /// Decorator for StateConnectLink that meets condition of blue tooth link only.
    /// </summary>
    public class StateConnectBlueToothOnly : StateConnect
    {
        public readonly bool IsFirstStateConnect;

        public static readonly Trigger SwitchToAllButBluetooth =
            new Trigger("StateConnectBlueToothOnly.SwitchToAllButBluetooth");

        public StateConnectBlueToothOnly(StateConnectBlueToothOnlyConstructionData stateConstructionData)
            : base(stateConstructionData, stateConstructionData.GetIsDiagnosticsPhoneReader4Work)
        {
            IsFirstStateConnect = stateConstructionData.IsFirstStateConnect;
        }

        public override void OnStateEntry()
        {
            Context.TransferSetup.Source.SaveSelectedLink(LinkType.BlueTooth);
            base.OnStateEntry();
        }

        protected override void EnqueueDevicesForBackup(TransferSetup transferSetup)
        {
            EnqueueSourceDeviceForBackup(transferSetup);
        }

        protected override void EnqueuDevicesForStageTransfer(TransferSetup transferSetup)
        {
            // Stage transfer reuses the source backup enqueue, as backup does, so only the source
            // device is queued.
            EnqueueSourceDeviceForBackup(transferSetup);
        }

        public void SwitchLinkType()
        {
            PortIndicatorFactory.GetDefaultPortIndicator().SetPortIndicationStatus(PortIndicationStatus.Off,
                PnpManager.Instance.IsPortsAreSwapped, IndicatedPort.BlueTooth);
            SetNotRequiresUiAndFire(SwitchToAllButBluetooth);
        }

        public Side Side
        {
            get { return Side.Source; }
        }

        protected override bool VHandleBluetoothPatch()
        {
            // Lets the shared Bluetooth patch handling run while in this state.
            return HandleBluetoothPatch();
        }

        protected override void FireTriggerForCancel()
        {
            if (IsFirstStateConnect)
            {
                GoToPreviousState();
                return;
            }

            SetNotRequiresUiAndFire(StateConnectLinkType.Skip);
        }
    }
}
