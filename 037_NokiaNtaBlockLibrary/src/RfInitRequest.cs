/*
 * Requests RF initialisation for one RF system and one RF path. Both are set through properties on
 * a default instance, since there is no other public constructor. Custom ISerializable code writes
 * path and system by name, and the private constructor reads them back.
 */
using Nokia.NtaBlockLibrary.UISupport;
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Nokia.NtaBlockLibrary
{
    /// <summary>
    /// 
    /// </summary>
    [TypeConverter(typeof(PropertySorter))]
    [Serializable]
    public sealed class RfInitRequest : SubBlock, ISerializable
    {
        /// <summary>
        /// RF Path Identifier
        /// </summary>
        [NonSerialized]
        private RfPath path;

        /// <summary>
        /// 
        /// </summary>
        public RfInitRequest()
        {
        }

        private RfInitRequest(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // path is restored here even though its field is marked NonSerialized, because
            // GetObjectData adds it explicitly.
            this.path = (RfPath)info.GetValue("path", typeof(RfPath));
            this.system = (RFMode)info.GetValue("system", typeof(RFMode));
        }

        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("path", this.path);
            info.AddValue("system", this.system);
        }

        /// <summary>
        /// RF System Identifier
        /// </summary>
        [PropertyOrder(1)]
        [Description("RF System")]
        public RFMode System
        {
            // Inside this class the simple name System binds to this property, so a
            // namespace-qualified reference here would need global::System.
            get { return system; }
            set { system = value; }
        }

        /// <summary>
        /// 
        /// </summary>
        [PropertyOrder(2)]
        [Description("RF Path")]
        public RfPath Path
        {
            get { return path; }
            set { path = value; }
        }
		
		/// <summary>
        /// RF System Identifier
        /// </summary>
        private RFMode system;

        /// <summary>
        /// 
        /// </summary>
        public override SubBlockType SubBlockType
        {
            get { return SubBlockType.RfInitRequest; }
        }
    }
}
