/*
 * Plain data holder that pairs a light channel number with its name.
 */
namespace Nokia.Antares.Wp8.LightTest
{
    public class LightChannel
    {
        public int Number { get; set; }

        public string Name { get; set; }
    }
}
