/*
 * Describes an audio continuous-wave tone for a transmitter request: a frequency offset and an
 * amplitude. Both are shown in the grid after the fixed extension type, and ToString gives a fixed
 * label.
 */
using System.ComponentModel;

using Nokia.NtaBlockLibrary.UISupport;

namespace Nokia.NtaBlockLibrary.InstrumentSubBlocks.Inofficial
{
    /// <summary>
    /// This InstrumentExtension is used in ARB_TX_REQ sub block to indicate that
    /// there is native modulated audio signal to generate for native audio support.
    /// </summary>
    [TypeConverter(typeof(Nokia.NtaBlockLibrary.UISupport.PropertySorter))]
    public class AudioCWSignal : InstrumentExtension
    {
        private double amplitude;
        /// <summary>
        /// Starts as NaN, so an offset that was never assigned differs from 0 Hz. NaN never equals
        /// itself, so callers must test it with double.IsNaN. Amplitude, by contrast, starts at 0.
        /// </summary>
        private double frequency = double.NaN;

        /// <summary>
        /// The frequency offset. Given in Hz.
        /// </summary>
        /// <value>The frequency.</value>
        [Description("Frequency offset given in Hz.")]
        [Category("Basic")]
        [PropertyOrder(1)]
        public double Frequency
        {
            get { return frequency; }
            set { frequency = value; }
        }

        [PropertyOrder(2)]
        public double Amplitude
        {
            get { return amplitude; }
            set { amplitude = value; }
        }

        /// <summary>
        /// Gets the type of the instrument extentsion.
        /// </summary>
        /// <value>The type of the instrument extentsion.</value>
        [PropertyOrder(0)]
        public override InstrumentExtensionType InstrumentExtentionType
        {
            get { return InstrumentExtensionType.AudioCWSignal; }
        }

        /// <summary>
        /// Returns the same text for every instance, whatever its frequency or amplitude.
        /// </summary>
        public override string ToString()
        {
            return "AudioCWSignal";
        }
    }
}
