namespace Exodus.Types
{
    public enum Stage
    {
        SourceUsb1,
        SourceUsb2,
        TargetUsb1,
        TargetUsb2,
        Finish,
        STD,
        // The names that the USB port setup dialogs and their helpers give the stages above: the
        // full-speed (USB 1.1, FF) and high-speed (USB 2.0, HS) port of each side, W marking the
        // target side.
        USB1_SOURCE = SourceUsb1,
        FF = SourceUsb1,
        USB2_SOURCE = SourceUsb2,
        HS = SourceUsb2,
        ConfigureSourceUsb2 = SourceUsb2,
        USB1_TARGET = TargetUsb1,
        FFW = TargetUsb1,
        ConfigureTargetUsb1 = TargetUsb1,
        USB2_TARGET = TargetUsb2,
        HSW = TargetUsb2,
        FINISH = Finish,
    }
}
