namespace Exodus.Core
{
    internal static class CryptoUtils
    {
        /// <summary>
        /// Moves the bits of data: bit i of the result is bit permutation[i] of data
        /// (bit 0 is the most significant bit of byte 0).
        /// </summary>
        public static byte[] PermuteData(byte[] data, int[] permutation)
        {
            byte[] result = new byte[data.Length];
            for (int i = 0; i < permutation.Length && i < data.Length * 8; i++)
            {
                int source = permutation[i];
                if ((data[source / 8] & (0x80 >> (source % 8))) != 0)
                {
                    result[i / 8] |= (byte)(0x80 >> (i % 8));
                }
            }
            return result;
        }
    }
}
