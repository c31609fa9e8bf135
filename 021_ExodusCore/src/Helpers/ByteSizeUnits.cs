/*
 * Lists byte-size units in ascending order, from bytes (0) up to EB (6).
 */
namespace Exodus.Core.Helpers
{
    public enum ByteSizeUnits
    {
        bytes,
        KB,
        MB,
        GB,
        TB,
        PB,
        EB
    }
}
