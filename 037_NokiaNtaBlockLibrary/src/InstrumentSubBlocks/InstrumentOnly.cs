/*
 * Marks a transmitter request in which the arbitrary transmit feature is bypassed, so the power
 * stays at the level routine's result. Like the other marker extensions, it holds no data.
 */
using System.ComponentModel;
using System.Xml.Serialization;
using Nokia.NtaBlockLibrary.UISupport;

namespace Nokia.NtaBlockLibrary.InstrumentSubBlocks
{
    /// <summary>
    /// This InstrumentExtension is used in INT_TX_ARB_REQ.req when the Tx Arb is bypassed. If the
    /// test engineer wants the TX power to remain at the power calculated by the TX level routine,
    /// then the InstrumentOnly extension should be sent in order to bypass the TX Arb feature
    /// </summary>
    [TypeConverter(typeof(Nokia.NtaBlockLibrary.UISupport.PropertySorter))]
    public class InstrumentOnly : InstrumentExtension
    {
        /// <summary>
        /// Gets the type of the instrument extentsion.
        /// </summary>
        /// <value>The type of the instrument extentsion.</value>
        [PropertyOrder(0)]
        public override InstrumentExtensionType InstrumentExtentionType
        {
            // Because this is the only member, the constant is the whole content that tells this
            // extension apart.
            get { return InstrumentExtensionType.InstrumentOnly; }
        }
    }
}
