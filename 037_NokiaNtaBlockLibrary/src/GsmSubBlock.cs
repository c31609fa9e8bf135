/*
 * Abstract base for GSM sub-blocks that holds a band and an ETSI channel string. Derived requests
 * call one of its constructors to set both. In binary serialization they call GetObjectData first
 * and chain their serialization constructor to the protected one here, which reads back the rfBand
 * and channel keys. The channel is kept as text, and its setter stores it without parsing.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;

using Nokia.NtaBlockLibrary.UISupport;
using System.Xml.Serialization;
using Nokia.NtaBlockLibrary.Utility;

namespace Nokia.NtaBlockLibrary
{
    [Serializable]
    [TypeConverter(typeof(PropertySorter))]
    public abstract class GsmSubBlock : SubBlock, ISerializable
    {
        [NonSerialized]
        private GsmBand rfBand;
        private string channel;

        public GsmSubBlock() 
        {
            //
            // Contructor required by xml-serialization
            //
        }
        public GsmSubBlock(GsmBand rfBand, string channel) 
        {
            this.RFBand = rfBand;
            // Any exception raised while setting the channel is rethrown as a plain Exception with
            // the message invalid channel, keeping the original as the inner exception.
            try
            {
                this.Channel = channel;
            }
            catch (Exception e)
            {
                throw new Exception("invalid channel", e);
            }
        }
        /// <summary>
        /// Same as the constructor above, but the band comes from a name converted by
        /// StringConversions.Convert. That call sits outside the try, so its exceptions are not
        /// wrapped.
        /// </summary>
        public GsmSubBlock(string strRFBand, string channel) 
        {
            GsmBand rfBand = StringConversions.Convert(strRFBand);
            this.RFBand = rfBand;
            try
            {
                this.Channel = channel;
            }
            catch (Exception e)
            {
                throw new Exception("invalid channel", e);
            }
        }

        [PropertyOrder(1)]
        [Description( "Band" )]
        public GsmBand RFBand
        {
            get { return this.rfBand; }
            set
            {
                this.rfBand = value;
            }
        }
        
        [PropertyOrder(2)]
        [Description("ETSI Channel\r\n" +
                     "\nGSM 850:  128-251\r\n" +
                     "GSM 900:  975-1023 | 0-124\r\n" +
                     "GSM1800: 512-885\r\n" +
                     "GSM1900: 512-810\r\n")]
        public string Channel
        {
            get { return this.channel; }
            set
            {
                this.channel = value;
            }
        }

        public void  GetObjectData(SerializationInfo info, StreamingContext context)
        {
 	        base.GetObjectData(info, context);
            info.AddValue("rfBand", this.rfBand);
            info.AddValue("channel", this.channel);
        }

        protected GsmSubBlock(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {

            rfBand = (GsmBand)info.GetValue("rfBand", typeof(GsmBand));
            channel = info.GetString("channel");
        }
    }
}
