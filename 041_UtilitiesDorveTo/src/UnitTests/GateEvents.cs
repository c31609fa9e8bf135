/*
 * Gate states for publish/subscribe tests: Closed is 0, and Open, Init and Idle follow as 1 to 3.
 */
using Utilities.DorveTo.PublishSubscribe;


namespace Utilities.DorveTo.UnitTests
{
    public enum GateEvents
    {
        Closed=0,
        Open,
        Init,
        Idle,
    }
}
