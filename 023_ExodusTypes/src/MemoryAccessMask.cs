/*
 * Bit flags for memory access; Read | Write combines to 3.
 */
using System;

namespace Exodus.Types
{
    [Flags]
    public enum MemoryAccessMask
    {
        Read = 1,
        Write = 1 << 1
    }
}
