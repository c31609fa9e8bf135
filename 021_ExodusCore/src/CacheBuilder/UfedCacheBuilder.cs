using System.Collections.Generic;
using Exodus.Types;

namespace Exodus.Core.CacheBuilder
{
    public class UfedCacheBuilder : CacheBuilder
    {
        protected override ICollection<PhoneFeatures> PrepareSourceCacheSteps()
        {
            var result = new List<PhoneFeatures> {PhoneFeatures.None};
            return result;
        }

        protected override ICollection<PhoneFeatures> PrepareTargetCacheSteps()
        {
            return new List<PhoneFeatures>();
        }
    }
}
