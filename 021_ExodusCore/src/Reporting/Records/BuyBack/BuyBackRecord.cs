/*
 * Base for buyback report records that tags each one with the Buyback transaction type, leaving
 * every other field to BaseRecord.
 */
using Exodus.Buyback;
using Exodus.Types;

namespace Exodus.Core.Reporting.Records.BuyBack
{
	public class BuyBackRecord: BaseRecord
	{
		public BuyBackRecord(IPhoneFamily zalvetorVendorData, 
			IPhoneModel zalvetorDeviceData, 
			TransactionStatus transactionStatus, 
			string storeAgentId) 
			: base(zalvetorVendorData, zalvetorDeviceData, transactionStatus, storeAgentId)
		{
			TransactionTypeId = StatTransactionType.Buyback;
		}
	}
}
