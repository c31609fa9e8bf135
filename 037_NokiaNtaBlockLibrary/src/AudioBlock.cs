/*
 * Defines the audio play, record and receive-trigger request sub-blocks together with their
 * status-only replies. Each request stores its channel selection as a flag enum that a property
 * grid edits with FlagEnumUIEditor, while a hidden ushort twin property exposes the same field to
 * XmlSerializer under the enum property's element name. Binary serialization goes through
 * ISerializable instead: each private constructor reads back the keys its GetObjectData writes,
 * after the SubBlock base has handled its own part. The replies add nothing beyond the status and
 * info held by ResponseSubBlock.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Nokia.NtaBlockLibrary.UISupport;


namespace Nokia.NtaBlockLibrary
{    
    [Serializable()]
    [TypeConverter(typeof(PropertySorter))]
	public sealed class AudioPlayRequest : SubBlock, ISerializable {

        /// <summary>
        /// The output channel selection. It is written and read explicitly under the key
        /// "outputChannel" by the two serialization methods below.
        /// </summary>
        [NonSerialized]
        private AudioOutputChannel outputChannel;
		private ushort outputGain;
		private ushort time;
        private AudioChannel audioChannel;
		private AudioFileLocation fileLocation;

		public AudioPlayRequest () {
		}

		private AudioPlayRequest(SerializationInfo info, StreamingContext context) : base(info, context) {
			this.outputChannel = (AudioOutputChannel)info.GetValue("outputChannel", typeof(AudioOutputChannel));
			this.outputGain = info.GetUInt16("outputGain");
			this.time = info.GetUInt16("time");
			this.audioChannel = (AudioChannel)info.GetValue("audioChannel", typeof(AudioChannel));
			this.fileLocation = (AudioFileLocation)info.GetValue("fileLocation", typeof(AudioFileLocation));
		}

		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context) {
			base.GetObjectData(info, context);
			info.AddValue("outputChannel", this.outputChannel);
			info.AddValue("outputGain", this.outputGain);
			info.AddValue("time", this.time);
			info.AddValue("audioChannel", this.audioChannel);
			info.AddValue("fileLocation", this.fileLocation);
		}

		/// <summary>
		/// Takes the channel as a raw ushort and casts it to the enum without checking, so any bit
		/// pattern is kept. For example, 5 sets bits 0 and 2.
		/// </summary>
		public AudioPlayRequest(ushort outputChannel, 
								ushort outputGain, 
								ushort time, 
								AudioChannel audioChannel,
								AudioFileLocation fileLocation) {
            this.OutputChannel = (AudioOutputChannel)outputChannel;
            this.OutputGain    = outputGain;
            this.Time          = time;
            this.AudioChannel  = audioChannel;
            this.FileLocation  = fileLocation;
		}

		[PropertyOrder(0)]
		public override SubBlockType SubBlockType {
			get { return SubBlockType.AudioPlayRequest; }
		}



        /// <summary>
        /// Hidden from XmlSerializer so that XML holds the numeric form written by
        /// OutputChannelUInt16, while the grid shows this enum with a flag editor.
        /// </summary>
        [XmlIgnore]
        [Description("Bitfield of Output Channel")]
        [Editor(typeof(FlagEnumUIEditor), typeof(UITypeEditor))]
		[PropertyOrder(1)]
		public AudioOutputChannel OutputChannel {
			get { return outputChannel; }
			set { outputChannel = value; }
		}
        /// <summary>
        /// Reads and writes the same field as OutputChannel, so the two always agree.
        /// Browsable(false) keeps it out of the grid, and the element name makes it appear as
        /// OutputChannel in XML.
        /// </summary>
        [XmlElement("OutputChannel")]
        [Browsable(false)]
        public ushort OutputChannelUInt16
        {
            get { return (ushort)outputChannel; }
            set { outputChannel = (AudioOutputChannel)value; }
        }


		[PropertyOrder(2)]
		[Description("HW specific gain value")]
		public ushort OutputGain {
			get { return outputGain; }
			set { outputGain = value; }
		}

		[PropertyOrder(3)]
		[Description("Time (ms)")]
		public ushort Time {
			get { return time; }
			set { time = value; }
		}



        [Description("Bitfield of audio channel selection")]
	    [PropertyOrder(4)]
		public AudioChannel AudioChannel {
			get { return audioChannel; }
			set { audioChannel = value; }
		}



		[PropertyOrder(5)]
		[Description("Audio File Location")]
		public AudioFileLocation FileLocation {
			get { return fileLocation; }
			set { fileLocation = value; }
		}
	}






    /// <summary>
    /// Play reply carrying only status and info; the two-argument constructor passes them to the
    /// base.
    /// </summary>
    public sealed class AudioPlayResponse : ResponseSubBlock {

		public AudioPlayResponse() {
		}

		public AudioPlayResponse(int status, int info) : base(status, info) {
		}



		public override SubBlockType SubBlockType {
			get { return SubBlockType.AudioPlayResponse; }
		}
        public override object Clone()
        {
            throw new NtaBlockException("Not yet implemented");
        }
    }








    [Serializable()]
    [TypeConverter(typeof(PropertySorter))]
	public sealed class AudioRecordRequest : SubBlock, ISerializable {

        /// <summary>
        /// The input source selection, restored by the private constructor under the key "source".
        /// </summary>
        [NonSerialized]
        private AudioInputChannel source;
		private ushort time;
        private AudioChannel audioChannel;
		private AudioFileLocation fileLocation;

		public AudioRecordRequest () {
		}

		private AudioRecordRequest(SerializationInfo info, StreamingContext context) : base(info, context) {
			this.source = (AudioInputChannel)info.GetValue("source", typeof(AudioInputChannel));
			this.time = info.GetUInt16("time");
			this.audioChannel = (AudioChannel)info.GetValue("audioChannel", typeof(AudioChannel));
			this.fileLocation = (AudioFileLocation)info.GetValue("fileLocation", typeof(AudioFileLocation));
		}

		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context) {
			base.GetObjectData(info, context);
			info.AddValue("source", this.source);
			info.AddValue("time", this.time);
			info.AddValue("audioChannel", this.audioChannel);
			info.AddValue("fileLocation", this.fileLocation);
		}

		/// <summary>
		/// Casts the ushort source to the flag enum unchecked, the same way the play request does,
		/// so undefined bits are kept.
		/// </summary>
		public AudioRecordRequest(ushort source, ushort time, 
								 AudioChannel audioChannel, 
								 AudioFileLocation fileLocation) {
            this.Source       = (AudioInputChannel)source;
            this.Time         = time;
            this.AudioChannel = audioChannel;
            this.FileLocation = fileLocation;
		}

		[PropertyOrder(0)]
		public override SubBlockType SubBlockType {
			get { return SubBlockType.AudioRecordRequest; }
		}




        [Description("Bitfield of Input source channel")]
        [Editor(typeof(FlagEnumUIEditor), typeof(UITypeEditor))]
		[PropertyOrder(1)]
        [XmlIgnore]
		public AudioInputChannel Source {
			get { return source; }
			set { source = value; }
		}
        /// <summary>
        /// Numeric twin of Source for XML; setting it replaces the enum field directly, e.g. 3 sets
        /// bits 0 and 1.
        /// </summary>
        [XmlElement("Source")]
        [Browsable(false)]
        public ushort SourceUInt16
        {
            get { return (ushort)source; }
            set { source = (AudioInputChannel)value; }
        }



        [Description("Time (ms)")]
		[PropertyOrder(2)]
		public ushort Time {
			get { return time; }
			set { time = value; }
		}



        [Description("Bitfield of Audio Channel Selection")]
	    [PropertyOrder(3)]
		public AudioChannel AudioChannel {
			get { return audioChannel; }
			set { audioChannel = value; }
		}

		[Description("Audio File Location")]
		[PropertyOrder(4)]
		public AudioFileLocation FileLocation {
			get { return fileLocation; }
			set { fileLocation = value; }
		}
	}















    /// <summary>
    /// Record reply with no payload beyond the base status and info.
    /// </summary>
    public sealed class AudioRecordResponse : ResponseSubBlock {

		public AudioRecordResponse() {
		}

		public AudioRecordResponse(int status, int info) : base(status, info) {
		}



		public override SubBlockType SubBlockType {
			get { return SubBlockType.AudioRecordResponse; }
		}
        public override object Clone()
        {
            throw new NtaBlockException("Not yet implemented");
        }
    }







    /// <summary>
    /// Asks for a trigger on an input channel within a timeout. The trigger signal is an AudioPoint
    /// that is serialized as a whole object under the key "audioPointTrigger".
    /// </summary>
    [Serializable()]
    [TypeConverter(typeof(PropertySorter))]
	public sealed class AudioRXTriggerRequest : SubBlock, ISerializable {

        [NonSerialized]
        private AudioInputChannel inputChannel;
		private ushort timeout;
		/// <summary>
		/// Created up front so the expandable converter has an object to show for a new request.
		/// The setter and the deserialization constructor replace it.
		/// </summary>
		private AudioPoint audioPointTrigger = new AudioPoint();

		public AudioRXTriggerRequest () {
		}

		private AudioRXTriggerRequest(SerializationInfo info, StreamingContext context) : base(info, context) {
			this.inputChannel = (AudioInputChannel)info.GetValue("inputChannel", typeof(AudioInputChannel));
			this.timeout = info.GetUInt16("timeout");
			this.audioPointTrigger = (AudioPoint)info.GetValue("audioPointTrigger", typeof(AudioPoint));
		}

		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context) {
			base.GetObjectData(info, context);
			info.AddValue("inputChannel", this.inputChannel);
			info.AddValue("timeout", this.timeout);
			info.AddValue("audioPointTrigger", this.audioPointTrigger);
		}

        /// <summary>
        /// Casts the ushort channel to the enum unchecked and stores the caller's AudioPoint
        /// reference rather than a copy.
        /// </summary>
        public AudioRXTriggerRequest(ushort inputChannel, ushort timeout, AudioPoint audioPointTrigger) {
            this.InputChannel     = (AudioInputChannel)inputChannel;
            this.Timeout          = timeout;
            this.AudioPointTrigger = audioPointTrigger;
		}






		[PropertyOrder(0)]
		public override SubBlockType SubBlockType {
			get { return SubBlockType.AudioRXTriggerRequest; }
		}



        [Description("Input audio channel\r\n\nbit 0: Ref mic.\r\nbit 1: Headset mic.\r\nbit 2: Error mic.\r\nbit 3: AUX mic. 1\r\nbit 4: AUX mic. 2")]
        [Editor(typeof(FlagEnumUIEditor), typeof(UITypeEditor))]
		[PropertyOrder(1)]
        [XmlIgnore]
		public AudioInputChannel InputChannel {
			get { return inputChannel; }
			set { inputChannel = value; }
		}
        /// <summary>
        /// XML twin of InputChannel, sharing the same field; it is hidden from the grid and named
        /// InputChannel in XML.
        /// </summary>
        [XmlElement("InputChannel")]
        [Browsable(false)]
        public ushort InputChannelUInt16 {
            get { return (ushort)inputChannel; }
            set { inputChannel = (AudioInputChannel)value; }
        }

        [Description("Signal to find")]
		[PropertyOrder(2)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
		public AudioPoint AudioPointTrigger {
			get { return audioPointTrigger; }
			set { audioPointTrigger = value; }
		}






		/// <summary>
		/// A ushort, so every value in the Description range fits, and the range needs no further
		/// check.
		/// </summary>
		[Description("Timeout [ms]\r\n\nUnit of measure: [ms]\r\nRange: [0; 65535] ms")]
		[PropertyOrder(3)]
		public ushort Timeout {
			get { return timeout; }
			set { timeout = value; }
		}
	}














    /// <summary>
    /// Trigger reply with no payload beyond the base status and info.
    /// </summary>
    public sealed class AudioRXTriggerResponse : ResponseSubBlock {

		public AudioRXTriggerResponse() {
		}

		public AudioRXTriggerResponse(int status, int info) : base(status, info) {
		}



		public override SubBlockType SubBlockType {
			get { return SubBlockType.AudioRXTriggerResponse; }
		}
        public override object Clone()
        {
            throw new NtaBlockException("Not yet implemented");
        }
    }
}
