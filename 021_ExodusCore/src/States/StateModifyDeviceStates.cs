
/*
 * Holds the three join points (done, failed and abort) that the collection's states lead to. The
 * protected copy constructor lets a derived collection reuse another collection's joins.
 */
namespace Exodus.Core.States
{
    /// <summary>
    /// Collection of states reused in Diagnostics and Backup/Restore
    /// </summary>
    public class StateModifyDeviceStates : StateCollection
    {
        public readonly StateJoin Done;
        public readonly StateJoin Failed;
        public readonly StateJoin Abort;

        public StateModifyDeviceStates(StateJoin done, StateJoin failed, StateJoin abort)
        {
            Done = done;
            Failed = failed;
            Abort = abort;
        }

        protected StateModifyDeviceStates(StateModifyDeviceStates states)
            : this(states.Done, states.Failed, states.Abort)
        {
        }
    }
}
