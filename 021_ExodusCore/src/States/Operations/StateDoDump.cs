/*
 * Carries out a dump (read) operation as a StateOperationBase operation. DoTransfer hands the
 * transfer setup, UI and the URS updater's enabled flag to TransferManager's reader. The prepare
 * and finalize hooks are empty. Completion is reported through DumpCompleted, and the phone
 * recorded as recently used is the source side's. A private helper maps advanced transfer types to
 * license features.
 */
using System;
using Exodus.Connector;
using Exodus.Types;
using Exodus.Core.Helpers;

namespace Exodus.Core.States.Operations
{
    public class StateDoDump : StateOperationBase
    {
        #region Dump completed trigger /////////////////////////////////////
        public static readonly Trigger DumpCompleted = new Trigger("StateDoDump.DumpCompleted");
        #endregion

        /// <summary>
        /// Both base flags are fixed at true, unlike the backup state, which passes the caller's
        /// showTarget and false.
        /// </summary>
        public StateDoDump(StateConstructionData stateConstructionData)
            : base(stateConstructionData, true, true)
        {
        }

        #region State methods /////////////////////////////////////////////////

        protected override void PrepareTransfer()
        {
        }

        protected override bool DoTransfer()
        {
            // Do the dump
            return TransferManager.InvokeReaderState_UFED(Context.TransferSetup, Ui, UrsUpdater.Enabled);
        }

        protected override void FinalizeTransferStage( bool transactionStatus )
        {        
        }

        protected override Trigger GetExitTrigger()
        {
            return DumpCompleted;
        }
        
        #endregion

        #region Private methods ///////////////////////////////////////////////
        /// <summary>
        /// Only the three advanced transfer types map to a feature, each to its namesake; for
        /// example AdvancedPlus gives Feature_AdvancedPlus. Any other value throws an
        /// ApplicationException whose message includes the type.
        /// </summary>
        private Feature ConvertDumpTransferType(TransferType source)
        {
            switch (source)
            {
                case TransferType.Advanced:
                    return Feature.Feature_Advanced;

                case TransferType.AdvancedPlus:
                    return Feature.Feature_AdvancedPlus;

                case TransferType.AdvancedPhysical:
                    return Feature.Feature_AdvancedPhysical;
                default:
                    throw new ApplicationException("Unknown feature for transfer type " + source);
            }
        }
        #endregion
        
        /// <summary>
        /// The source phone is saved because a dump reads from the source side.
        /// </summary>
        protected override void SaveSelectedPhoneInRecentlyUsedList()
        {
            SaveSideSelectedPhoneInRecentlyUsedList(Side.Source);
        }
    }       
}
