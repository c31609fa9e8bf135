namespace Exodus.Types.ConfigurationEnums
{
    public enum TraceState
    {
        Disabled,
        Blocking,
        Off,
        Enabled,
        Inactive,
        ActiveAndApply
    }
}
