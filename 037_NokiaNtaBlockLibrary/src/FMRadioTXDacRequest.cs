/*
 * Describes an FM radio transmit DAC block: TX frequency in kHz, a step time, a list of AudioPoint
 * values on which to generate signal, and a list of radio-specific power control words. The counts
 * of both lists are derived on each read rather than stored. The default constructor starts with
 * empty lists, while the four-argument constructor stores the caller's lists directly.
 * Serialization goes through GetObjectData and a private constructor that share key names.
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
    public sealed class FMRadioTXDacRequest : SubBlock, ISerializable
    {
        /// <summary>
        /// TX Frequency [kHz]
        /// </summary>
        [NonSerialized]
        private uint frequency;  

        /// <summary>
        /// Step time
        /// </summary>
        private ushort stepTime;

        /// <summary>
        /// TX Radio specific content of variable size
        /// </summary>
        private List<ushort> txPowerControlData;

        /// <summary>
        /// Collection of descrete audio points
        /// </summary>
        private List<AudioPoint> audioPoints;

        /// <summary>
        /// 
        /// </summary>
        public FMRadioTXDacRequest()
        {
            // Starting with empty lists keeps NumOfAudioPoints and NumOfTxPowerControlData at zero
            // on a fresh instance instead of throwing.
            audioPoints = new List<AudioPoint>();
            txPowerControlData = new List<ushort>();
        }

        /// <summary>
        /// Deserialization reads frequency, stepTime and both lists back under the keys
        /// GetObjectData wrote, after the base constructor restores SubBlock state.
        /// </summary>
        private FMRadioTXDacRequest(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            this.frequency = info.GetUInt32("frequency");
            this.stepTime = info.GetUInt16("stepTime");
            this.txPowerControlData = (List<ushort>)info.GetValue("txPowerControlData", typeof(List<ushort>));
            this.audioPoints = (List<AudioPoint>)info.GetValue("audioPoints", typeof(List<AudioPoint>));
        }

        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            // frequency is written here by name even though the field carries NonSerialized, so it
            // is kept in the serialized data.
            info.AddValue("frequency", this.frequency);
            info.AddValue("stepTime", this.stepTime);
            info.AddValue("txPowerControlData", this.txPowerControlData);
            info.AddValue("audioPoints", this.audioPoints);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="frequency"></param>
        /// <param name="stepTime"></param>
        /// <param name="audioPoints"></param>
        /// <param name="txPowerControlData"></param>
        public FMRadioTXDacRequest(uint frequency, ushort stepTime, List<AudioPoint> audioPoints, List<ushort> txPowerControlData)
        {
            Frequency = frequency;
            StepTime = stepTime;
            // The lists bypass the property setters and are stored by reference. Passing null
            // makes the count properties throw until a list is set.
            this.audioPoints = audioPoints;
            this.txPowerControlData = txPowerControlData;
        }

        /// <summary>
        /// 
        /// </summary>
        [PropertyOrder(0)]
        public override SubBlockType SubBlockType
        {
            get { return SubBlockType.FMRadioTXDacRequest; }
        }

        /// <summary>
        /// 
        /// </summary>
        [PropertyOrder(1)]
        [Description("TX Frequency [kHz]\r\n\nRange [0, 42949672.96] MHz\r\n")]
        public uint Frequency
        {
            get { return frequency; }
            set { frequency = value; }
        }

        /// <summary>
        /// 
        /// </summary>
        [PropertyOrder(2)]
        public ushort StepTime
        {
            get { return stepTime; }
            set { stepTime = value; }
        }

        /// <summary>
        /// 
        /// </summary>
        [PropertyOrder(3)]
        [Description("Number of audio frequencies to generate signal on")]
        public ushort NumOfAudioPoints
        {
            // The count is cast to ushort; in an unchecked context 65536 points would read as 0.
            get { return (ushort)audioPoints.Count; }
        }

        /// <summary>
        /// 
        /// </summary>
        [PropertyOrder(4)]
        [Description("Collection of descrete audio points on which to generate signal")]
        public List<AudioPoint> AudioPoints
        {
            get { return audioPoints; }
            set { audioPoints = value; }
        }

        /// <summary>
        /// 
        /// </summary>
        [PropertyOrder(5)]
        [Description("Number of points in Tx Power Control Data collection")]
        public ushort NumOfTxPowerControlData
        {
            // Same derivation as NumOfAudioPoints, applied to the power control list.
            get { return (ushort)txPowerControlData.Count; }
        }

        /// <summary>
        /// 
        /// </summary>
        [PropertyOrder(6)]
        [Description("Collection of TX Radio specific content")]
        public List<ushort> TxPowerControlData
        {
            get { return txPowerControlData; }
            set { txPowerControlData = value; }
        }
    }
}
