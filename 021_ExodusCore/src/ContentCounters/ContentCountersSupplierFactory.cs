/*
 * Hands out one shared ContentCountersSupplier, created at type initialization and returned on
 * every read.
 */
namespace Exodus.Core.ContentCounters
{
    static class ContentCountersSupplierFactory
    {
        private static IContentCountersSupplier _contentCountersSupplier = new ContentCountersSupplier();

        public static IContentCountersSupplier ContentCountersSupplier
        {
            get { return _contentCountersSupplier; }
        }
    }
}
