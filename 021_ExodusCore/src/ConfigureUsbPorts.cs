/*
 * Finds which USB port a device is attached to by driving a one-shot capture in the USB hub filter
 * controller. ArmOneshot and DisarmOneshot only forward to the controller. OneShotPoll reads the
 * capture state, resolves the recorded hub and port, checks the port's speed against the requested
 * USB version, finds the hub's Plug and Play device and builds a port id from it. Each method
 * opens and disposes its own controller, so no state is kept between calls, and OneShotPoll
 * reports DeviceNotFound while the capture is still armed or holds no valid result.
 */
using System;
using System.Linq;
using Zalvetor.Exodus.Devices;
using Zalvetor.UsbHubFilter;
using Exodus.Types;
using log4net;

namespace Exodus.Core
{
    public class ConfigureUsbPorts
    {
        ILog log = LogManager.GetLogger("PnpManager");

        public void ArmOneshot()
        {

            using (UsbHubFilterController usbHubController = new UsbHubFilterController())
            {
                usbHubController.ArmOneshot();
            }
        }

        public void DisarmOneshot()
        {
            using (UsbHubFilterController usbHubController = new UsbHubFilterController())
            {
                usbHubController.DisarmOneshot();
            }
        }

        /// <summary>
        /// Enumerates present devices of the USB class and returns the first whose UsbHub interface
        /// list contains the given path, ignoring case; returns null when none does.
        /// </summary>
        private ConfigurationManager.CmDevice FindHubDeviceByDeviceInterface(string hubDevIface)
        {
            foreach (var devInfo in SetupApi.SetupDeviceInformationSet.GetClassDevices(KnownDeviceClasses.USB,
                null,
                IntPtr.Zero,
                SetupApi.SetupGetClassDevsFlags.DIGCF_PRESENT))
            {

                ConfigurationManager.CmDevice device = devInfo.CmDevice;
                if (device.GetDeviceInterfaces(KnownDeviceInterfaces.UsbHub).Contains(hubDevIface, StringComparer.InvariantCultureIgnoreCase))
                {
                    return device;
                }
            }
            return null;
        }

        public PollResult OneShotPoll(UsbVersion usbVersion, out UsbPortId portId)
        {
            using (UsbHubFilterController usbHubController = new UsbHubFilterController())
            {
                // portId stays null on every result other than DeviceFound.
                portId = null;       

                Zalvetor.UsbHubFilter.UsbHubFilterOneShotState oneshotState = usbHubController.QueryOneshotState();
                if (oneshotState.isOneShotArmed || !oneshotState.isLastOneShotValid)
                    return PollResult.DeviceNotFound;

                string hubDevIface;
                UsbUserMode.UsbHub hub;
                UsbUserMode.UsbPort port;

                //get the port
                try
                {
                    Zalvetor.UsbHubFilter.UsbHubFilterHubData hubData = usbHubController.GetHubDataById(oneshotState.lastOneShotHubId);
                    // The hub name is turned into a device interface path with the \\?\ prefix,
                    // and the same string is later matched against hub device interfaces.
                    hubDevIface = @"\\?\" + hubData.hubName;
                    hub = new UsbUserMode.UsbHub(hubDevIface);
                    // Port indexes up to and including numberOfPorts are accepted: on a 4-port
                    // hub, index 4 passes and index 5 returns DeviceError.
                    if (hub.HubInformation.numberOfPorts >= oneshotState.lastOneShotPortIndex)
                    {
                        port = hub.Ports[oneshotState.lastOneShotPortIndex];
                    }
                    else
                    {
                        log.WarnFormat("OneShotPoll: port index {1} on hub {0} out of range (number of ports is {2})", oneshotState.lastOneShotHubId, oneshotState.lastOneShotPortIndex, hub.HubInformation.numberOfPorts);
                        return PollResult.DeviceError;
                    }
                }
                catch (Zalvetor.UsbHubFilter.UsbHubFilterException ex)
                {
                    log.Error("GetUsbPort", ex);
                    return PollResult.DeviceError;
                }
                catch (UsbUserMode.UsbSystemException ex)
                {
                    log.Error("GetUsbPort", ex);
                    return PollResult.DeviceError;
                }

                //check it matches the requested version

                if (port.Speed.ToUsbVersion() != usbVersion)
                {
                    return PollResult.WrongUsbVersion;
                }

                ConfigurationManager.CmDevice hubDevice = FindHubDeviceByDeviceInterface(hubDevIface);
                if (hubDevice == null)
                {
                    log.WarnFormat("OneShotPoll: Unable to find hub device for device interface {0}.", hubDevIface);
                    return PollResult.DeviceError;
                }

                // A null port id from PnpUtilities is reported as DeviceError.
                portId = PnpUtilities.CreatePortIdForHub(hubDevice, oneshotState.lastOneShotPortIndex);
                return portId != null ? PollResult.DeviceFound : PollResult.DeviceError;
            }
        }
    }
}
