/*
 * Groups Feature values into two product sets: UMEFeatures lists twelve and UFEDFeatures lists
 * seven, and no value appears in both. Each getter builds a fresh array on every read, so a caller
 * may change the returned array without affecting later reads or other callers.
 */
namespace Exodus.Types
{
    public static class FeaturesUtilities
    {
        public static Feature[] UMEFeatures
        {
            get
            {
                return new Feature[]
                {
                    Feature.Backup,
                    Feature.Restore,
                    Feature.PhoneToPhone,
                    Feature.Install,
                    Feature.Flash,
                    Feature.BackupFlashRestore,
                    Feature.Diagnostics,
                    Feature.Maintenance,
                    Feature.Statistics,
                    Feature.Buyback,
                    Feature.Wipe,
                    Feature.Transfer
                };
            }
        }

        public static Feature[] UFEDFeatures
        {
            get
            {
                return new Feature[]
                {
                    Feature.ExtractPhone,
                    Feature.ExtractSim,
                    Feature.CloneSim,
                    Feature.PhysicalDump,
                    Feature.FileSystemDump,
                    Feature.ExtractPasswords,
                    Feature.ChinexFamily
                };
            }
        }
    }
}
