namespace Exodus.Core.Reporting.Records
{
    using System;
    using System.Xml.Linq;
    using Exodus.Connector;
    using Exodus.Types;
    using log4net;

    /// <summary>
    /// Base class for implementation of any reporting record.
    /// </summary>
    public class BaseRecord
    {
        private readonly IPhoneFamily _family;
        private readonly IPhoneModel _model;

        public BaseRecord()
        {
            this.UmeSerialNumber = DeviceIdProvider.Instance.AsString;
            this.UmeApplicationVersion = GenesisIni.SoftwareVersion;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseRecord"/> class.
        /// </summary>
        /// <param name="family">Zalvetor family object.</param>
        /// <param name="model">Zalvetor device object.</param>
        /// <param name="transactionStatus">Transaction status for current transaction.</param>
        /// <param name="storeAgentId">Store/retailer ID.</param>
        public BaseRecord(IPhoneFamily family, IPhoneModel model, TransactionStatus transactionStatus, string storeAgentId)
            : this()
        {
            this._family = family;
            this._model = model;

            this.TransactionStatus = transactionStatus;
            this.StoreAgentId = storeAgentId;
        }

        #region Properties

        /// <summary>
        /// Serial number of the device.
        /// </summary>
        public string UmeSerialNumber
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets current UME version.
        /// </summary>
        public string UmeApplicationVersion
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets type of defined transaction.
        /// </summary>
        public StatTransactionType TransactionTypeId
        {
            get;
            protected set;
        }

        /// <summary>
        /// Gets status of the transaction.
        /// </summary>
        public TransactionStatus TransactionStatus
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets ID of source phone vendor.
        /// </summary>
        public string SourcePhoneVendorId { get; private set; }

        /// <summary>
        /// Gets ID of source phone model.
        /// </summary>
        public string SourcePhoneModelId { get; private set; }

        /// <summary>
        /// Gets name of phone vendor.
        /// </summary>
        public string SourcePhoneVendorName
        {
            get; private set;
        }

        /// <summary>
        /// Gets name of phone model.
        /// </summary>
        public string SourcePhoneModelName { get; private set; }

        /// <summary>
        /// Gets store/retailer ID
        /// </summary>
        public string StoreAgentId { get; set; }

        #endregion Properties

        #region Exported virtual methods

        /// <summary>
        /// Converts object to an XML element object.
        /// </summary>
        /// <returns>XML element representing the object.</returns>
        public virtual XElement ToXElement()
        {
            this.PopulateProps();

            var dateAndTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

            var transactionElement = new XElement("transaction");
            transactionElement.Add(new XElement("UmeSerialNumber", this.UmeSerialNumber));
            transactionElement.Add(new XElement("UmeApplicationVersion", new XCData(this.UmeApplicationVersion)));
            transactionElement.Add(new XElement("UmePSP", GenesisIni.PspVersion));
            transactionElement.Add(new XElement("UmeUtilitiesPackage", GenesisIni.DiagPackageVersion));
            transactionElement.Add(new XElement("TransactionTimeDate", dateAndTime));
            transactionElement.Add(new XElement("TransactionTypeID", ((int)TransactionTypeId).ToString()));
            transactionElement.Add(new XElement("TransactionStatus", ((int)TransactionStatus).ToString()));
            transactionElement.Add(new XElement("SourcePhoneVendorID", this.SourcePhoneVendorId));
            transactionElement.Add(new XElement("SourcePhoneModelID", this.SourcePhoneModelId));
            transactionElement.Add(new XElement("SourcePhoneVendorName", this.SourcePhoneVendorName));
            transactionElement.Add(new XElement("SourcePhoneModelName", this.SourcePhoneModelName));

            if (!String.IsNullOrWhiteSpace(this.StoreAgentId))
            {
                transactionElement.Add(new XElement("StoreAgentCode", this.StoreAgentId));
            }
            
            return transactionElement;
        }

        #endregion Exported virtual methods

        #region Possible overriden in the inheritors methods

        /// <summary>
        /// Method used for deriving. Typically is overriden.
        /// </summary>
        protected virtual void PopulateProps()
        {
            this.SourcePhoneVendorId = (this._family != null) ? this._family.FamilyID.ToString() : string.Empty;
            this.SourcePhoneModelId = (this._model != null) ? this._model.AutoPk.ToString() : string.Empty;
            this.SourcePhoneVendorName = (this._family != null) ? this._family.Name : string.Empty;
            this.SourcePhoneModelName = (this._model != null) ? this._model.Name : string.Empty;
        }
        #endregion Possible overriden in the inheritors methods
    }
}
