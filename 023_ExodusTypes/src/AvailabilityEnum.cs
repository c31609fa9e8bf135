namespace Exodus.Types
{
    /// <summary>
    /// Whether a value (such as a content counter) is available yet.
    /// </summary>
    public enum AvailabilityEnum
    {
        NotCalculated,
        Available,
        available = Available,
        Disabled,
        NotAvailable,
        Pending,
        // The name that the timed content page reads for the free space the state could not read.
        Unavailable = NotAvailable,
    }
}
