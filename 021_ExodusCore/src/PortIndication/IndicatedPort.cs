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
		Auxiliary = 9,
		Both,
		Host2,
		ImaginaryEncryptedSource,
		ImaginaryEncryptedTarget,
		Left,
		OpticalDrive,
		Physical_Bottom,
		Remote,
		Right,
		Unit,
		// The names that the port arrows and PortsIndication give the USB ports of the two sides.
		Source = UsbSource,
		Target = UsbTarget,
	}
}
