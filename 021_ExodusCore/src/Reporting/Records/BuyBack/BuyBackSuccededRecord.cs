/*
 * Report record for a completed buyback. It keeps the offer and order id, copies them into string
 * properties during PopulateProps, and appends them as extra XML elements after the base record's
 * elements.
 */
using System.Globalization;
using System.Xml.Linq;
using Exodus.Types;
using Exodus.Buyback;

namespace Exodus.Core.Reporting.Records.BuyBack
{
	public class BuyBackSuccededRecord: BuyBackRecord
	{
        public BuyBackSuccededRecord(IPhoneFamily zalvetorVendorData,
			IPhoneModel zalvetorDeviceData,
            BuybackOffer offerData,
            string orderId,
			TransactionStatus transactionStatus,
			string storeAgentId) 
			: base (zalvetorVendorData, zalvetorDeviceData, transactionStatus, storeAgentId)
        {
            _offerData = offerData;
            _orderId = orderId;
        }

        public string OfferedPrice { get; private set; }
        public string OrderId { get; private set; }
        public string BrokerDeviceId { get; private set; }
        public string BrokerDeviceName { get; private set; }

        private readonly BuybackOffer _offerData;
        private readonly string _orderId;

        /// <summary>
        /// Base fields are filled first. The price and product id are formatted with the invariant
        /// culture, so the report text does not change with the machine's regional settings.
        /// </summary>
        protected override void PopulateProps()
        {
            base.PopulateProps();
            OfferedPrice = _offerData.Price.ToString(CultureInfo.InvariantCulture);
            OrderId = _orderId;
            BrokerDeviceId = _offerData.ProductDescriptor.Id.ToString(CultureInfo.InvariantCulture);
            BrokerDeviceName = _offerData.ProductDescriptor.Name;
        }

        /// <summary>
        /// Reads the properties rather than the offer, so the four elements come out empty if
        /// PopulateProps has not run yet.
        /// </summary>
        public override XElement ToXElement()
        {
            var xElement = base.ToXElement();
            xElement.Add(new XElement("OfferedPrice", OfferedPrice));
            xElement.Add(new XElement("OrderId", OrderId));
            xElement.Add(new XElement("BrokerDeviceId", BrokerDeviceId));
            xElement.Add(new XElement("BrokerDeviceName", BrokerDeviceName));
		    return xElement;
        }
	}
}
