/*
 * Turns backup and restore selections and statistics into string results in an
 * AtomicActionResult's parameter dictionary, keyed by numeric result IDs. AddBRSelectionResult
 * records which content groups were selected as "true" or "false". AddBRProcessResult reads
 * per-storage and per-content statuses from Stats for the read (backup) or write (restore) phase
 * and records "success", "skip" or "fail". AddRestoreToDiskResults copies read-phase results onto
 * the write-phase IDs. All writes go through SetFlashingSingleResult, which overwrites any
 * existing entry for the ID.
 */
using System.Collections.Generic;
using Zalvetor.Exodus.Activation;
using Exodus.Core.Helpers.StatisticsCaching;
using Exodus.DiagnosticsClient.DiagnosticsService;
using Exodus.Types;

namespace Exodus.Core.Helpers
{
    public static class DiagnosticsHelper
    {
        /// <summary>
        /// Wraps the string in a ParameterResult marked Success, so the outcome lives in the value
        /// text rather than the status; replaces any earlier value for the ID.
        /// </summary>
        public static void SetFlashingSingleResult(AtomicActionResult actionResult, int resultID, string result)
        {
            ParameterResult parameterResult =
                new ParameterResult()
                {
                    ResultStatus = ResultStatusEnum.Success,
                    Value = result
                };
            actionResult.OperationResult.Parameters[resultID] = parameterResult;
        }

        public static void SetFlashingSingleResult(AtomicActionResult actionResult, int resultID, ParameterResult result)
        {
            actionResult.OperationResult.Parameters[resultID] = result;
        }

        /// <summary>
        /// Sets only the action status.
        /// </summary>
        public static void SetFlashingStatus(AtomicActionResult actionResult,
            BPNodeResultStatusEnum retExecute, AtomicActionResultStatus status)
        {
            actionResult.Status = status;
        }

        #region BRResults definitions

        /// <summary>
        /// Links a content statistic to its backup (read phase) and restore (write phase) result
        /// IDs; each restore ID is the backup ID plus six.
        /// </summary>
        private class BRResults
        {
            /// <summary>
            /// The only mutable field. It is overwritten on each AddBRProcessResult call, since the
            /// array is static and shared.
            /// </summary>
            public StatStatus?     m_status;
            public readonly StatIndex  m_index;
            public readonly int    m_resultBackupID;
            public readonly int    m_resultRestoreID;

            public BRResults(
                StatStatus? status,
                StatIndex index,
                int resultBackupID,
                int resultRestoreID)
            {
                m_status = status;
                m_index = index;
                m_resultBackupID = resultBackupID;
                m_resultRestoreID = resultRestoreID;
            }
        }

        private static readonly BRResults[] BR_Results = new BRResults[] {        
                new BRResults(null, StatIndex.TELECOM, 7515, 7521), 
                new BRResults(null, StatIndex.APP_USR, 7516, 7522), 
                new BRResults(null, StatIndex.SYSTEM,  7517, 7523), 
                new BRResults(null, StatIndex.SERIAL,  7518, 7524)
			};

        #endregion BRResults definitions

        /// <summary>
        /// Fills IDs 7508 to 7513 with "true" or "false". A grouped mask counts as selected if any
        /// of its flags is set, so with only Applications selected, 7510 is "true".
        /// </summary>
        public static void AddBRSelectionResult(AtomicActionResult actionResult, EMemoryContentMask contentSelected)
        {
            SetFlashingSingleResult(actionResult, 7508, TestSet(contentSelected, EMemoryContentMask.DCIM));
            SetFlashingSingleResult(actionResult, 7509, TestSet(contentSelected, EMemoryContentMask.TELECOM));

            const EMemoryContentMask appContentMask =
                EMemoryContentMask.UserApps |
                EMemoryContentMask.Applications |
                EMemoryContentMask.AppsData;
            SetFlashingSingleResult(actionResult, 7510, TestSet(contentSelected, appContentMask));

            SetFlashingSingleResult(actionResult, 7511, TestSet(contentSelected, EMemoryContentMask.Firmwares));
            SetFlashingSingleResult(actionResult, 7512, TestSet(contentSelected, EMemoryContentMask.SERIAL));

            const EMemoryContentMask otherMask =
                EMemoryContentMask.FILE |
                EMemoryContentMask.Flash |
                EMemoryContentMask.EFS |
                EMemoryContentMask.NVRAM;
            SetFlashingSingleResult(actionResult, 7513, TestSet(contentSelected, otherMask));
        }

