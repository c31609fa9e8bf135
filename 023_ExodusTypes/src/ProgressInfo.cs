/*
 * Immutable pair of a current step and a total; nothing checks how the two relate.
 */
namespace Exodus.Types
{
    public struct ProgressInfo
    {
        public readonly int Current;

        public readonly int Total;

        public ProgressInfo(int current, int total)
        {
            this.Current = current;
            this.Total = total;
        }
    }
}
