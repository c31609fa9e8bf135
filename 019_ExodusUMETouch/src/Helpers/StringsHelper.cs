/*
 * The texts that name the product: their resources hold "$ProductName$", which PlaceHolders
 * replaces by the name this installation goes by.
 */
namespace Exodus.UMETouch.Helpers
{
    internal static class StringsHelper
    {
        public static string Settings_About_ProductTitle
        {
            get { return GetProductString("Settings_About_ProductTitle"); }
        }

        public static string ExtractLogs_NoUsbDrivesFound_Message
        {
            get { return GetProductString("ExtractLogs_NoUsbDrivesFound_Message"); }
        }

        public static string NoUsbDrivesFound_Message
        {
            get { return GetProductString("NoUsbDrivesFound_Message"); }
        }

        public static string PageConnection_ConnectPrompt_RemovableDriveOrSdCard
        {
            get { return GetProductString("PageConnection_ConnectPrompt_RemovableDriveOrSdCard"); }
        }

        public static string LicenceCtrl_ErrorNoLicenceOnDisk2
        {
            get { return GetProductString("LicenceCtrl_ErrorNoLicenceOnDisk2"); }
        }

        private static string GetProductString(string name)
        {
            return PlaceHolders.ReplaceHolders(Strings.ResourceManager.GetString(name, Strings.Culture) ?? string.Empty);
        }
    }
}
