/*
 * Holds two transfer flags for a content type. DebuggerDisplay shows them in the debugger as
 * "Transfered" or "Pending" plus the MmTransferBegin value.
 */
using System.Diagnostics;

namespace Exodus.Types
{
    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class ContentTypeTransferStatus
    {
        public string DebuggerDisplay
        {
            get
            {                
                return string.Format("Status: {0} (MM transfer begin {1})",
                    HasBeenAttemptedTransfer?"Transfered":"Pending", this.MmTransferBegin);
            }
        }
        public bool MmTransferBegin { get; set; }
        public bool HasBeenAttemptedTransfer { get; set; }
    }
}
