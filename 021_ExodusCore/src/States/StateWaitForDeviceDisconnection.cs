/*
 * Waits for the device on one side to be unplugged. The base class holds the side and the
 * DeviceDisconnected handler. When a USB switch COM port is configured, that handler tells the
 * switch controller and flips sides, then fires DeviceDisconnectedTrigger. The derived state
 * attaches the handler to AutoDetect's source or target disconnect event on entry and detaches it
 * on exit, so a disconnect triggers the state only while it is active.
 */
using Exodus.Connector;
using Exodus.Types;
using Zalvetor.Exodus.Devices;
using Exodus.Core.Helpers;
using Zalvetor.Exodus.Utilities;
using UsbUserMode;
using Zalvetor.UFEDPermissionManager;

namespace Exodus.Core.States
{
    public abstract class StateWaitForDeviceDisconnectionBase : StateWithUi
    {
        #region DeviceDisconnected trigger ////////////////////////////////////////
        public static readonly Trigger DeviceDisconnectedTrigger =
            new Trigger("StateWaitForDeviceDisconnectionBase.DeviceDisconnectedTrigger");
        #endregion

        #region Side ////////////////////////////////////////////////////
        public Side Side { get; private set; }
        #endregion

        protected StateWaitForDeviceDisconnectionBase(StateConstructionData stateConstructionData,
            Side deviceSide)
            : base(stateConstructionData)
        {
            Side = deviceSide;
        }

        #region State methods //////////////////////////////////////////////////////

        public void DeviceDisconnected()
        {
            // Only a positive port number counts as configured; 0 or a negative value skips the
            // switch.
            if (Context.Settings.UsbSwitchComPort > 0)
            {
                // usbSwitch controller is initialized - indicate device is disconnected 
                try
                {
                    // The disconnect is reported before the sides are switched. A controller
                    // exception skips the rest of this block, but the trigger below still fires.
                    UsbSwitchController.IndicateDeviceDisconnected(Side);
                    UsbSwitchController.SwitchSides();
                }
                catch (UsbSwitchController.UsbSwitchControllerException)
                {
                    // We should not stop the process in such a case
                }
            }

            Fire(DeviceDisconnectedTrigger);
        }

        #endregion
    }


    public class StateWaitForDeviceDisconnection : StateWaitForDeviceDisconnectionBase
    {
        #region Constructors /////////////////////////////////////////////
        public StateWaitForDeviceDisconnection(StateConstructionData stateConstructionData,
            Side deviceSide)
            : base(stateConstructionData, deviceSide)
        {
        }
        #endregion

        #region State methods ////////////////////////////////////////////////

        public override void OnStateEntry()
        {
            base.OnStateEntry();

            // A Side other than Source or Target subscribes to nothing, so the trigger would never
            // fire from AutoDetect.
            switch (Side)
            {
                case Side.Source:
                    AutoDetect.SourceDisconnected += DeviceDisconnected;
                    break;

                case Side.Target:
                    AutoDetect.TargetDisconnected += DeviceDisconnected;
                    break;
            }
        }

        public override void OnStateExit()
        {
            switch (Side)
            {
                case Side.Source:
                    // The same handler must be removed, or it would stay attached after the state
                    // is left and could fire the trigger again.
                    AutoDetect.SourceDisconnected -= DeviceDisconnected;
                    break;

                case Side.Target:
                    AutoDetect.TargetDisconnected -= DeviceDisconnected;
                    break;
            }

            // The handler is detached before the base exit runs.
            base.OnStateExit();
        }


        #endregion
    }
}
