/*
 * Extends the base construction data with one boolean callback; the base copy constructor passes
 * every shared delegate and service through unchanged.
 */
using System;

namespace Exodus.Core.States.Connect
{
    public class StateConnectTargetOnlyConstructionData : StateBase.StateConstructionData
    {
        public readonly Func<bool> GetIsDiagnosticsPhoneReader4Work;

        public StateConnectTargetOnlyConstructionData(StateBase.StateConstructionData creationData,
                                                      Func<bool> getIsDiagnosticsPhoneReader4Work)
                                         : base(creationData)
        {
            // Keeps the delegate, not its result, so the value is read each time it is invoked.
            GetIsDiagnosticsPhoneReader4Work = getIsDiagnosticsPhoneReader4Work;
        }
    }
}
