/*
 * Stand-in for the product's native (C++/CLI) PnP manager, which programmed the USB hub filter
 * driver to fake ("hide") devices on the configured source and target ports and opened the devices
 * found there. It drives the oneshot port capture through the hub filter's interface
 * (UsbHubFilterController). With no filter driver and no USB tree here there is no port to program
 * and no device on any port: faking calls do nothing, scans and opens return nothing, and ports are
 * never reported swapped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Exodus.Types;
using Zalvetor.UsbHubFilter;

namespace Zalvetor.Exodus.Devices
{
    public class PnpManager : IPnpManager
    {
        private static readonly PnpManager _instance = new PnpManager();

        public static PnpManager Instance
        {
            get { return _instance; }
        }

        private PnpManager()
        {
            UseAdditionalPortsOnSource = true;
            UseAdditionalPortsOnTarget = true;
        }

        public bool IsPortsAreSwapped
        {
            get { return false; }
        }

        public bool UseAdditionalPortsOnSource { get; set; }

        public bool UseAdditionalPortsOnTarget { get; set; }

        public bool IsArmed
        {
            get
            {
                using (var controller = new UsbHubFilterController())
                {
                    return controller.QueryOneshotState().isOneShotArmed;
                }
            }
        }

        public void InitializeUsbPortInfo(ICollection<UsbPortId> sourcePorts, ICollection<UsbPortId> targetPorts,
                                          ICollection<UsbPortId> additionalPorts)
        {
        }

        public void ResetAdditionalPortsUsage()
        {
            UseAdditionalPortsOnSource = true;
            UseAdditionalPortsOnTarget = true;
        }

        public void SetPersistentFakingOnAllPorts(FakeMode mode)
        {
        }

        public void SetupFaking(Side side, FakeMode mode)
        {
        }

        public void ArmOneshot(FakeMode mode)
        {
            using (var controller = new UsbHubFilterController())
            {
                controller.ArmOneshot();
            }
        }

        public void DisarmOneshot()
        {
            using (var controller = new UsbHubFilterController())
            {
                controller.DisarmOneshot();
            }
        }

        /// <summary>
        /// Clears the fake of the port that the last oneshot capture caught, if it caught one.
        /// </summary>
        public void ClearOneshotPortFake()
        {
            using (var controller = new UsbHubFilterController())
            {
                var state = controller.QueryOneshotState();
                if (state.isLastOneShotValid)
                {
                    controller.ClearPortFake(state.lastOneShotHubId, state.lastOneShotPortIndex);
                }
            }
        }

        /// <summary>
        /// Power-cycles the port that the last oneshot capture caught, if it caught one.
        /// </summary>
        public void CycleOneshotPort()
        {
            using (var controller = new UsbHubFilterController())
            {
                var state = controller.QueryOneshotState();
                if (state.isLastOneShotValid)
                {
                    controller.Cycle(state.lastOneShotHubId, state.lastOneShotPortIndex);
                }
            }
        }

        public void CyclePorts(Side side)
        {
        }

        public void EjectDevices(Side side)
        {
        }

        public void SetSerialPortName(Side side, string portName)
        {
        }

        public bool IsDeviceOnSide(Side side, string driverKey)
        {
            return false;
        }

        public ConnectedDeviceData OpenConnectedUsbDevice(Side side, Guid classGuid, string devicePath, bool isOneshot = false)
        {
            return null;
        }

        public ConnectedDeviceData OpenConnectedSdVolume(Guid classGuid, string devicePath)
        {
            return null;
        }

        public IEnumerable<ConnectedDeviceData> ScanConnectedUsbDevices(Side side, Guid deviceClass, Guid deviceInterfaceClass)
        {
            return new ConnectedDeviceData[0];
        }

        public IEnumerable<ConnectedDeviceData> ScanConnectedSdVolumes()
        {
            return new ConnectedDeviceData[0];
        }

        /// <summary>
        /// Volume interface paths of the flash drives ("DOKs") on ports that are no configured
        /// source, target or additional port, that is, on the unit's rear ports.
        /// </summary>
        public IEnumerable<string> FindConnectedDOKsThatAreNotPredefinedInConfiguration(bool includeHistorical)
        {
            return new string[0];
        }

        public string FindFirstDOKConnectedToRearPort()
        {
            return FindConnectedDOKsThatAreNotPredefinedInConfiguration(false).FirstOrDefault();
        }
    }
}
