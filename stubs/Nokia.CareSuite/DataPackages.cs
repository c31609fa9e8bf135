// Stand-in for the phone maker's CareSuite data packages: the software package that the actions work with.
namespace Nokia.CareSuite.DataPackages
{
    public enum DataPackageOnlineAvailability
    {
        Offline,
        Online
    }

    public class DataPackageInfo
    {
        public DataPackageInfo(string productType, string productCode, string softwareVersion, string variantVersion, string variantDescription, string path, DataPackageOnlineAvailability availability)
        {
            this.ProductType = productType;
            this.ProductCode = productCode;
            this.SoftwareVersion = softwareVersion;
            this.VariantVersion = variantVersion;
            this.VariantDescription = variantDescription;
            this.Path = path;
            this.Availability = availability;
        }

        public string ProductType { get; private set; }

        public string ProductCode { get; private set; }

        public string SoftwareVersion { get; private set; }

        public string VariantVersion { get; private set; }

        public string VariantDescription { get; private set; }

        public string Path { get; private set; }

        public DataPackageOnlineAvailability Availability { get; private set; }
    }

    public interface IDataPackage
    {
        DataPackageInfo CurrentDataPackage { get; set; }
    }

    public class DataPackage : IDataPackage
    {
        public DataPackageInfo CurrentDataPackage { get; set; }
    }
}
