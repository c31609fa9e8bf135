/*
 * Marks a transmitter request whose configuration tables are not sent. It carries no data of its
 * own, so attaching it is the whole message.
 */
using System.ComponentModel;

using System.Xml.Serialization;
using Nokia.NtaBlockLibrary.UISupport;
using System.Drawing.Design;

namespace Nokia.NtaBlockLibrary.InstrumentSubBlocks
{
    /// <summary>
    /// This InstrumentExtension is used in INT_TX_ARB_REQ.req when the CB/IBW/SIB tables are located in a common
    /// place and there is no need to send them. Allows support for reduced message lengths in such cases.
    /// </summary>
    [TypeConverter(typeof(Nokia.NtaBlockLibrary.UISupport.PropertySorter))]
    public class InstrumentIgnore : InstrumentExtension
    {
        /// <summary>
        /// Gets the type of the instrument extentsion.
        /// </summary>
        /// <value>The type of the instrument extentsion.</value>
        [PropertyOrder(0)]
        public override InstrumentExtensionType InstrumentExtentionType
        {
            // The only member; this constant type value is what tells this empty extension apart
            // from the others.
            get { return InstrumentExtensionType.InstrumentIgnore; }
        }
    }
}
