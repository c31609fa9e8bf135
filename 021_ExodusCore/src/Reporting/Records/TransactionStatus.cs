/*
 * Explicit codes are not contiguous: NotSet is -1, and the values jump from 2 to 6.
 */
namespace Exodus.Core.Reporting.Records {
    public enum TransactionStatus {
	    NotSet = -1,
	    Successful = 1,
	    Aborted = 2,
	    Disabled = 6,
	    BrokerCancelled = 7,
	    UserCancelled = 8,
	    Skipped = 9,
	    NotAvailable = 10,
	    Error = 11,
	    WithError = 12,
	    Passed = 13
    }
}
