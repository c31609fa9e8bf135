/*
 * Internal event-type values ending in a TestDone marker, numbered 0 to 3.
 */
namespace Utilities.DorveTo.PublishSubscribe
{
    internal enum TestEnum
    {
        Ev1 = 0,
        Ev2 = 1,
        Ev3 = 2,
        TestDone = 3,
    }
}
