/*
 * SIM reader kinds; ACS aliases Acs, so either spelling parses.
 */
namespace Exodus.Types
{
    public enum SimReaderType
    {
        Omnikey,
        Acs,
        Builtin,
        ACS = Acs,
    }
}
