namespace Exodus.Types.ConfigurationEnums
{
    public enum TraceState
    {
        Disabled,
        Blocking,
        // The names that the transfer states, the support tab and the level list give the two
        // levels.
        Off = Disabled,
        Inactive = Disabled,
        Enabled = Blocking,
        ActiveAndApply = Blocking
    }
}
