// Stand-in for the phone maker's Nokia.WindowsPhone8.Definitions assembly: the start flags and reset methods
// of a mode change.
namespace Nokia.WindowsPhone8.Definitions.Uefi
{
    public enum WindowsPhone8UefiStartFlag
    {
        None,
        LabelToNcsdInSpecificOrder,
        NcsdSameAsUefiStartFlags
    }
}

namespace Nokia.WindowsPhone8.Definitions.OperatingMode
{
    public enum WindowsPhone8ResetMethod
    {
        Restart,
        SoftwareReset
    }
}
