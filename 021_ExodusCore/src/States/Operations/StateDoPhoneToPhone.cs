/*
 * Runs the phone-to-phone transfer step as an operation state and carries a nested timed
 * content-type selection state built in the constructor. Entry and exit go to the base class first
 * and then to that nested state. Content counters, target free space and selection changes also go
 * to the base class first and are then passed to the nested state. Content pack refresh stays
 * locked while the state is active. The transfer itself is handed to the transfer manager together
 * with the shared transfer setup.
 */
using System;
using Exodus.Connector;
using Exodus.Core.Configuration;
using Exodus.Core.Helpers;
using Exodus.Types;

namespace Exodus.Core.States.Operations
{
    public class StateDoPhoneToPhone : StateOperationBase
    {
        /// <summary>
        /// Returned by GetExitTrigger; while the stage is Transfer, the phone-to-phone super state
        /// routes it to the additional source connect state.
        /// </summary>
        public static readonly Trigger PhoneToPhoneCompleted = new Trigger("StateDoPhoneToPhone.PhoneToPhoneCompleted");

        /// <summary>
        /// Raised in DoTransfer just before the transfer manager is invoked.
        /// </summary>
        public event Action TransferStarted;
        /// <summary>
        /// Raised on every exit of the state, whether or not a transfer ran.
        /// </summary>
        public event Action TransferEnded;

        public StateSelectTimedContentTypes StateSelectTimedContentTypes { get; private set; }

        public StateDoPhoneToPhone(StateConstructionData stateConstructionData)
            : base(stateConstructionData, true, true)
        {
            // Method groups are passed as delegates, so the nested state calls these converter,
            // data source, transfer manager and ini lookups itself when it needs them.
            var contentMaskConverter =
                new EMemoryContentMaskToLocalizedStringConverter();
            var predefinedParams = new PredefinedParams(Core.Configuration.PredefinedParams.Instance.AreUsed);
            var predefinedParams2 = new StateSelectContentTypesBase.PredefinedParams(predefinedParams, Core.Configuration.PredefinedParams.Instance.PredefinedContentTypes);

            var stateSelectTimedContentTypesCreationData = new StateSelectTimedContentTypesCreationData(stateConstructionData,
                contentMaskConverter.Convert,
                contentMaskConverter.ConvertToItemsString,
                DataSource.GetDisabledContentMask,
                DataSource.GetDisabledMemoryContentMaskWeb,
                TransferManager.GetMediaPhone,
                predefinedParams2,
                DataSource.IniFile.GetDWORD);
            // Assigned last, so the property is null until this point; the forwarding overrides
            // below check for that null, log it and skip the call.
            StateSelectTimedContentTypes = new StateSelectTimedContentTypes(stateSelectTimedContentTypesCreationData);
        }
        protected override void PrepareTransfer()
        {
        }

        public override void OnStateEntry()
        {
            // Refresh stays locked from here until OnStateExit unlocks it, so the two calls must
            // stay paired.
            ContentPackHelper.LockRefresh();
            base.OnStateEntry();
            StateSelectTimedContentTypes.OnStateEntry();
        }
        public override void OnStateExit()
        {
            ContentPackHelper.UnlockRefresh();
            // Raised before the base exit handling runs; the null check avoids a
            // NullReferenceException when no handler is subscribed.
            if (TransferEnded != null) TransferEnded();
            base.OnStateExit();
            StateSelectTimedContentTypes.OnStateExit();
        }

        protected override bool DoTransfer()
        {
            if (TransferStarted != null) TransferStarted();
            // The transfer result comes from the transfer manager, which gets the shared transfer
            // setup and the UI.
            return TransferManager.InvokeReaderState(Context.TransferSetup, Ui);
        }
        protected override void FinalizeTransferStage(bool transactionStatus)
        {
        }
        protected override Trigger GetExitTrigger()
        {
            return PhoneToPhoneCompleted;
        }
        public override void UpdateContentCounters(EMemoryContentMask eContentMask, long count, long totalSize)
        {
            base.UpdateContentCounters(eContentMask, count, totalSize);
            if (StateSelectTimedContentTypes == null)
            {
                mLog.Warn("No content timing state - won't update content counters");
                return;
            }
            StateSelectTimedContentTypes.UpdateContentCounters(eContentMask, count, totalSize);
        }
        public override void SetTargetFreeSpace(ulong freeSpace)
        {
            base.SetTargetFreeSpace(freeSpace);
            if (StateSelectTimedContentTypes == null)
            {
                mLog.Warn("No content timing state - won't update target free space");
                return;
            }
            StateSelectTimedContentTypes.SetTargetFreeSpace(freeSpace);
        }
        public override bool GetContentTypeSelection(ContentTypeInfo[] records)
        {
            // The base result is discarded; the answer comes from the nested state, or is false
            // when the nested state is missing.
            base.GetContentTypeSelection(records);
            if (StateSelectTimedContentTypes == null) return false;
            return StateSelectTimedContentTypes.GetContentTypeSelection(records);
        }
        protected override void SaveSelectedPhoneInRecentlyUsedList()
        {
            var transferSetup = Context.TransferSetup;
            var sourceSetup = transferSetup.Source;
            var destPhone = transferSetup.Target;
            // The source setup goes into the user-to-user source list and the target into the
            // target list; each store is saved only when its AddRecentlyUsed call returns true.
            var store = RecentlyUsedStore.GetStore(TransferType.UserToUser, Side.Source);

            if (store.AddRecentlyUsed(sourceSetup))
            {
                store.Save();
            }

            store = RecentlyUsedStore.GetStore(TransferType.UserToUser, Side.Target);
            if (store.AddRecentlyUsed(destPhone))
            {
                store.Save();
            }
        }
        public override void UpdateContentSelection(EMemoryContentMask contentType, bool isSelected)
        {
            base.UpdateContentSelection(contentType, isSelected);
            if (StateSelectTimedContentTypes == null)
            {
                mLog.Warn("No content timing state - won't update content counters");
                return;
            }
            StateSelectTimedContentTypes.UpdateContentSelection(contentType, isSelected);
        }
    }
}
