namespace Exodus.Core.Reporting.Records.Wipe
{
    using Exodus.Types;
    using Exodus.Core.Reporting.Records;

    /// <summary>
    /// Implementation of standard wipe abort record.
    /// </summary>
    public class WipeAbortedRecord : BaseRecord
    {
        /// <summary>
        /// Initializes outgoing record for transfer abort. This constructor fabricates an object of record in memory for put into shared queue (only).
        /// </summary>
        /// <param name="zalvetorVendorData">Zalvetor family object.</param>
        /// <param name="zalvetorDeviceData">Zalvetor device object.</param>
        /// <param name="status">Transaction status for current transaction.</param>
        /// <param name="storeAgentId">Store/retailer ID.</param>
        public WipeAbortedRecord(IPhoneFamily zalvetorVendorData, IPhoneModel zalvetorDeviceData, TransactionStatus status, string storeAgentId)
            : base(zalvetorVendorData, zalvetorDeviceData, status, storeAgentId)
        {
            this.TransactionTypeId = StatTransactionType.DeleteData; //client use delete data type
        }
    }
}
