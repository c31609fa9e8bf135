namespace Exodus.Core.PortIndication {
	public enum PortIndicationStatus {
		WaitForConnection,
		Connected,
		Off
	}
}
