/*
 * Fills the place holders of the texts: "$ProductName$" becomes the name this installation goes
 * by (App.GetApplicationName: it depends on the hardware and the application type).
 */
namespace Exodus.UMETouch.Helpers
{
    public static class PlaceHolders
    {
        public const string ProductName = "$ProductName$";

        public static string ReplaceHolders(string text)
        {
            return text == null ? null : text.Replace(ProductName, App.GetApplicationName());
        }
    }
}
