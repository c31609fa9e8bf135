/*
 * Holds the settings and results of a TX polar measurement as an InstrumentExtension. The input
 * settings (block slot, expected level, pre-trigger, duration unit and three nullable slot timing
 * values) are browsable and ordered, while the amplitude, phase and frequency error results are
 * hidden from property grids by Browsable(false). A chain of constructors fills the settings: each
 * shorter overload forwards to the next longer one with a default for the missing argument, ending
 * in the seven-argument constructor that assigns through the public setters. ExpectedLevel starts
 * as NaN and the slot timing fields start as null, so unset values stay apart from zero.
 */
namespace Nokia.NtaBlockLibrary.InstrumentSubBlocks
{
    using System;
    using System.ComponentModel;
    using Nokia.NtaBlockLibrary.UISupport;

    /// <summary>
    /// TX polar measurement settings class.
    /// </summary>
    [TypeConverter(typeof(PropertySorter))]
    public class TXPolarMeasure : InstrumentExtension
    {

        /// <summary>
        /// Unit in which the slot duration, offset and measure time are given; the shortened
        /// constructors pick SymbolTime.
        /// </summary>
        public enum EnumDurationUnit
        {
            SymbolTime,
            FrameTime,
            NanoSecond,
        }

        /// <summary>
        /// Identifies the option.
        /// </summary>
        [PropertyOrder(0)]
        public override InstrumentExtensionType InstrumentExtentionType
        {
            get { return InstrumentExtensionType.TxPolarMeasure; }
        }

        /// <summary>
        /// Stays null when the constructor chain starts from the one-argument form, which passes
        /// null.
        /// </summary>
        private string blockSlot;

        /// <summary>
        /// The block slot on which to measure
        /// </summary>
        [PropertyOrder(1)]
        [Description("Used to identify which slots of the signal should be measured or if the measurement is on multiple sub blocks")]
        public string BlockSlot
        {
            get { return blockSlot; }
            set { blockSlot = value; }
        }
 
        /// <summary>
        /// NaN marks a level that was never set, since 0 is itself a valid level; test it with
        /// double.IsNaN, because NaN == NaN is false.
        /// </summary>
        private double expectedLevel = double.NaN;

        [PropertyOrder(2)]
        [Description("This is mandatory where we can not derive powerlevel from Sub-block.")]    
        public double ExpectedLevel
        {
            get { return expectedLevel; }
            set { expectedLevel = value; }
        }

        /// <summary>
        /// Set to 0 by the shortened constructors; no range check is applied.
        /// </summary>
        private ushort preTrigger;

        /// <summary>
        /// Pretrigger in I/Q samples.
        /// </summary>
        [PropertyOrder(3)]
        [Description("Amount of I/Q samples for pre-trigger function.")]
        public ushort PreTrigger
        {
            get { return preTrigger; }
            set { preTrigger = value; }
        }


        /// <summary>
        /// Not initialized, so the parameterless constructor leaves SymbolTime, the enum's first
        /// member with value 0.
        /// </summary>
        private EnumDurationUnit slotDurationUnit;

        [PropertyOrder(4)]
        [Description("Used for selecting in what units the duration to be considered.")]
        public EnumDurationUnit SlotDurationUnit
        {
            get { return slotDurationUnit; }
            set { slotDurationUnit = value; }
        }

        /// <summary>
        /// Nullable so that "not given" (null) differs from a duration of 0.
        /// </summary>
        private Nullable<ushort> slotDuration = null;
        /// <summary>
        /// Slot duration in the selected unit. If not defined it will take the block slot duration. 
        /// </summary>
        [PropertyOrder(5)]
        [Description("Duration of each slot; based on the selected unit in previous field. It will take from sub-block if not defined.")]
        public Nullable<ushort> SlotDuration
        {
            get { return slotDuration; }
            set { slotDuration = value; }
        }


        /// <summary>
        /// Null by default and through every constructor that omits it.
        /// </summary>
        private Nullable<ushort> slotOffsetTime = null;

        /// <summary>
        /// Defines the start point of the measurement within the burst.
        /// </summary>
        [PropertyOrder(6)]
        [Description("Startpoint of the measurement in defin time unit. Do not set when you are not sure about your doing.")]
        public Nullable<ushort> SlotOffsetTime
        {
            get { return slotOffsetTime; }
            set { slotOffsetTime = value; }
        }


