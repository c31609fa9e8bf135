/*
 * Construction data for the link-type super-state: adds the callback and the first-connect flag,
 * which StateConnectLinkTypeStates copies into each connect state's own construction data.
 */
using System;

namespace Exodus.Core.States.Connect
{
    public class StateConnectLinkTypeData : SuperStateConstructionData
    {
        public readonly Func<bool> GetIsDiagnosticsPhoneReader4Work;
        public readonly bool IsFirstStateConnect;

        public StateConnectLinkTypeData(
            SuperStateConstructionData superStateConstructionData,
            Func<bool> getIsDiagnosticsPhoneReader4Work,
            bool isFirstStateConnect)
            : base(superStateConstructionData)
        {
            IsFirstStateConnect = isFirstStateConnect;
            GetIsDiagnosticsPhoneReader4Work = getIsDiagnosticsPhoneReader4Work;
        }
    }
}
