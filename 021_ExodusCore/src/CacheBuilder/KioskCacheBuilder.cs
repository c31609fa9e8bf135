using System.Collections.Generic;
using Exodus.Types;

namespace Exodus.Core.CacheBuilder
{
    public class KioskCacheBuilder : CacheBuilder
    {
        protected override ICollection<PhoneFeatures> PrepareSourceCacheSteps()
        {
            var result = new List<PhoneFeatures> {PhoneFeatures.SupportedAutoDetect};
            return result;
        }

        protected override ICollection<PhoneFeatures> PrepareTargetCacheSteps()
        {
            var result = new List<PhoneFeatures> {PhoneFeatures.SupportedPhoneFamilies};
            return result;
        }
    }
}
