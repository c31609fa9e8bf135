/*
 * Selects the SMTP setup that EmailUtilities.SendEmail builds; Exchange, value 0, is its default.
 */
namespace Utilities.DorveTo
{
    public enum EmailProvider
    {
        Exchange = 0,
        Gmail = 1,
        Netvision = 2,
    }
}
