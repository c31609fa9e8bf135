/*
 * Runs the source connect step when the source is to be reached over any link but Bluetooth. On
 * entry it records the link type that the content-memory-link mapping gives for the source, then
 * hands over to the shared StateConnect logic. Backup and stage transfer both enqueue only the
 * source device. SwitchLinkType turns the serial and autodetect source indicators off and fires
 * the trigger that StateConnectLinkType maps to StateConnectBlueToothOnly.
 */
using Zalvetor.Exodus.Devices;
using Exodus.Types;
using Exodus.Core.PortIndication;

namespace Exodus.Core.States.Connect
{
    /// <summary>
    /// Decorator for StateConnectLink that meets condition of all links but blue tooth.
    /// </summary>
    public class StateConnectAllButBluetooth : StateConnect
    {
        public readonly bool IsFirstStateConnect;

        public static readonly Trigger SwitchToBlueToothOnly = new Trigger("StateConnectAllButBluetooth.SwitchToBlueToothOnly");

        public StateConnectAllButBluetooth(StateConnectAllButBluetoothConstructionData stateConstructionData)
            : base(stateConstructionData, stateConstructionData.GetIsDiagnosticsPhoneReader4Work)
        {
            IsFirstStateConnect = stateConstructionData.IsFirstStateConnect;
        }

        public override void OnStateEntry()
        {
            LinkType linkType = Context.ContentMemoryLinkMappingController.GetLinkType(Side.Source);
            // Saved before the base entry runs, so the source link choice is already recorded when
            // the shared connect logic starts.
            Context.TransferSetup.Source.SaveSelectedLink(linkType);
            base.OnStateEntry();
        }

        protected override void EnqueueDevicesForBackup(TransferSetup transferSetup)
        {
            EnqueueSourceDeviceForBackup(transferSetup);
        }

        protected override void EnqueuDevicesForStageTransfer(TransferSetup transferSetup)
        {
            EnqueueSourceDeviceForBackup(transferSetup);
        }

        public void SwitchLinkType()
        {
            BasePortIndicator indicator = PortIndicatorFactory.GetDefaultPortIndicator();
            indicator.SetPortIndicationStatus(PortIndicationStatus.Off,
                                              PnpManager.Instance.IsPortsAreSwapped,
                                              IndicatedPort.SerialSource, default(IndicatedPort), IndicatedPort.AutodetectSource);
            SetNotRequiresUiAndFire(SwitchToBlueToothOnly);
        }

        public Side Side
        {
            get { return Side.Source; }
        }

        protected override void FireTriggerForCancel()
        {
            // Only the first connect step goes back on cancel; a later one fires the parent
            // super-state's Skip trigger instead.
            if (IsFirstStateConnect)
            {
                GoToPreviousState();
                return;
            }
            SetNotRequiresUiAndFire(StateConnectLinkType.Skip);
            
        }
    }
}
