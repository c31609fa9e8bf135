using System.ComponentModel;

namespace Nokia.NtaBlockLibrary.InstrumentSubBlocks
{
    /// <summary>
    /// Classs for the RxArbFile Extention
    /// </summary>
    [TypeConverter(typeof(UISupport.PropertySorter))]
    public class RXArbFile : InstrumentExtension
    {

        #region Fields and ctors
        private double frequencyOffset = double.NaN;
        private short? level = null;
        private uint? duration = null;
        private string fileName;

        public RXArbFile() { }


        public RXArbFile(double frequencyOffset, short? level, ushort? duration, string fileName)
        {
            this.FrequencyOffset = frequencyOffset;
            this.Level = level;
            this.Duration = duration;
            this.FileName = fileName;
        }

        public RXArbFile(double frequencyOffset, short? level, ushort? duration)
            : this(frequencyOffset, level, duration, null)
        { }

        public RXArbFile(double frequencyOffset, short? level)
            : this(frequencyOffset, level, default(ushort?), null)
        { }

        public RXArbFile(double frequencyOffset)
            : this(frequencyOffset, default(short?), default(ushort?), null)
        { }
        #endregion

        #region Properties

        /// <summary>
        /// Instrument Extetension ID
        /// </summary>
        [UISupport.PropertyOrder(0)]
        public override InstrumentExtensionType InstrumentExtentionType
        {
            get
            {
                return InstrumentExtensionType.RXArbFile;
            }
        }

        /// <summary>
        /// Used as frequency offset to the frequency given in the Sub block it is attached to. Depending on Sub block type to which the extension is attached. 
        /// </summary>
        [UISupport.PropertyOrder(1)]
        [Description("Frquency Offset in Hz.   \r\nUsed as frequency offset to the frequency given in the Sub block it is attached to. \r\nDepending on Sub block type to which the extension is attached.\r\n")]
        public double FrequencyOffset
        {
            get { return this.frequencyOffset; }
            set { this.frequencyOffset = value; }
        }

        [UISupport.PropertyOrder(2)]
        [Description("Used for setting up the instrument RF Level.  \r\nGiven level will be applied at the device input. \r")]
        [TypeConverter(typeof(UISupport.Q8dBmTypeConverter))]
        public short? Level
        {
            get { return this.level; }
            set { this.level = value; }
        }

        /// <summary>
        /// Used to override the time given by the sub block so the instrument provides a longer or shorter signal than the device is informed of
        /// </summary>
        [UISupport.PropertyOrder(3)]
        [Description("Used to override the time given by the sub block so the instrument provides a longer or shorter signal than the device is informed of.")]
        public uint? Duration
        {
            get { return this.duration; }
            set { this.duration = value; }
        }

        /// <summary>
        /// Arb file name.
        /// </summary>
        [UISupport.PropertyOrder(4)]
        [Description("Arb file name refers to the instrument driver directory. If a path is part of the file name, then the specific location is used to load the file. \r\nThe Arb file name extension is depending on the RF instr: CMW500: *.wv AF PXI: *.aiq \r\nInduvidual file name and path (string length <256) can be set, e.g. C:\\Marvin\\Data\\TestArbFile.wv")]
        public string FileName
        {
            get { return this.fileName; }
            set { this.fileName = value; }
        }
        #endregion
    }
}
