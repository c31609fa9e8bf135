// Stand-in for UsbUserMode, the user-mode USB hub library that opens a hub by its device interface
// path and reads its ports and their speeds through the hub driver. There is no USB hub driver
// here: opening any hub fails with UsbSystemException, as for a hub that is gone.
using System;

namespace UsbUserMode
{
    public enum UsbDeviceSpeed
    {
        Low,
        Full,
        High
    }

    public class UsbSystemException : Exception
    {
        public UsbSystemException(string message)
            : base(message)
        {
        }
    }

    public class UsbHubInformation
    {
        public int numberOfPorts;
    }

    public class UsbPort
    {
        public UsbDeviceSpeed Speed { get; internal set; }
    }

    public class UsbHub
    {
        public UsbHub(string devicePath)
        {
            throw new UsbSystemException("USB hub not found: " + devicePath);
        }

        public UsbHubInformation HubInformation { get; private set; }

        public UsbPort[] Ports { get; private set; }
    }
}
