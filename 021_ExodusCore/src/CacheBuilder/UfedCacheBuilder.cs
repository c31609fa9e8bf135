/*
 * Builds the cache with a single source step using PhoneFeatures.None and no target steps, so
 * Build reports 5, 95, then 100.
 */
using System.Collections.Generic;
using Exodus.Types;

namespace Exodus.Core.CacheBuilder
{
    public class UfedCacheBuilder : CacheBuilder
    {
        protected override ICollection<PhoneFeatures> PrepareSourceCacheSteps()
        {
            return new List<PhoneFeatures> {PhoneFeatures.None};
        }

        protected override ICollection<PhoneFeatures> PrepareTargetCacheSteps()
        {
            return new List<PhoneFeatures>();
        }
    }
}
