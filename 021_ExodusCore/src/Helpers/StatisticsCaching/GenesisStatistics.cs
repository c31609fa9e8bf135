/*
 * Reads statistics live from the data source instead of from snapshots. A content type counts as
 * available when its availability flag is true and, for DCIM, telecom and applications, when IsSet
 * reports the matching mask on the user's content selection.
 */
using Zalvetor.Exodus.Utilities;
using Exodus.Connector;
using Exodus.Types;

namespace Exodus.Core.Helpers.StatisticsCaching
{
    public class GenesisStatistics : StatisticsSourceProviderBase
    {
        public override StatisticsSourceType StatisticsSource
        {
            get { return DataSource.GetStatValue; }
        }


        public override bool SelectContentType(StatIndex contentType, TransferSetup transferSetup)
        {
            var hasData = Stats.GetBool(contentType, StatIndex.IS_AVAIL, StatIndex.NO_AVAIL);

            hasData &= HasUserSelected(contentType, transferSetup, HasUserSelected);

            return hasData;
        }

        protected override bool HasUserSelected(TransferSetup transferSetup, EMemoryContentMask memoryContentMask)
        {
            bool hasUserSelected = true;
            hasUserSelected &= transferSetup.ContentToTransfer.IsSet(memoryContentMask);

            return hasUserSelected;
        }
    }
}