        /// <summary>
        /// Any overlap counts: when the bit argument has several flags, one matching flag is
        /// enough.
        /// </summary>
        private static string TestSet(EMemoryContentMask mask, EMemoryContentMask bit)
        {
            return (mask & bit) != 0 ? "true" : "false";
        }

        public static void AddBRProcessResult(AtomicActionResult actionResult, bool readPhase)
        {
            // The read phase uses IDs 7514 to 7519 and the write phase uses 7520 to 7525.
            StatIndex actionIndex = readPhase ? StatIndex.READ_RESULT : StatIndex.WRITE_RESULT;

            // Storage type: SD-Card/Internal
            StatStatus? sdCard          = Stats.GetStatus(StatIndex.SD_CARD,  actionIndex, StatIndex.STATUS);
            StatStatus? internalStorage = Stats.GetStatus(StatIndex.INTERNAL, actionIndex, StatIndex.STATUS);
            // Missing statistics are treated as NotAvailable for the combined storage decision
            // below.
            StatStatus  internalStatus  = internalStorage ?? StatStatus.NotAvailable;
            StatStatus  sdCardStatus    = sdCard ?? StatStatus.NotAvailable;

            int writeOrReadPhaseResultID = readPhase ? 7514 : 7520;

            // One OK storage is enough for success, and skip applies only when both are
            // NotAvailable. Any other mix, such as internal NotAvailable with the SD card failed,
            // is a failure.
            if ((internalStatus == StatStatus.OK) || (sdCardStatus == StatStatus.OK))
                SetFlashingSingleResult(actionResult, writeOrReadPhaseResultID, "success");
            else if ((internalStatus == StatStatus.NotAvailable) && (sdCardStatus == StatStatus.NotAvailable))
                SetFlashingSingleResult(actionResult, writeOrReadPhaseResultID, "skip");
            else
                SetFlashingSingleResult(actionResult, writeOrReadPhaseResultID, "fail");

            foreach (BRResults result in BR_Results)
            {
                result.m_status = Stats.GetStatus(result.m_index, actionIndex, StatIndex.STATUS);
                writeOrReadPhaseResultID = readPhase ? result.m_resultBackupID : result.m_resultRestoreID;

                // Unlike the storage check, a missing status here is reported directly as skip.
                if (result.m_status == null ||
                    result.m_status == StatStatus.NotAvailable)
                    SetFlashingSingleResult(actionResult, writeOrReadPhaseResultID, "skip");
                else if (result.m_status == StatStatus.OK)
                    SetFlashingSingleResult(actionResult, writeOrReadPhaseResultID, "success");
                else
                    SetFlashingSingleResult(actionResult, writeOrReadPhaseResultID, "fail");
            }

            // OK to download
            writeOrReadPhaseResultID = readPhase ? 7519 : 7525;
            // Checked first so that a missing flag yields skip rather than being read as false.
            if (Stats.HasValue(StatIndex.DEV_IS_OK_ERR, actionIndex, StatIndex.STATUS))
            {
                bool toDownload = Stats.GetBool(StatIndex.DEV_IS_OK_ERR, actionIndex, StatIndex.STATUS);
                SetFlashingSingleResult(actionResult, writeOrReadPhaseResultID, toDownload ? "success" : "fail");
            }
            else
            {
                SetFlashingSingleResult(actionResult, writeOrReadPhaseResultID, "skip");
            }
        }

        /// <summary>
        /// Mirrors each read-phase ID (value) onto its write-phase ID (key). When copySuccess is
        /// true, the stored value is copied, so 7515 "success" becomes 7521 "success". When it is
        /// false, any read result that is present becomes "fail". A read ID with no entry yields
        /// "skip" either way, and every new result carries Success status.
        /// </summary>
        public static void AddRestoreToDiskResults(AtomicActionResult actionResult, bool copySuccess)
        {
            Dictionary<int, int> items = new Dictionary<int, int>();
            items[7520] = 7514;
            items[7521] = 7515;
            items[7522] = 7516;
            items[7523] = 7517;
            items[7524] = 7518;
            items[7525] = 7519;

            foreach (var item in items)
            {
                ParameterResult parameterResult = new ParameterResult()
                                                      {
                                                          ResultStatus = ResultStatusEnum.Success,
                                                      };
                if (actionResult.OperationResult.Parameters.ContainsKey(item.Value))
                    parameterResult.Value = copySuccess ? actionResult.OperationResult.Parameters[item.Value].Value : "fail";
                else
                    parameterResult.Value = "skip";

                actionResult.OperationResult.Parameters[item.Key] = parameterResult;
            }
        }
    }
}
