/*
 * Cancellation flag handed to long device operations; a cancelled token makes the next check throw
 * OperationCanceledException, which the extraction services let pass.
 */
using System;

namespace MobileDevice
{
    public class CancellationToken
    {
        volatile bool cancelled;

        public void Cancel()
        {
            cancelled = true;
        }

        public bool IsCancellationRequested
        {
            get { return cancelled; }
        }

        public void ThrowIfCancellationRequested()
        {
            if (cancelled)
            {
                throw new OperationCanceledException();
            }
        }
    }
}
