/*
 * Request sub-block for a backup battery discharge test of a given duration, identified as
 * SubBlockType.EmBackupBatteryDischargeTestRequest. Serialization adds the time under "time" after
 * the SubBlock base has written its own data. The private constructor restores the base first and
 * then reads that key.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Runtime.Serialization;

namespace Nokia.NtaBlockLibrary
{
    [Serializable()]
    [TypeConverter(typeof(UISupport.PropertySorter))]
    public sealed class EmBackupBatteryDischargeTestRequest : SubBlock, ISerializable
    {
        [NonSerialized]
        private UInt16 time;

        public EmBackupBatteryDischargeTestRequest()
            : base()
        {
        }

        public EmBackupBatteryDischargeTestRequest(ushort time)
            : base()
        {
            this.Time = time;
        }

        [UISupport.PropertyOrder(0)]
        public override SubBlockType SubBlockType
        {
            get { return SubBlockType.EmBackupBatteryDischargeTestRequest; }
        }

        /// <summary>
        /// The time is in milliseconds, and the UInt16 type bounds it to 0..65535.
        /// </summary>
        [UISupport.PropertyOrder(1)]
        [Description("Time [ms]\r\n\nRange [0..65535] ms")]
        public UInt16 Time
        {
            get { return this.time; }
            set { this.time = value; }
        }

        #region ISerializable Members

        /// <summary>
        /// Hides the base method with new. Since the class re-lists ISerializable, formatter calls
        /// through the interface land here, and the base call keeps the base part in the same
        /// SerializationInfo.
        /// </summary>
        public new void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("time", this.time);
        }

        private EmBackupBatteryDischargeTestRequest(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            this.time = info.GetUInt16("time");
        }
        #endregion
    }
}
