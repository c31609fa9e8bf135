/*
 * Asking for the on-screen keyboard: the kind of keyboard a page wants, the page event that asks
 * for it and the event-aggregator event that carries the request to the main window.
 */
using Zalvetor.Exodus.Infrastructure.Events;

namespace Zalvetor.Exodus.Utilities.Events
{
    public enum KeyboardHintEnum
    {
        None,
        Normal,
        Numeric,
        Number = Numeric,
        ExtendedKeyboard,
        MultiSelectWithFreeTextDialog,
    }

    public delegate void OpenKeyboardDelegate(object sender, KeyboardHintEnum keyboardHint);

    public class KeyboardRequestEvent : CompositeEvent<KeyboardHintEnum>
    {
    }
}
