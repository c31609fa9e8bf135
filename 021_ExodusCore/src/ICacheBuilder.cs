using System.Collections.Generic;

namespace Exodus.Core
{
    /// <summary>
    /// Describes (exclusively) the contract of a cache builder
    /// </summary>
    public interface ICacheBuilder
    {
        /// <summary>
        /// Returns items for a cache
        /// </summary>
        /// <returns>Collection of items</returns>
        IEnumerable<int> Build();
    }
}
