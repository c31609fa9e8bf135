/*
 * Collects what an SMS content install sent (phone family and model, transfer id, applications,
 * the phone's IMEI) for the transaction record of the install.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace Exodus.Connector
{
    public class SmsStatCollector
    {
        private readonly object _sync = new object();
        private XElement _record;

        public SmsStatCollector()
        {
            Clear();
        }

        public void Clear()
        {
            lock (_sync)
                _record = new XElement("SmsInstall");
        }

        public void AddPhoneFamilyInfo(int familyId, string familyName)
        {
            Add(new XElement("Family", new XAttribute("Id", familyId), new XAttribute("Name", familyName ?? string.Empty)));
        }

        public void AddPhoneModelInfo(int autoPk, string modelName)
        {
            Add(new XElement("Model", new XAttribute("AutoPk", autoPk), new XAttribute("Name", modelName ?? string.Empty)));
        }

        public void SetTransferID(string transferId)
        {
            lock (_sync)
                _record.SetAttributeValue("TransferId", transferId);
        }

        public void AddApplicationName(string applicationName, string contentId, string contentPackName)
        {
            Add(new XElement("Application", new XAttribute("Name", applicationName ?? string.Empty),
                new XAttribute("ContentId", contentId ?? string.Empty), new XAttribute("ContentPack", contentPackName ?? string.Empty)));
        }

        public void UpdatePhoneIMEI(string imei)
        {
            lock (_sync)
                _record.SetAttributeValue("Imei", imei);
        }

        /// <summary>The collected record, as XML.</summary>
        public override string ToString()
        {
            lock (_sync)
                return _record.ToString();
        }

        private void Add(XElement element)
        {
            lock (_sync)
                _record.Add(element);
        }
    }
}
