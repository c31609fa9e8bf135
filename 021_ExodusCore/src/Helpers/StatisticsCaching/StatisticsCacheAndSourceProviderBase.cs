/*
 * Provides the snapshot cache used by the caching manager and the shared base for statistics
 * providers. StatisticsCache copies all stat values once at construction, so it doesn't see later
 * changes at the source. The base class routes user-selection checks through a handler that each
 * provider supplies.
 */
using System;
using System.Collections.Generic;
using Exodus.Types;

namespace Exodus.Core.Helpers.StatisticsCaching
{
    internal class StatisticsCache : IStatisticsCache
    {
        private readonly IDictionary<Connector.StatKey, string> _cache;


        public StatisticsCache()
        {
            _cache = Connector.DataSource.GetStatValues();
        }


        /// <summary>
        /// Returns null for an absent key.
        /// </summary>
        public string GetStatValue(StatIndex statIndex1, StatIndex statIndex2, StatIndex statIndex3)
        {
            string statValue;
            _cache.TryGetValue(new Connector.StatKey(statIndex1, statIndex2, statIndex3), out statValue);

            return statValue;
        }
    }

    public abstract class StatisticsSourceProviderBase : IStatisticsSourceProvider
    {
        public abstract StatisticsSourceType StatisticsSource {get;}

        public abstract bool SelectContentType(StatIndex contentType, TransferSetup transferSetup);
                                               
        protected abstract bool HasUserSelected(TransferSetup transferSetup, EMemoryContentMask memoryContentMask);

        /// <summary>
        /// Only DCIM, TELECOM and APP_USR are checked, with APP_USR using its three application
        /// flags combined. Every other content type counts as selected, so availability alone
        /// decides.
        /// </summary>
        protected bool HasUserSelected(StatIndex contentType, TransferSetup transferSetup, Func<TransferSetup, EMemoryContentMask, bool> caseHandler)
        {
            bool hasUserSelected = true;
            
            switch (contentType)
            {
                case StatIndex.DCIM:
                    hasUserSelected &= caseHandler.Invoke(transferSetup, EMemoryContentMask.DCIM);
                    break;

                case StatIndex.TELECOM:
                    hasUserSelected &= caseHandler.Invoke(transferSetup, EMemoryContentMask.TELECOM);
                    break;

                case StatIndex.APP_USR:
                    hasUserSelected &= caseHandler.Invoke(transferSetup, EMemoryContentMask.UserApps |
                                                                         EMemoryContentMask.Applications | EMemoryContentMask.AppsData);
                    break;
            }

            return hasUserSelected;
        }
    }
}
