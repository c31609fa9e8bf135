/*
 * A callback that takes and returns nothing, for events and queued calls outside Windows Forms.
 */
namespace Zalvetor.Exodus.Utilities
{
    public delegate void MethodInvoker();
}
