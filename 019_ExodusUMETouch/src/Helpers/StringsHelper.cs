/*
 * The texts that name the product: their resources hold "$ProductName$", which is replaced by the
 * name this installation goes by (App.GetApplicationName: it depends on the hardware and the
 * application type).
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
            var text = Strings.ResourceManager.GetString(name, Strings.Culture) ?? string.Empty;
            return text.Replace("$ProductName$", App.GetApplicationName());
        }
    }
}
