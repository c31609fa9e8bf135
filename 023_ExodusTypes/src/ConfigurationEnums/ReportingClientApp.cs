/*
 * Enumerates eight client applications, numbered 0 to 7 in order, with ContentManager as the zero
 * default.
 */
namespace Exodus.Types.ConfigurationEnums
{
    public enum ReportingClientApp
    {
        ContentManager,
        PhysicalAnalizer,
        Exodus,
        XRY,
        LA,
        PhoneAnalyzer,
        ReportManager,
        ZalvetorUFED,
    }
}
