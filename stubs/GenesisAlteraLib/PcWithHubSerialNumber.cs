// Stand-in for GenesisAlteraLib.PcWithHubSerialNumber, the vendor library's list of the board serial
// numbers of PC-with-hub units. No board here, so the list holds no serial number.
namespace GenesisAlteraLib
{
    public static class PcWithHubSerialNumber
    {
        public static bool Contains(uint serialNumber)
        {
            return false;
        }
    }
}
