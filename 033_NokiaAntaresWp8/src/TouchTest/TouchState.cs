/*
 * Phases of a touch: pressed, moved, released.
 */
namespace Nokia.Antares.Wp8.TouchTest
{
    public enum TouchState
    {
        Pressed,
        Moved,
        Released
    }
}
