/*
 * Event handler signature for raw keyboard events that carry RawKeyEventArgs.
 */
namespace Utilities.DorveTo
{
    public delegate void RawKeyEventHandler(object sender, RawKeyEventArgs args);
}
