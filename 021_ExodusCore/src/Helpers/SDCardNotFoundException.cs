using System;

namespace Exodus.Core.Helpers
{
    /// <summary>
    /// Raised when a transfer needs the unit's SD card and no SD card volume is present.
    /// </summary>
    public class SDCardNotFoundException : Exception
    {
        public SDCardNotFoundException()
            : base("SD card not found")
        {
        }
    }
}
