namespace Nokia.Antares.Wp8.AccelerometerTest
{
    /// <summary>
    /// The simple class for storing coordinates.
    /// </summary>
    public class Coordinates
    {
        /// <summary>
        /// Gets or sets the gravity X coordinate.
        /// </summary>
        public double GravityX { get; set; }
        /// <summary>
        /// Gets or sets the gravity Y coordinate.
        /// </summary>
        public double GravityY { get; set; }
        /// <summary>
        /// Gets or sets the gravity Z coordinate.
        /// </summary>
        public double GravityZ { get; set; }
    }
}
