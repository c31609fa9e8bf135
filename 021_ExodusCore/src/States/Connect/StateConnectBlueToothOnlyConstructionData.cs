/*
 * Bundles what StateConnectBlueToothOnly adds to the base construction data: the callback handed
 * to the StateConnect base and the flag marking the first connect step, which makes cancel go back
 * rather than skip.
 */
using System;

namespace Exodus.Core.States.Connect
{
    public class StateConnectBlueToothOnlyConstructionData : StateBase.StateConstructionData
    {
        public readonly Func<bool> GetIsDiagnosticsPhoneReader4Work;
        public readonly bool IsFirstStateConnect;

        public StateConnectBlueToothOnlyConstructionData(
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
