/*
 * Converts codes between byte arrays, fixed-layout structs and uppercase hex text. ParseCode keeps
 * only letters and digits before hex decoding, so input such as "ab-cd ef" parses the same as
 * "ABCDEF". FormatCode and DashString build the display form. Marshalling goes through unmanaged
 * memory, so each struct's sequential, byte-packed layout sets the byte order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;
using System.Globalization;

namespace Zalvetor.Exodus.Activation
{
    internal static class CodeUtils
    {
        private static String CleanupCode(String code)
        {
            if (code == null)
            {
                return null;
            }
            String temp = string.Empty;
            var strCode = code.ToUpper();
            for (int i = 0; i < strCode.Length; i++)
            {
                char c = strCode[i];
                if (char.IsLetter(c) || char.IsDigit(c))
                {
                    temp = temp + c;
                }
            }
            return temp;
        }

        public static Byte[] ParseCode(String code)
        {
            return CodeUtils.ConvertHexStringToBytes(CleanupCode(code));
        }

        public static String FormatCode(Byte[] data)
        {
            return CodeUtils.ConvertBytesToHexString(data);
        }

        private static String ConvertBytesToHexString(Byte[] value)
        {
            StringBuilder hex = new StringBuilder();

            foreach (byte b in value)
            {
                hex.AppendFormat("{0:X2}", b);
            }

            return hex.ToString();
        }

        private static Byte[] ConvertHexStringToBytes(String s)
        {
            if (s == null)
            {
                return null;
            }

            // Halving truncates, so an odd trailing character is dropped: "ABC" yields the single
            // byte 0xAB.
            Byte[] b = new Byte[s.Length / 2];

            for (int i = 0; i < b.Length; i++)
            {
                // Letters kept by CleanupCode but outside A-F, such as "G", fail TryParse and make
                // the whole result null instead of a partial array.
                if (!Byte.TryParse(s.Substring(2 * i, 2), NumberStyles.HexNumber, null, out b[i]))
                {
                    return null;
                }
            }
            return b;
        }

        public static byte[] MarshalAsByteArray(Object structure)
        {
            int size = Marshal.SizeOf(structure);

            IntPtr target = IntPtr.Zero;
            try
            {
                target = Marshal.AllocHGlobal(size);
                // The buffer was just allocated, so StructureToPtr has no earlier contents to
                // release.
                Marshal.StructureToPtr(structure, target, false);

                byte[] result = new byte[size];
                Marshal.Copy(target, result, 0, size);

                return result;
            }
            finally
            {
                Marshal.FreeHGlobal(target);
            }
        }

        public static unsafe T MarshalFromByteArray<T>(byte[] source) where T : struct
        {
            // Pinning stops the array moving while PtrToStructure reads it; the caller must pass
            // at least Marshal.SizeOf(T) bytes, which the constructors check first.
            fixed (byte* structPtr = source)
            {
                T result = (T)Marshal.PtrToStructure(new IntPtr(structPtr), typeof(T));
                return result;
            }
        }

        internal static string DashString(string s, int frequency)
        {
            var parts = new List<string>();
            // Example: "ABCDEFGHIJ" with frequency 4 gives "ABCD-EFGH-IJ"; the last group may be
            // shorter.
            for (var i = 0; i * frequency < s.Length; i++)
            {
                var startIndex = i * frequency;
                var length = Math.Min(frequency, s.Length - startIndex);
                parts.Add(s.Substring(startIndex, length));
            }

            return string.Join("-", parts.ToArray());
        }
    }
}
