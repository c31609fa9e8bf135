namespace Exodus.Types
{
    /// <summary>
    /// How a link's cable and tip are named to the user.
    /// </summary>
    public enum CableTipMappingOption
    {
        Empty,
        CableOnly,
        CableAndTip,
        TipOnly,
        FutureVersions,
    }
}
