/*
 * Abstract GSM instrument extension holding an array of frame time-slot strings. The property
 * keeps whatever array it is given, null included.
 */
namespace Nokia.NtaBlockLibrary.InstrumentSubBlocks
{
    public abstract class GsmMeasurement : InstrumentExtension
    {
        private string[] frameTimeSlots;

        public string[] FrameTimeSlots
        {
            get { return this.frameTimeSlots; }
            set { this.frameTimeSlots = value; }
        }

        public override InstrumentExtensionType InstrumentExtentionType
        {
            get
            {
                return InstrumentExtensionType.Route;
            }
        }
    }
}
