/*
 * Numbered Hide 0 to NotSet 4; Source | Target equals Both, which is 3.
 */
namespace Exodus.Types
{
    public enum ShowIn
    {
        Hide,
        Source,
        Target,
        Both,
        NotSet,
    }
}
