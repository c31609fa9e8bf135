namespace Exodus.Types.ConfigurationEnums
{
    public enum ReportingClientApp
    {
        ContentManager,
        PhysicalAnalizer,
    }
}
