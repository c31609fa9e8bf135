/*
 * Installs content packs onto the target phone as a transfer state. Refresh of content packs is
 * locked on entry and unlocked on exit. The transfer itself runs through the transfer manager's
 * reader state. Afterwards, if an install status was recorded, the target model picks a set of
 * post-install instructions. The worker thread then blocks until the UI calls
 * UserDismissedPostInstallInstructions.
 */
using System.Collections.Generic;
using System.Threading;
using Exodus.Connector;
using Exodus.Core.Helpers;
using Exodus.Core.Properties;
using Exodus.Types;
using log4net;
using System;

namespace Exodus.Core.States.Operations
{
    public class StateDoInstallContent : StateOperationBase
    {
        /// <summary>
        /// Exit trigger that GetExitTrigger hands back when this state finishes.
        /// </summary>
        public static readonly new Trigger InstallContentCompleted = new Trigger("StateDoInstallContent.InstallContentCompleted");
        /// <summary>
        /// Starts unsignaled, so FinalizeTransferStage waits until
        /// UserDismissedPostInstallInstructions sets it.
        /// </summary>
        private readonly AutoResetEvent _userINstructionsEvent = new AutoResetEvent(false);
        public event ShowInstructionsDelegate OnShowInstructions;

        public StateDoInstallContent(StateBase.StateConstructionData stateConstructionData)
            : base(stateConstructionData, false, true)
        {
        }

        public override void OnStateEntry()
        {
            // The lock is taken before base entry work runs and is released in OnStateExit, so it
            // covers the whole state.
            ContentPackHelper.LockRefresh();
            base.OnStateEntry();
        }

        public override void OnStateExit()
        {
            ContentPackHelper.UnlockRefresh();
            base.OnStateExit();
        }

        /// <summary>
        /// This state has nothing to prepare before the transfer.
        /// </summary>
        protected override void PrepareTransfer()
        {
        }

        protected override bool DoTransfer()
        {
            return TransferManager.InvokeReaderState(Context.TransferSetup, Ui);
        }

        /// <summary>
        /// Returns without showing anything when there are no applications or the install status is
        /// null or None.
        /// </summary>
        protected override void FinalizeTransferStage(bool transactionStatus)
        {
            TransferSetup transferSetup = Context.TransferSetup;
            IList<ContentPackApplication> applications = transferSetup.Applications;
            if (applications.Count == 0)
                return;
            var stat =
                Helpers.StatisticsCaching.Stats.GetStatus(StatIndex.InstallStatus, StatIndex.InstallContentEndTime,
                    StatIndex.InstallContentStartTime);
            if ((stat == null) || (stat == StatStatus.None))
                return;
            // Only the first application's content pack name reaches the instructions.
            string installedApplicationName = applications[0].ContentPack.Name;
            InstructionsId? instructionsId = null;

                TransferSideSetup targetSetup = transferSetup.Target;
                IPhoneModel phoneModel = targetSetup.Model;
                // Instructions are chosen only for models whose UploadAppImpl is AppULSP.dll,
                // compared ignoring case; any other SPG value leaves instructionsId null.
                if (phoneModel.GetString("UploadAppImpl").Equals("AppULSP.dll", StringComparison.OrdinalIgnoreCase))
                {
                    switch (phoneModel.GetString("SPG"))
                    {
                        case "BB400":
                        case "BB421":
                            instructionsId = InstructionsId.Blackberry;
                            break;
                        case "SP02":
                        case "SP03":
                        case "SP5":
                        case "SP6":
                        case "PPC02":
                        case "PPC03":
                        case "PPC5":
                        case "PPC6":
                        case "PPC06Widcomm":
                            // For example, SPG "SP5" over a USB link gives WindowsMobileUsb, and
                            // any other link type gives WindowsMobileBluetooth.
                            instructionsId = (targetSetup.Link.LinkType == LinkType.Usb
                                                    ? InstructionsId.WindowsMobileUsb
                                                    : InstructionsId.WindowsMobileBluetooth);
                            break;
                        case "S60":
                        case "S60_3rd":
                        case "UIQ":
                            instructionsId = InstructionsId.Symbian;
                            break;
                    }
                }
            // Waiting with no subscriber would block forever, so the event is waited on only once
            // a handler has been invoked.
            if ((instructionsId != null) && (OnShowInstructions != null))
            {
                OnShowInstructions((InstructionsId)instructionsId, installedApplicationName);
                _userINstructionsEvent.WaitOne();
                // Clears any extra Set so the next wait blocks again.
                _userINstructionsEvent.Reset();
            }
        }

        /// <summary>
        /// Called by the UI to release the thread waiting in FinalizeTransferStage.
        /// </summary>
        public void UserDismissedPostInstallInstructions()
        {
            _userINstructionsEvent.Set();
        }

        protected override Trigger GetExitTrigger()
        {
            return InstallContentCompleted;
        }

        protected override void SaveSelectedPhoneInRecentlyUsedList()
        {
            // Only the target side's phone is recorded as recently used.
            SaveSideSelectedPhoneInRecentlyUsedList(Side.Target);
        }

        public enum InstructionsId
        {
            Blackberry,
            WindowsMobileBluetooth,
            WindowsMobileUsb,
            Symbian
        }

        public delegate void ShowInstructionsDelegate(InstructionsId instructionsId, string applicationName);
    }
}
