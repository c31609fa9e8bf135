/*
 * Each value equals the hours on the clock, and its Description holds the matching .NET time
 * format string.
 */
using System.ComponentModel;

namespace Exodus.Types.ConfigurationEnums
{
    public enum TimeFormatEnum
    {
        [Description("HH:mm")]
        H24 = 24,
        [Description("hh:mm tt")]
        H12 = 12,
        HH24H = H24,
        HH12H = H12
    }
}
