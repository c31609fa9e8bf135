namespace Exodus.Types
{
    public enum Side
    {
        Source,
        Target,
        Undefined,
        All,
        Both,
        Bottom,
        Combined,
        Device,
        Host,
        IUT,
        Input,
        MacScan,
        None,
        Output,
        Owned,
        PC,
        UM,
        Unknown,
        SourceSide = Source,
        TargetSide = Target,
        _Target = Target,
        // Screen and flow names of the two sides: the left, reading (In) side is the source;
        // the right side, the phone being written and the destination are the target.
        Left = Source,
        In = Source,
        Right = Target,
        Phone = Target,
        Destination = Target,
    }
}
