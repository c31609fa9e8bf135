namespace Exodus.Types
{
    public enum Stage
    {
        SourceUsb1,
        SourceUsb2,
        TargetUsb1,
        TargetUsb2,
        Finish
    }
}
