/*
 * Maps content statistics to memory content masks, and commits transfer rates from the shared time
 * estimator to the transfer manager.
 */
using System.Collections.Generic;
using Zalvetor.Exodus.Activation;
using Exodus.Connector;
using Exodus.Core.Helpers.StatisticsCaching;
using Exodus.DiagnosticsClient;
using Exodus.Types;

namespace Exodus.Core.Helpers
{
    public class Statistics
    {
        /// <summary>
        /// APP_USR maps to the combination of three application flags, the same grouping used by
        /// the selection and result helpers. The dictionary is public, static and mutable.
        /// </summary>
        public static Dictionary<StatIndex, EMemoryContentMask> StatsIndexToContentType = new Dictionary<StatIndex, EMemoryContentMask>
               {
                    { StatIndex.DCIM,     EMemoryContentMask.DCIM },
                    { StatIndex.TELECOM,  EMemoryContentMask.TELECOM },
                    { StatIndex.SYSTEM,   EMemoryContentMask.Firmwares },
                    { StatIndex.SERIAL,   EMemoryContentMask.SERIAL },
                    { StatIndex.SETTINGS, EMemoryContentMask.Settings },
                    { StatIndex.APP_USR,  EMemoryContentMask.UserApps | EMemoryContentMask.Applications | EMemoryContentMask.AppsData },
                    { StatIndex.FILE,     EMemoryContentMask.FILE },
                    { StatIndex.FLASH,    EMemoryContentMask.Flash },
                    { StatIndex.EFS,      EMemoryContentMask.EFS },
                    { StatIndex.NVRAM,    EMemoryContentMask.NVRAM },
               };

        /// <summary>
        /// Does nothing when UrsUpdater is disabled. The read rate is the first recorded one. The
        /// write rate is the second when two or more exist and otherwise the first, so WriteRates
        /// [12, 30] gives 30 and [12] gives 12. Missing rates are sent as 0.
        /// </summary>
        public static void CommitTransaction()
        {
            if (!UrsUpdater.Enabled) return;

            var readRate = 0;
            var writeRate = 0;

            if (TimeEstimator.Instance.ReadRates.Count > 0)
            {
                readRate = (int)TimeEstimator.Instance.ReadRates[0];
            }
            
            if (TimeEstimator.Instance.WriteRates.Count == 1)
            {
                writeRate = (int)TimeEstimator.Instance.WriteRates[0];
            }
            else if(TimeEstimator.Instance.WriteRates.Count >= 2)
            {
                writeRate = (int)TimeEstimator.Instance.WriteRates[1];
            }

            TransferManager.CommitTransaction(readRate, writeRate);
        }

    }
}
