/*
 * A cache builder whose Build returns an empty sequence, reporting no progress.
 */
using System.Collections.Generic;

namespace Exodus.Core.CacheBuilder
{
    public class EmptyCacheBuilder : ICacheBuilder
    {
        public IEnumerable<int> Build()
        {
            return new List<int>();
        }
    }
}
