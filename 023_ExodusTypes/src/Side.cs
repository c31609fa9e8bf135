namespace Exodus.Types
{
    public enum Side
    {
        Source,
        Target,
        Undefined
    }
}
