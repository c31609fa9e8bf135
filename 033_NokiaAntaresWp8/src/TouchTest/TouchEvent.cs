/*
 * A touch position plus its reported pressure and touch state.
 */
namespace Nokia.Antares.Wp8.TouchTest
{
    public class TouchEvent :  TouchCoordinates
    {
        public int Pressure { get; internal set; }

        public TouchState TouchState { get; internal set; }
    }
}
