/*
 * The device interface classes and device setup classes that the device code enumerates
 * (Windows DDK GUIDs).
 */
using System;

namespace Zalvetor.Exodus.Devices
{
    public static class KnownDeviceInterfaces
    {
        /// <summary>GUID_DEVINTERFACE_USB_HUB.</summary>
        public static readonly Guid UsbHub = new Guid("F18A0E88-C30C-11D0-8815-00A0C906BED8");

        /// <summary>GUID_DEVINTERFACE_USB_DEVICE.</summary>
        public static readonly Guid UsbDevice = new Guid("A5DCBF10-6530-11D2-901F-00C04FB951ED");

        /// <summary>GUID_DEVINTERFACE_VOLUME.</summary>
        public static readonly Guid Volume = new Guid("53F5630D-B6BF-11D0-94F2-00A0C91EFB8B");

        /// <summary>GUID_NDIS_LAN_CLASS: network adapters.</summary>
        public static readonly Guid NdisLan = new Guid("AD498944-762F-11D0-8DCB-00C04FC3358C");

        /// <summary>GUID_DEVINTERFACE_COMPORT.</summary>
        public static readonly Guid ComPort = new Guid("86E0D1E0-8089-11D0-9CE4-08003E301F73");

        /// <summary>GUID_DEVINTERFACE_SMARTCARD_READER.</summary>
        public static readonly Guid SmartCardReader = new Guid("50DD5230-BA8A-11D1-BF5D-0000F805F530");
    }

    public static class KnownDeviceClasses
    {
        /// <summary>GUID_DEVCLASS_USB: USB host controllers and hubs.</summary>
        public static readonly Guid USB = new Guid("36FC9E60-C465-11CF-8056-444553540000");

        /// <summary>GUID_DEVCLASS_VOLUME.</summary>
        public static readonly Guid Volume = new Guid("71A27CDD-812A-11D0-BEC7-08002BE2092F");

        /// <summary>GUID_DEVCLASS_CDROM.</summary>
        public static readonly Guid CDROM = new Guid("4D36E965-E325-11CE-BFC1-08002BE10318");

        /// <summary>GUID_DEVCLASS_PORTS: serial and parallel ports.</summary>
        public static readonly Guid Ports = new Guid("4D36E978-E325-11CE-BFC1-08002BE10318");

        /// <summary>GUID_DEVCLASS_SMARTCARDREADER.</summary>
        public static readonly Guid SmartCardReader = new Guid("50DD5230-BA8A-11D1-BF5D-0000F805F530");

        /// <summary>GUID_DEVCLASS_NET: network adapters.</summary>
        public static readonly Guid Net = new Guid("4D36E972-E325-11CE-BFC1-08002BE10318");

        /// <summary>
        /// The setup class of the product's own device drivers (the ClassGuid of their INF). No INF
        /// ships here, so this is a GUID of this product's own.
        /// </summary>
        public static readonly Guid ZalvetorDevices = new Guid("3C0F5D7E-2B8A-4E61-9C57-6A1D0E4B8F92");
    }
}
