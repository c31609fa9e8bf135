namespace Exodus.Core.Reporting.Records {
    public enum TransactionStatus {
	    NotSet = -1,
	    Successful = 1,
	    Aborted = 2,
	    Disabled = 6,
	    BrokerCancelled = 7,
	    UserCancelled = 8
    }
}
