/*
 * Builds the cache with one source step for auto-detection and one target step for supported phone
 * families, so Build reports 5, 50, 95, then 100.
 */
using System.Collections.Generic;
using Exodus.Types;

namespace Exodus.Core.CacheBuilder
{
    public class KioskCacheBuilder : CacheBuilder
    {
        protected override ICollection<PhoneFeatures> PrepareSourceCacheSteps()
        {
            return new List<PhoneFeatures> {PhoneFeatures.SupportedAutoDetect};
        }

        protected override ICollection<PhoneFeatures> PrepareTargetCacheSteps()
        {
            return new List<PhoneFeatures> {PhoneFeatures.SupportedPhoneFamilies};
        }
    }
}
