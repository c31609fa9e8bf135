using System.Collections.Generic;
using System.Linq;

namespace Exodus.Core
{
    /// <summary>
    /// PC computer IDs that take the software product ID without the hardware check. The first
    /// commit names none, so the list is empty.
    /// </summary>
    internal static class PcComputerIdWhiteList
    {
        private static readonly List<byte[]> _computerIds = new List<byte[]>();

        public static bool Contains(byte[] computerId)
        {
            return computerId != null && _computerIds.Any(id => id.SequenceEqual(computerId));
        }
    }
}
