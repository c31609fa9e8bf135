/*
 * Request sub-block carrying one ushort of information to write. A constructor sets it through the
 * property, and SubBlockType identifies the block. The value is stored without any range check.
 */
using System;
using System.ComponentModel;

using Nokia.NtaBlockLibrary.UISupport;
using System.Xml.Serialization;

namespace Nokia.NtaBlockLibrary
{
    [Serializable]
    [TypeConverter(typeof(PropertySorter))]
    public sealed class RfInformRequest : SubBlock
    {
        [NonSerialized]
        private ushort information;

        public RfInformRequest() { }

        public RfInformRequest(ushort information)
        {
            this.Information = information;
        }

        [PropertyOrder(0)]
        public override SubBlockType SubBlockType
        {
            get { return SubBlockType.RfInformRequest; }
        }

        [PropertyOrder(1)]
        [Description("Data to write")]
        public ushort Information
        {
            get { return information; }
            set { information = value; }
        }
    }
}
