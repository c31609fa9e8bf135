/*
 * SetupAPI DIF_* install function codes used in PropertyChangeParameters.
 */
namespace Utilities.DorveTo
{
    internal enum DiFunction
    {
        PropertyChange = 0x12,
    }
}
