/*
 * Bundles what StateConnectAllButBluetooth adds to the base construction data: a callback its
 * constructor passes on to the StateConnect base, and the first-connect flag that decides whether
 * cancel returns to the previous state.
 */
using System;

namespace Exodus.Core.States.Connect
{
    public class StateConnectAllButBluetoothConstructionData : StateBase.StateConstructionData
    {
        public readonly Func<bool> GetIsDiagnosticsPhoneReader4Work;
        public readonly bool IsFirstStateConnect;

        public StateConnectAllButBluetoothConstructionData(
            StateBase.StateConstructionData baseData,
            Func<bool> getIsDiagnosticsPhoneReader4Work,
            bool isFirstStateConnect)
            : base(baseData)
        {
            GetIsDiagnosticsPhoneReader4Work = getIsDiagnosticsPhoneReader4Work;
            IsFirstStateConnect = isFirstStateConnect;
        }
    }
}