        /// <summary>
        /// Null by default; the seven-argument constructor takes it before slotOffsetTime in its
        /// parameter list.
        /// </summary>
        private Nullable<ushort> slotMeasureTime = null;


        /// <summary>
        /// Defines the bottom duration to be measured on. The offset time and measure tile define where within the burst the measurement is done. 
        /// If not defined it will be slot duration - measure time.
        /// </summary>
        [PropertyOrder(7)]
        [Description("Duration to be measured on in define time unit. Do not set when you are not sure about your doing.")]
        public Nullable<ushort> SlotMeasureTime
        {
            get { return slotMeasureTime; }
            set { slotMeasureTime = value; }
        }

        /// <summary>
        /// Amplitude result
        /// </summary>
        [Browsable(false)]
        public double[] Amplitude { get; set; }

        /// <summary>
        /// Phase result
        /// </summary>
        [Browsable(false)]
        public double[] Phase { get; set; }

        /// <summary>
        /// Result value; no constructor sets it, so it stays 0 until assigned.
        /// </summary>
        private double frequencyError;
        [Browsable(false)]
        public double FrequencyError
        {
            get { return frequencyError; }
            set { frequencyError = value; }
        }

        /// <summary>
        /// Leaves every setting at its field initializer: ExpectedLevel NaN, slot timing fields
        /// null, PreTrigger 0, unit SymbolTime.
        /// </summary>
        public TXPolarMeasure()
        {
        }

        /// <summary>
        /// Every other overload ends here; values pass through the setters unchecked, so a null or
        /// out-of-range argument is stored as given.
        /// </summary>
        public TXPolarMeasure(double expectedLevel, string blockSlot, ushort preTrigger, EnumDurationUnit slotDurationUnit, Nullable<ushort> slotDuraiton, Nullable<ushort> slotMeasureTime, Nullable<ushort> slotOffsetTime)
        {
            this.ExpectedLevel = expectedLevel;
            this.BlockSlot = blockSlot;
            this.PreTrigger = preTrigger;
            this.SlotDurationUnit = slotDurationUnit;
            this.SlotDuration = slotDuraiton;
            this.SlotMeasureTime = slotMeasureTime;
            this.SlotOffsetTime = slotOffsetTime;
        }
        /// <summary>
        /// Supplies null for slotOffsetTime.
        /// </summary>
        public TXPolarMeasure(double expectedLevel, string blockSlot, ushort preTrigger, EnumDurationUnit slotDurationUnit, Nullable<ushort> slotDuraiton, Nullable<ushort> slotMeasureTime)
            : this(expectedLevel, blockSlot,preTrigger, slotDurationUnit,slotDuraiton, slotMeasureTime, null)
            {
            }
        /// <summary>
        /// Supplies null for slotMeasureTime, and through the next call null for slotOffsetTime.
        /// </summary>
        public TXPolarMeasure(double expectedLevel, string blockSlot, ushort preTrigger, EnumDurationUnit slotDurationUnit, Nullable<ushort> slotDuraiton)
            : this(expectedLevel, blockSlot, preTrigger, slotDurationUnit, slotDuraiton,null)
        {
        }
        public TXPolarMeasure(double expectedLevel, string blockSlot, ushort preTrigger, EnumDurationUnit slotDurationUnit)
            : this(expectedLevel, blockSlot, preTrigger, slotDurationUnit,null)
        {
        }
        /// <summary>
        /// Chooses SymbolTime as the unit, with all three slot timing values null.
        /// </summary>
        public TXPolarMeasure(double expectedLevel, string blockSlot,ushort preTrigger)
            :this(expectedLevel, blockSlot, preTrigger,EnumDurationUnit.SymbolTime)
        {
        }
        public TXPolarMeasure(double expectedLevel, string blockSlot)
            :this( expectedLevel, blockSlot, 0)
        {
        }
        /// <summary>
        /// Example: new TXPolarMeasure(-10.0) runs through each overload and ends as (-10.0, null,
        /// 0, SymbolTime, null, null, null).
        /// </summary>
        public TXPolarMeasure(double expectedLevel)
            : this(expectedLevel, null)
        {
        }

    }
}
