/*
 * Payload for USB hub arrival and removal events; it adds nothing to UsbDeviceArgs except a
 * distinct type.
 */
using System;

namespace Zalvetor.Exodus.Devices.Connectivity.Events
{
    public class UsbHubArgs : UsbDeviceArgs
    {
        #region Ctor

        public UsbHubArgs(Guid interfaceClass, String path)
            : base(interfaceClass, path)
        {
        }

        #endregion
    }
}
