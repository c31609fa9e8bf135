using System;
using System.Runtime.InteropServices;
using System.Text;

namespace MobileDevice.Util
{
    /// <summary>
    /// For interacting with Apple's native API that is UTF8-encoded.
    /// </summary>
    public static class TextEncoding
    {
        /// <summary>
        /// Converts an unmanaged, UTF8-encoded C string to a managed string.
        /// </summary>
        /// <returns>A managed string.</returns>
        public static string ToUtf8String(this IntPtr p)
        {
            int len = 0;
            while (Marshal.ReadByte(p, len) != 0) len++;

            if (len == 0)
            {
                return string.Empty;
            }

            var buffer = new byte[len];
            Marshal.Copy(p, buffer, 0, buffer.Length);
            return Encoding.UTF8.GetString(buffer);
        }

        /// <summary>
        /// Converts a string to a UTF8-encoded, null-terminated buffer.
        /// </summary>
        /// <param name="s">A string to encode.</param>
        /// <returns>The UTF8-encoded version of <paramref name="s"/>.</returns>
        public static byte[] ToUtf8Buffer(this string s)
        {
            var byteCount = Encoding.UTF8.GetByteCount(s);
            var buffer = new byte[byteCount + 1];
            Encoding.UTF8.GetBytes(s, 0, s.Length, buffer, 0);
            return buffer;
        }
    }
}
