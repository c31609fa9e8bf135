/*
 * A touch position whose X and Y only this assembly can set.
 */
namespace Nokia.Antares.Wp8.TouchTest
{
    public class TouchCoordinates
    {
        public int X { get; internal set; }
    
        public int Y { get; internal set; }
    }
}
