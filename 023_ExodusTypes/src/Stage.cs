namespace Exodus.Types
{
    public enum Stage
    {
        SourceUsb1,
        SourceUsb2,
        TargetUsb1,
        TargetUsb2,
        Finish,
        ConfigureSourceUsb2,
        ConfigureTargetUsb1,
        FF,
        FFW,
        FINISH,
        HS,
        HSW,
        STD,
        USB1_SOURCE,
        USB1_TARGET,
        USB2_SOURCE,
        USB2_TARGET,
    }
}
