namespace Exodus.Types
{
    public enum Side
    {
        Source,
        Target,
        Undefined,
        SourceSide = Source,
        TargetSide = Target,
        _Target = Target,
        All,
        Both,
        Bottom,
        Combined,
        Destination,
        Device,
        Host,
        IUT,
        In,
        Input,
        Left,
        MacScan,
        None,
        Output,
        Owned,
        PC,
        Phone,
        Right,
        UM,
        Unknown,
    }
}
