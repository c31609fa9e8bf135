/*
 * Reads boot manager information from the device over the UEFI connection and returns it as six
 * named string values. A boot manager is created from the injected connection, initialized and
 * queried once, then released in the finally block even when a step throws.
 */
using System.Collections.Generic;
using System.Globalization;
using Nokia.Antares.Query;
using Nokia.CareSuite.ProductAdaptation;
using Nokia.Murzim.Uefi.BootManager;

namespace Nokia.Antares.Wp8.SwUpdate
{
    using Nokia.Antares.Contract;
    
    [Wp8Contract]
    public sealed class ReadUefiInfoQuery : Query<IDictionary<string, string>>
    {
        /// <summary>
        /// Injected by the framework; supplies the connection the boot manager is created from.
        /// </summary>
        [Dependency]
        internal IMurzimUefi Uefi = null;
        
        protected override IDictionary<string, string> ExecuteCore()
        {
            Dictionary<string, string> returnValue = new Dictionary<string, string>();
            IMurzimBootManager bootManager = null;

            try
            {
                bootManager = MurzimBootManager.CreateInstance(this.Uefi.GetConnection());
                bootManager.Initialize();

                // All six entries come from this one info response, and the keys are distinct, so
                // Add never meets a duplicate.
                BootManagerInfoQuery infoQuery = bootManager.InfoQuery();

                returnValue.Add("UefiApp", infoQuery.UefiApp.ToString());
                returnValue.Add("BlockTransferSize", infoQuery.BlockTransferSize.ToString(CultureInfo.InvariantCulture));
                // Versions keep only major and minor: a version with Major 3 and Minor 14 becomes
                // "3.14".
                returnValue.Add(
                    "FlashAppApplicationVersion",
                    string.Format(
                        "{0}.{1}", infoQuery.FlashAppApplicationVersion.Major, infoQuery.FlashAppApplicationVersion.Minor));
                returnValue.Add(
                    "FlashAppProtocolVersion",
                    string.Format("{0}.{1}", infoQuery.FlashAppProtocolVersion.Major, infoQuery.FlashAppProtocolVersion.Minor));
                returnValue.Add(
                    "BootManagerApplicationVersion",
                    string.Format(
                        "{0}.{1}", infoQuery.BootManagerApplicationVersion.Major, infoQuery.BootManagerApplicationVersion.Minor));
                returnValue.Add(
                    "BootManagerProtocolVersion",
                    string.Format("{0}.{1}", infoQuery.BootManagerProtocolVersion.Major, infoQuery.BootManagerProtocolVersion.Minor));
            }
            finally
            {
                // Still null when CreateInstance threw, so there is nothing to release.
                if (bootManager != null)
                {
                    bootManager.Release();
                }
            }
            
            return returnValue;
        }
    }
}
