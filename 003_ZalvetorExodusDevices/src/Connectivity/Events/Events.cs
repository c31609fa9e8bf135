using System;
using Zalvetor.Exodus.Infrastructure.Events;

namespace Zalvetor.Exodus.Devices.Connectivity.Events
{
    /// <summary>
    /// Event data appearing with USB device events.
    /// </summary>
    public class UsbDeviceArgs : EventArgs
    {
        public UsbDeviceArgs(Guid interfaceClass, string devicePath)
        {
            InterfaceClass = interfaceClass;
            DevicePath = devicePath;
        }

        /// <summary>
        /// GUID of the class that defines the interface for this device.
        /// </summary>
        public Guid InterfaceClass { get; private set; }

        /// <summary>
        /// The device path in the \\&lt;ID&gt;\&lt;N&gt; format for each device.
        /// </summary>
        public string DevicePath { get; private set; }
    }


    /// <summary>
    /// Raised when a device is added and available.
    /// </summary>
    public class UsbDeviceArrival : CompositeEvent<UsbDeviceArgs> { }

    /// <summary>
    /// Raised when a device is unavailable and cannot be accessed.
    /// </summary>
    public class UsbDeviceRemoval : CompositeEvent<UsbDeviceArgs> { }

    /// <summary>
    /// Raised when a USB device (pen-drive or memory card reader) is added and available.
    /// </summary>
    public class UsbFlashArrival : CompositeEvent<UsbFlashArgs> { }

    /// <summary>
    /// Raised when a USB pen-drive or memory card reader is unavailable and cannot be accessed.
    /// </summary>
    public class UsbFlashRemoval : CompositeEvent<UsbFlashArgs> { }

    /// <summary>
    /// Raised when a USB hub is added and available.
    /// </summary>
    public class UsbHubArrival : CompositeEvent<UsbHubArgs> { }

    /// <summary>
    /// Raised when a USB hub is unavailable and cannot be accessed.
    /// </summary>
    public class UsbHubRemoval : CompositeEvent<UsbHubArgs> { }

    /// <summary>
    /// Event data appearing with volume events.
    /// </summary>
    public class VolumeArgs : EventArgs
    {
        public VolumeArgs(VolumeFlags flags, char[] driveLetters)
        {
            Flags = flags;
            DriveLetters = driveLetters;
        }

        /// <summary>
        /// Bit flags indicating the capabilities and state of the volume.
        /// </summary>
        public VolumeFlags Flags { get; set; }

        /// <summary>
        /// One or more drive letters of this volume.
        /// </summary>
        public char[] DriveLetters { get; set; }
    }


    /// <summary>
    /// Raised when a volume is added and available.
    /// </summary>
    public class VolumeArrival : CompositeEvent<VolumeArgs> { }

    /// <summary>
    /// Raised when a volume is unavailable and cannot be accessed.
    /// </summary>
    public class VolumeRemoval : CompositeEvent<VolumeArgs> { }
}
