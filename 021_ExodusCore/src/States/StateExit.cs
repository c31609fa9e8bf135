/*
 * A shutdown state that, on entry, stops autodetection and the content pack schedule and
 * terminates the USB switch when a COM port is configured. It then clears the temporary phone data
 * location and ends the process with exit code 0. USB switch errors are swallowed so the remaining
 * cleanup still runs.
 */
using System;
using Zalvetor.Exodus.Devices;
using Exodus.Core.Helpers;
using Exodus.Types;

namespace Exodus.Core.States
{
    public class StateExit : StateWithoutUi
    {
        public StateExit(StateConstructionData stateConstructionData)
            : base(stateConstructionData)
        {
        }

        public override void OnStateEntry()
        {
            base.OnStateEntry();

            // close all AD sessions
            AutoDetect.Stop();

            // Stop scheduled tasks
            ContentPackHelper.StopMCDSchedule();

            if (Context.Settings.UsbSwitchComPort > 0)
            {
                try
                {
                    UsbSwitchController.Terminate();
                }
                catch (UsbSwitchController.UsbSwitchControllerException) { }
            }

            mLog.Info("StateSelectTransferType.ExitApplication() - Delete TemporaryPhoneDataLocation on application exit");
            TemporaryPhoneDataLocation.Instance.ClearDataLocation();

            Environment.Exit(0);
        }
    }
}
