/*
 * Reads and sets which reporting client application the shared settings name, exposing the stored
 * enum value through ClientApp.
 */
using Exodus.Configuration;
using Exodus.Types.ConfigurationEnums;

namespace Exodus.Core.Configuration
{
    public class ReportingClientSettings
    {
        public static ReportingClientApp ClientApp
        {
            get
            {
                return GenesisSettings.ReportingClientApplication;
            }
        }

        public static void SetClientApp(ReportingClientApp clientApp)
        {
            // Only two enum members can be stored: an argument equal to the member tested here is
            // written as itself, and any other value is written as the alternative member.
            uint valueToSet = clientApp == ReportingClientApp.Exodus ? (uint) ReportingClientApp.Exodus :
                                                                       (uint) ReportingClientApp.XRY;
            GenesisSettings.SetReportingClientApplication(valueToSet);
        }
    }
}
