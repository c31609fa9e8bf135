/*
 * States a port indicator can show; values are implicit from 0, so inserting a member renumbers
 * every member after it.
 */
namespace Exodus.Core.PortIndication {
	public enum PortIndicationStatus {
		WaitForConnection,
		Connected,
		Off,
		BlinkingSlow,
		Connect,
		ConnectionCanceled,
		Detected,
		Invalid_Serial,
		LicenseFileNotFound,
		NeedToTurnOff,
		NoIndication,
		None,
		NotConnected,
		PortDisconnected,
		Search,
		Success,
		TransferInactive,
		Waiting,
		Working,
	}
}
