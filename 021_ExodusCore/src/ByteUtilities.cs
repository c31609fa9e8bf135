using System;

namespace Exodus.Core
{
    internal static class ByteUtilities
    {
        /// <summary>
        /// Pads a big-endian number with leading zero bytes up to the given length.
        /// </summary>
        public static byte[] Pad(byte[] bytes, int length)
        {
            if (bytes.Length >= length)
            {
                return bytes;
            }
            byte[] result = new byte[length];
            Array.Copy(bytes, 0, result, length - bytes.Length, bytes.Length);
            return result;
        }
    }
}
