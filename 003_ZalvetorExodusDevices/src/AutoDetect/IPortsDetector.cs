/*
 * Declares a lookup that returns USB ports split into source and target sets.
 */
using Zalvetor.Exodus.Devices.Common.Models;

namespace Zalvetor.Exodus.Devices.AutoDetect
{
    internal interface IPortsDetector
    {
        UsbPort[] GetSourcePorts();
        UsbPort[] GetTargetPorts();
    }
}
