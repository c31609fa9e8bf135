/*
 * Payload for flash-drive arrival and removal events; it adds nothing to UsbDeviceArgs except a
 * distinct type.
 */
using System;

namespace Zalvetor.Exodus.Devices.Connectivity.Events
{
    public class UsbFlashArgs : UsbDeviceArgs
    {
        #region Ctor

        public UsbFlashArgs(Guid interfaceClass, String path)
            : base(interfaceClass, path)
        {
        }

        #endregion
    }
}
