using System;
using System.Linq;
using Zalvetor.Exodus.Utilities;
using Exodus.Types;
using log4net;

namespace Exodus.Core.ContentCounters
{
    class ContentCountersSupplier : IContentCountersSupplier
    {
        public bool IsContentCountersSupportedOnSource(EMemoryContentMask content)
        {
            if (FlagUtilities.IsSet((EMemoryContentMask)0x380000, content) || FlagUtilities.IsSet((EMemoryContentMask)0xF, content))
            {
                return true;
            }

            switch (content)
            {
                case (EMemoryContentMask)0x10000:
                case (EMemoryContentMask)0x20000:
                    return true;
            }
            return false;
        }

        public int GetSourceContentCount(EMemoryContentMask content)
        {
            // we don't know how many files we have until scan is complete, so we'll give us some stuff to count toward
            return (int)content;
        }

        public int GetSourceContentSizeInBytes(EMemoryContentMask content)
        {
            // cap at 1% of 1MB (10KB)
            // each item is a file, database and such - valued at 100 bytes (x 100)
            return Math.Min(GetSourceContentCount(content) * 100, 10000);
        }
    }
}
