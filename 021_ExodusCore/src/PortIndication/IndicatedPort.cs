namespace Exodus.Core.PortIndication {
	public enum IndicatedPort {
		UsbSource= 0,
		UsbTarget= 1,
		SdCard= 2,
		Sim= 3,
		SerialSource= 4,
		SerialTarget= 5,
		BlueTooth= 6,
		AutodetectSource= 7,
		AutodetectTarget= 8,
		Auxiliary = 9
	}
}
