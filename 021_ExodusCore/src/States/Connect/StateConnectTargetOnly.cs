/*
 * Connects the target device, enqueueing only the target for backup and stage transfer. When
 * entered through back navigation, it first resets a StartNew transfer to the BackupSource stage.
 * After the base entry it fires Back again at once, without UI, if both sides use a smart card
 * reader or the target link is Bluetooth.
 */
using Exodus.Types;

namespace Exodus.Core.States.Connect
{
    public class StateConnectTargetOnly : StateConnect
    {
        public StateConnectTargetOnly(StateConnectTargetOnlyConstructionData stateConstructionData)
            : base(stateConstructionData, stateConstructionData.GetIsDiagnosticsPhoneReader4Work)
        {
        }

        public override void OnStateEntry()
        {
            AdjustTransferSetup();
            base.OnStateEntry();

            if (ShouldGoToPrevious)
            {
                SetNotRequiresUiAndFire(StateMachineTriggers.Back);
            }
        }

        private bool ShouldGoToPrevious
        {
            get
            {
                if (!Context.BackPressed) return false;

                return Context.TransferSetup.BothSidesUseSmartCardReader
                    || Context.TransferSetup.GetSide(Side.Target).Link.LinkType == LinkType.BlueTooth;
            }
        }

        private void AdjustTransferSetup()
        {
            if (!Context.BackPressed) return;
            TransferSetup setup = Context.TransferSetup;

            if (setup.TransferType != TransferType.StartNew) return;
            setup.TransferStage = TransferStage.BackupSource;
        }

        protected override void EnqueueDevicesForBackup(TransferSetup transferSetup)
        {
            EnqueueTargetDeviceForBackup(transferSetup);
        }

        protected override void EnqueuDevicesForStageTransfer(TransferSetup transferSetup)
        {
            EnqueuTargetDeviceForStageTransfer(transferSetup);
        }

        protected override bool HandleTargetFlashDrive()
        {
            // On back navigation it returns false and connects nothing; otherwise it moves on to
            // the next device and reports the flash drive as handled.
            if (Context.BackPressed)
                return false;

            ConnectNextDevice();
            return true;
        }
    }
}
