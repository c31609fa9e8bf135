/*
 * Declares lookups for a Zalvetor hub, either one already connected or one connecting at a given
 * device path.
 */
using Zalvetor.Exodus.Devices.Common.Models;

namespace Zalvetor.Exodus.Devices.Hub
{
    internal interface IHubDetector
    {
        UsbHub DetectConnectedZalvetorHub();
        UsbHub DetectConnectingZalvetorHubByDevicePath(string devicePath);
    }
}
