namespace Exodus.Types
{
    /// <summary>
    /// How a link's cable and tip are named to the user.
    /// </summary>
    public enum CableTipMappingOption
    {
        [DisplayName("No mapping")]
        Empty,
        [DisplayName("Cable only")]
        CableOnly,
        [DisplayName("Cable and tip")]
        CableAndTip,
        [DisplayName("Tip only")]
        TipOnly,
        [DisplayName("Future versions")]
        FutureVersions,
    }
}
