/*
 * Holds the settings of an FM radio receive audio measurement: antenna source, RX frequency in
 * kHz, a per-step duration in ms, and the audio frequencies in Hz on which levels are measured.
 * Callers fill it either through the four-argument constructor or by setting properties on a
 * default instance. Custom ISerializable code writes every field by name, and the private
 * constructor reads the same names back, so the two must stay in step. The number of audio
 * frequencies is not stored; it is derived from the list on each read.
 */
using Nokia.NtaBlockLibrary.UISupport;
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;


namespace Nokia.NtaBlockLibrary
{
    /// <summary>
    /// 
    /// </summary>
    [TypeConverter(typeof (PropertySorter))]
    [Serializable]
    public sealed class FMRadioRXAudioMeasureRequest : SubBlock, ISerializable
    {
        /// <summary>
        /// The NonSerialized mark does not keep this value out: GetObjectData adds it by name and
        /// the serialization constructor reads it back.
        /// </summary>
        [NonSerialized]
        private FMRadioRFSource rfSource;

        /// <summary>
        /// [kHz]
        /// Range [0, 42949672.96] MHz
        /// </summary>
        private uint frequency;

        /// <summary>
        /// Duration of each step
        /// [ms]
        /// Range [0, 65535] ms
        /// </summary>
        private ushort time;

        /// <summary>
        /// Frequencies on which to measure and report audio levels [Hz]
        /// </summary>
        private List<ushort> audioFrequencies = new List<ushort>();


        /// <summary>
        /// 
        /// </summary>
        public FMRadioRXAudioMeasureRequest()
        {
        }

        /// <summary>
        /// The formatter calls this when deserializing. The base constructor restores SubBlock
        /// state first, then each field is read with the key and type GetObjectData wrote; a
        /// renamed or missing key makes that read throw.
        /// </summary>
        private FMRadioRXAudioMeasureRequest(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            this.rfSource = (FMRadioRFSource)info.GetValue("rfSource", typeof(FMRadioRFSource));
            this.frequency = info.GetUInt32("frequency");
            this.time = info.GetUInt16("time");
            this.audioFrequencies = (List<ushort>)info.GetValue("audioFrequencies", typeof(List<ushort>));
        }

        /// <summary>
        /// Writes the base state before this class's fields. A new field must be added here and in
        /// the private constructor under the same key.
        /// </summary>
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("rfSource", this.rfSource);
            info.AddValue("frequency", this.frequency);
            info.AddValue("time", this.time);
            info.AddValue("audioFrequencies", this.audioFrequencies);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="rfSource"></param>
        /// <param name="frequency"></param>
        /// <param name="time"></param>
        /// <param name="audioFrequencies"></param>
        public FMRadioRXAudioMeasureRequest(FMRadioRFSource rfSource, uint frequency, ushort time, List<ushort> audioFrequencies)
        {
            RfSource = rfSource;
            Frequency = frequency;
            Time = time;
            // The caller's list is kept by reference, so later changes to it show up in this
            // request and in NumOfAudioFrequencies.
            AudioFrequencies = audioFrequencies;
        }

        /// <summary>
        /// 
        /// </summary>
        public override SubBlockType SubBlockType
        {
            get { return SubBlockType.FMRadioRXAudioMeasureRequest; }
        }

        /// <summary>
        /// 
        /// </summary>
        [PropertyOrder(1)]
        [Description("Source of antenna")]
        public FMRadioRFSource RfSource
        {
            get { return rfSource; }
            set { rfSource = value; }
        }
		
		/// <summary>
        /// 
        /// </summary>
        [PropertyOrder(2)]
        [Description("RX Frequency [kHz]\r\n\nRange [0, 42949672.96] MHz\r\n")]
        public uint Frequency
        {
            get { return frequency; }
            set { frequency = value; }
        }
        
        /// <summary>
        /// 
        /// </summary>
        [PropertyOrder(3)]
        [Description("Number of audio frequencies to report")]
        public ushort NumOfAudioFrequencies
        {
            // Computed from the list on each read. In an unchecked context the cast to ushort
            // wraps counts above 65535, so 65537 items read as 1. AudioFrequencies must not be
            // null when this is read.
            get { return (ushort) audioFrequencies.Count; }
        }

        /// <summary>
        /// 
        /// </summary>
        [PropertyOrder(4)]
        [Description("Frequencies on which to measure and report audio levels [Hz]\r\n\nAvailable range [0, 65535] Hz\r\n")]
        public List<ushort> AudioFrequencies
        {
            get { return audioFrequencies; }
            set { audioFrequencies = value; }
        }

        /// <summary>
        /// 
        /// </summary>
        [PropertyOrder(5)]
        [Description(" Duration of each step [ms]\r\n\nAvailable range [0, 65535] ms\r\n")]
        public ushort Time
        {
            get { return time; }
            set { time = value; }
        }

    }
}
