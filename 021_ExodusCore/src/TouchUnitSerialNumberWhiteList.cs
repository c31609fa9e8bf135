using System.Collections.Generic;

namespace Exodus.Core
{
    /// <summary>
    /// Touch unit serial numbers that take the software product ID without the hardware check.
    /// The first commit names none, so the list is empty.
    /// </summary>
    internal static class TouchUnitSerialNumberWhiteList
    {
        private static readonly HashSet<uint> _serialNumbers = new HashSet<uint>();

        public static bool Contains(uint serialNumber)
        {
            return _serialNumbers.Contains(serialNumber);
        }
    }
}
