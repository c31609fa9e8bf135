/*
 * Serves statistics from snapshots taken with Cache, newest first, and falls back to a cache that
 * always returns empty. SelectContentType picks the active cache for a content type, and every
 * later read through StatisticsSource goes to that cache until the next selection or Clean.
 */
using System.Collections.Generic;
using Exodus.Types;

namespace Exodus.Core.Helpers.StatisticsCaching
{
    internal class CachedStatisticsManager : StatisticsSourceProviderBase
    {
        private List<IStatisticsCache> _cacheCollection;
        private IStatisticsCache       _activeCache;

        private IStatisticsCache _emptyCache;


        public override StatisticsSourceType StatisticsSource
        {
            get { return GetString; }
        }

        public CachedStatisticsManager()
        {
            CreateEmptyCache();
        }


        /// <summary>
        /// Searches the caches newest first and takes the first whose availability value is "1";
        /// the empty cache returns "" and never matches. Even when data is found, the user must
        /// also have selected the content, or reads fall back to the empty cache and return "".
        /// </summary>
        public override bool SelectContentType(StatIndex contentType, TransferSetup transferSetup)
        {
            bool hasData = false;

            foreach (IStatisticsCache cache in _cacheCollection)
            {
                string statValue = cache.GetStatValue(contentType, StatIndex.IS_AVAIL, StatIndex.NO_AVAIL);

                if (statValue != null &&
                    statValue == "1")
                {
                    _activeCache = cache;
                    hasData = true;
                    break;
                }
            }
            
            hasData &= HasUserSelected(contentType, transferSetup, HasUserSelected);
            
            if (!hasData)
            {
                _activeCache = _emptyCache;
            }

            return hasData;
        }

        protected override bool HasUserSelected(TransferSetup transferSetup, EMemoryContentMask memoryContentMask)
        {
            // Requires the exact mask as a dictionary key, so for applications the combined
            // three-flag mask must be present, not a single flag.
            return transferSetup.TotalContentToTransfer.ContainsKey(memoryContentMask);
        }

        public void Cache()
        {
            // Inserting at the front makes the newest snapshot win in SelectContentType.
            _cacheCollection.Insert(0, new StatisticsCache());
        }

        public void Clean()
        {
            CreateEmptyCache();
        }

        /// <summary>
        /// Also replaces the collection, discarding all snapshots.
        /// </summary>
        private void CreateEmptyCache()
        {
            _emptyCache = new EmptyCache();
            _cacheCollection = new List<IStatisticsCache>{ _emptyCache };
            _activeCache = _emptyCache;
        }

        private string GetString(StatIndex statIndex1, StatIndex statIndex2, StatIndex statIndex3)
        {
            return _activeCache.GetStatValue(statIndex1, statIndex2, statIndex3);
        }
    }

    internal class EmptyCache : IStatisticsCache
    {
        public string GetStatValue(StatIndex statIndex1, StatIndex statIndex2, StatIndex statIndex3)
        {
            return string.Empty;
        }
    }
 }
