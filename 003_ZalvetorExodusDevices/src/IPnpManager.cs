/*
 * Declares the plug-and-play entry point: it sets up the source, target and additional USB ports,
 * controls device faking on all ports or as an armable oneshot, and opens a connected device by
 * side, class GUID and path.
 */
using System;
using System.Collections.Generic;
using Exodus.Types;

namespace Zalvetor.Exodus.Devices
{
    public interface IPnpManager
    {
        void InitializeUsbPortInfo(ICollection<UsbPortId> sourcePorts, ICollection<UsbPortId> targetPorts,
                                   ICollection<UsbPortId> additionalPorts);

        void SetPersistentFakingOnAllPorts(FakeMode mode);
        void DisarmOneshot();
        void ClearOneshotPortFake();
        /// <summary>
        /// Unlike DisarmOneshot and ClearOneshotPortFake, arming takes the FakeMode to apply.
        /// </summary>
        void ArmOneshot(FakeMode mode);

        ConnectedDeviceData OpenConnectedUsbDevice(Side side, Guid classGuid, string devicePath, bool isOneshot = false);
    }
}
