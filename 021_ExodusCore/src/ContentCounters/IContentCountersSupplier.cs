using Exodus.Types;

namespace Exodus.Core.ContentCounters
{
    internal interface IContentCountersSupplier
    {
        /// <summary>
        /// Determines whether [is content counters supported on source] [the specified content].
        /// </summary>
        /// <param name="content">The content.</param>
        /// <returns>
        ///   <c>true</c> if [is content counters supported on source] [the specified content]; otherwise, <c>false</c>.
        /// </returns>
        bool IsContentCountersSupportedOnSource(EMemoryContentMask content);
    }
}
