namespace Exodus.Core.Helpers
{
    /// <summary>
    /// Converts byte counts to the largest unit in which they are at least 1 (1536 bytes: 1.5 KB).
    /// </summary>
    public static class UnitConversionHelper
    {
        private const double UnitFactor = 1024.0;

        public static void GetFormatForByteSize(ulong sizeInBytes, out double value, out ByteSizeUnits units)
        {
            value = sizeInBytes;
            units = ByteSizeUnits.bytes;
            while (value >= UnitFactor && units < ByteSizeUnits.EB)
            {
                value /= UnitFactor;
                units++;
            }
        }
    }
}
