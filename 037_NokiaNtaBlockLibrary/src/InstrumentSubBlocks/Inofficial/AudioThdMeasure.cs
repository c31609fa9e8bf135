/*
 * Carries the settings and results of an audio total harmonic distortion measurement. The input
 * settings (frequency, averaging, highest harmonic and expected amplitude) can be edited in the
 * grid. The three result values are hidden with Browsable(false) and are only read or written in
 * code. Every property is a plain stored value, and nothing is calculated in this class.
 */
using System.ComponentModel;

using Nokia.NtaBlockLibrary.UISupport;

namespace Nokia.NtaBlockLibrary.InstrumentSubBlocks.Inofficial
{
    /// <summary>
    /// This Instrument Extension is used to generate CMU200 audio measurement.
    /// </summary>
    [TypeConverter(typeof(Nokia.NtaBlockLibrary.UISupport.PropertySorter))]
    public class AudioThdMeasure : InstrumentExtension
    {
        /// <summary>
        /// NaN until assigned, so an unset frequency can be told apart from 0 Hz; check it with
        /// double.IsNaN, because NaN compares unequal even to itself.
        /// </summary>
        private double frequency = double.NaN;

        /// <summary>
        /// The frequency of the signal. Given in Hz.
        /// </summary>
        /// <value>The frequency.</value>
        [Description("Frequency given in Hz.")]
        [Category("Input")]
        [PropertyOrder(1)]
        public double Frequency
        {
            get { return frequency; }
            set { frequency = value; }
        }

        /// <summary>
        /// Defaults to 0, which by the description means no averaging, the same as 1.
        /// </summary>
        int averageCount;

        /// <summary>
        /// Gets or sets the average count.
        /// </summary>
        /// <value>The average count.</value>
        [Category("Input")]
        [PropertyOrder(3)]
        [Description("No averaging is done when the value is 0 or 1.")]
        public int AverageCount
        {
            get { return averageCount; }
            // The setter stores any int, negative values included. The description is the only
            // source for what counts above 1 mean.
            set { averageCount = value; }
        }

        /// <summary>
        /// Gets or sets the number of highest harmonic.
        /// </summary>
        /// <value>The number of highest harmonic.</value>
        [Description("This option sets the number (n) of the highest harmonic included in the distortion calculation, where 'n' is between 2 and 64 (2 is default). For example, the harmonic with a frequency twice that of the fundamental is the second harmonic (n=2).")]
        [PropertyOrder(4)]
        [Category("Input")]
        public int NumberOfHighestHarmonic { get; set; }

        /// <summary>
        /// Gets or sets the expected amplitude.
        /// </summary>
        /// <value>The expected amplitude.</value>
        [PropertyOrder(4)]
        [Category("Input")]
        [Description("The highest expected amplitude in the signal.")]
        public double ExpectedAmplitude { get; set; }

        /// <summary>
        /// Gets or sets the THD_dB.
        /// </summary>
        /// <value>The THD_dB.</value>
        [Browsable(false)]
        public double Thd_dB { get; set; }

        /// <summary>
        /// Gets or sets the THD_perc.
        /// </summary>
        /// <value>The THD_perc.</value>
        [Browsable(false)]
        public double Thd_perc { get; set; }

        /// <summary>
        /// Gets or sets the RMS_V.
        /// </summary>
        /// <value>The RMS_V.</value>
        [Browsable(false)]
        public double Rms_V { get; set; }

        /// <summary>
        /// Gets the type of the instrument extentsion.
        /// </summary>
        /// <value>The type of the instrument extentsion.</value>
        [PropertyOrder(0)]
        public override InstrumentExtensionType InstrumentExtentionType
        {
            // Constant for the class, so this value alone tells this extension apart from the
            // others; the hidden result properties above start at 0 until code writes them.
            get { return InstrumentExtensionType.AudioThdMeasure; }
        }

        /// <summary>
        /// A fixed label that does not depend on any setting or result.
        /// </summary>
        public override string ToString()
        {
            return "AudioThdMeasure";
        }
    }
}
