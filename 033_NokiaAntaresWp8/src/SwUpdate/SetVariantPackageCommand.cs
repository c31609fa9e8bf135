using Nokia.Antares.Command;
using Nokia.CareSuite.Connectivity;
using Nokia.CareSuite.DataPackages;

namespace Nokia.Antares.Wp8.SwUpdate
{
    using Nokia.Antares.Contract;
    
    /// <summary>
    /// Command for setting the data package to be flashed.
    /// </summary>
    [Wp8Contract]
    public sealed class SetVariantPackageCommand : Command.Command
    {
         /// <summary>
        /// The VPL path.
        /// </summary>
        private readonly string vplPath;
        
        /// <summary>
        /// The product code.
        /// </summary>
        private readonly string productCode;
    
        /// <summary>
        /// The product type.
        /// </summary>
        private string productType;
        
        /// <summary>
        /// The software version.
        /// </summary>
        private readonly string softwareVersion;
        
        /// <summary>
        /// The variant version.
        /// </summary>
        private readonly string variantVersion;
        
        /// <summary>
        /// The variant description.
        /// </summary>
        private readonly string variantDescription;
        
        [Dependency]
        internal ISelectedConnection SelectedConnection = null;

        [Dependency]
        internal IDataPackage DataPackage = null;
        
        /// <summary>
        /// Initializes a new instance of the SetVariantPackageCommand class.
        /// </summary>
        /// <param name="vplPath">The VPL path.</param>
        public SetVariantPackageCommand(string vplPath)
        {
            this.vplPath = vplPath;
            this.productType = string.Empty;
            this.productCode = string.Empty;
            this.softwareVersion = string.Empty;
            this.variantVersion = string.Empty;
            this.variantDescription = string.Empty;
        }

        /// <summary>
        /// Initializes a new instance of the SetVariantPackageCommand class.
        /// </summary>
        /// <param name="productType">The product type.</param>
        /// <param name="productCode">The product code.</param>
        /// <param name="softwareVersion">The software version.</param>
        /// <param name="variantVersion">The variant version.</param>
        /// <param name="variantDescription">The variant description.</param>
        /// <param name="vplPath">The VPL path.</param>
        public SetVariantPackageCommand(string productType, string productCode, string softwareVersion, string variantVersion, string variantDescription, string vplPath)
        {
            this.vplPath = vplPath;
            this.productType = productType;
            this.productCode = productCode;
            this.softwareVersion = softwareVersion;
            this.variantVersion = variantVersion;
            this.variantDescription = variantDescription;
        }
    
        protected override void ExecuteCore()
        {
            if (string.IsNullOrEmpty(this.productType))
            {
                this.productType = this.SelectedConnection.Connection.ProductType;
            }
            
            var dataPackageInfo = new DataPackageInfo(
                    this.productType,
                    this.productCode,
                    this.softwareVersion,
                    this.variantVersion,
                    this.variantDescription,
                    this.vplPath,
                    DataPackageOnlineAvailability.Offline);
            
            this.DataPackage.CurrentDataPackage = dataPackageInfo;
        }
    }
}
