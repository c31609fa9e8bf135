/*
 * Carries the outcome of a transaction as Success (0) or Fail (-1); WriteToStream writes nothing
 * here, leaving output to overriding subclasses.
 */
using Exodus.Core.Properties;
using Exodus.Types;

namespace Exodus.Core.Configuration
{
    public class TransactionSummary
    {
        public enum TransactionResult
        {
            Success = 0,
            Fail = -1
        }

        public TransactionSummary.TransactionResult Result { get; set; }

        public virtual void WriteToStream(System.IO.Stream targetStream)
        {

        }
    }
}
