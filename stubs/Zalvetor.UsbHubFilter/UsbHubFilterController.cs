// Stand-in for Zalvetor.UsbHubFilter, the interface of the product's USB hub filter kernel driver
// (port faking, port power-cycling and the "oneshot" port capture). No filter driver is installed
// here, so the driver knows no hub: a hub looked up by name comes back with hubId 0 (not found), a
// hub looked up by id, a port fake or a cycle fails with UsbHubFilterException, and the oneshot
// capture is armed and disarmed but never sees a device.
using System;

namespace Zalvetor.UsbHubFilter
{
    public class UsbHubFilterException : Exception
    {
        public UsbHubFilterException(string message)
            : base(message)
        {
        }
    }

    public struct UsbHubFilterHubData
    {
        public int hubId;
        public string hubName;
    }

    public struct UsbHubFilterOneShotState
    {
        public bool isOneShotArmed;
        public bool isLastOneShotValid;
        public int lastOneShotHubId;
        public uint lastOneShotPortIndex;
    }

    public class UsbHubFilterController : IDisposable
    {
        private static bool _isOneShotArmed;

        public UsbHubFilterHubData GetHubDataByName(string hubName)
        {
            return new UsbHubFilterHubData { hubId = 0, hubName = hubName };
        }

        public UsbHubFilterHubData GetHubDataById(int hubId)
        {
            throw new UsbHubFilterException(string.Format("No filtered hub has the id {0}.", hubId));
        }

        public void ClearPortFake(int hubId, uint portIndex)
        {
            throw new UsbHubFilterException(string.Format("No filtered hub has the id {0}.", hubId));
        }

        public void Cycle(int hubId, uint portIndex)
        {
            throw new UsbHubFilterException(string.Format("No filtered hub has the id {0}.", hubId));
        }

        public void ArmOneshot()
        {
            _isOneShotArmed = true;
        }

        public void DisarmOneshot()
        {
            _isOneShotArmed = false;
        }

        public UsbHubFilterOneShotState QueryOneshotState()
        {
            return new UsbHubFilterOneShotState { isOneShotArmed = _isOneShotArmed, isLastOneShotValid = false };
        }

        public void Dispose()
        {
        }
    }
}
