/*
 * Two-valued state for the memory card switch.
 */
namespace Nokia.Antares.Wp8.MemoryCard
{
    public enum MemoryCardSwitchStatus
    {
        Closed,
        Open
    }
}
