namespace Exodus.Core.States
{
    using Exodus.Types;

    /// <summary>
    /// Flow place that waits for the device to disconnect (after it stopped being detected as connected by windows)
    /// </summary>
    public class StateWaitForDeviceDisconnectionNonDetectable : StateWaitForDeviceDisconnectionBase
    {
        public StateWaitForDeviceDisconnectionNonDetectable(StateBase.StateConstructionData stateConstructionData, Side deviceSide)
            : base(stateConstructionData, deviceSide)
        {
        }
    }
}
