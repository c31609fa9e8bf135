/*
 * Declares an internal class with an empty constructor, visible only within its assembly.
 */
namespace Zalvetor.Exodus.UI.Controls
{
    class VirtualKeyboard
    {
        public VirtualKeyboard()
        {
        }
    }
}
