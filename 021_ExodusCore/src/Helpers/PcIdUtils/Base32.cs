/*
 * Converts byte arrays to and from unpadded, case-insensitive Base32 text using the A–Z and 2–7
 * alphabet. Encode pads the input to whole 5-byte groups and turns each group into eight
 * characters through EncodeBlock. It then trims the result to the characters the real bits need.
 * Decode does the reverse with 8-character groups through DecodeBlock and DecodeChar, then trims
 * to whole bytes. A character outside the alphabet makes decoding throw Base32Exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Exodus.Core.Helpers.PcIdUtils
{
    internal static class Base32
    {
        #region Encode

        public static string Encode(byte[] data)
        {
            var blocks = new List<byte>(data);
            // Pads with zero bytes so the loop below reads only full 5-byte groups; characters
            // that come only from padding are cut off after encoding.
            for (int k = 0; k < (5 - data.Length % 5); k++)
            {
                blocks.Add(0);
            }
            var sb = new StringBuilder(blocks.Count * 8 / 5);
            for (int i = 0; i < blocks.Count; i += 5)
            {
                sb.Append(EncodeBlock(blocks, i));
            }
            // Trims to the characters the real bits need, rounded up: 3 bytes are 24 bits, and
            // (24+4)/5 gives 5 characters. No '=' padding is written.
            sb.Length = (data.Length * 8 + 4) / 5;

            return sb.ToString();
        }

        /// <summary>
        /// Splits the 40 bits of five bytes into eight 5-bit values, most significant first; each
        /// &amp;31 keeps only that group's low five bits.
        /// </summary>
        private static char[] EncodeBlock(IList<byte> data, int offset)
        {
            return new[]{__encodingTable[(data[offset]>>3)&31],
                  __encodingTable[((data[offset]<<2)|(data[offset+1]>>6))&31],
                  __encodingTable[(data[offset+1]>>1)&31],
                  __encodingTable[((data[offset+1]<<4)|(data[offset+2]>>4))&31],
                  __encodingTable[((data[offset+2]<<1)|(data[offset+3]>>7))&31],
                  __encodingTable[(data[offset+3]>>2)&31],
                  __encodingTable[((data[offset+3]<<3)|(data[offset+4]>>5))&31],
                  __encodingTable[(data[offset+4])&31],
            };
        }

        #endregion

        #region Decode

        public static byte[] Decode(string data)
        {
            var blocks = new List<char>(data);
            // Pads with the character for value 0 so each group passed to DecodeBlock has eight
            // characters.
            for (int k = 0; k < (8 - data.Length % 8); k++)
            {
                blocks.Add(__encodingTable[0]);
            }
            var result = new List<byte>((blocks.Count * 5 / 8));
            for (int i = 0; i < blocks.Count; i += 8)
            {
                result.AddRange(DecodeBlock(blocks, i));
            }
            // Keeps only whole bytes: 5 characters carry 25 bits, 25/8 gives 3 bytes, and the
            // leftover bits are dropped.
            var length = data.Length * 5 / 8;
            result.RemoveRange(length, result.Count - length);

            return result.ToArray();
        }

        private static IEnumerable<byte> DecodeBlock(IList<char> data, int offset)
        {
            var a = new byte[8];
            for (int k = 0; k < 8; k++)
            {
                a[k] = DecodeChar(data[offset+k]);
            }

            // The byte casts discard bits shifted past eight, so a[1]<<6 contributes only the low
            // two bits of a[1].
            return new[]{
                (byte)((a[0]<<3)|(a[1]>>2))
                ,(byte)((a[1]<<6)|(a[2]<<1)|(a[3]>>4))
                ,(byte)((a[3]<<4)|(a[4]>>1))
                ,(byte)((a[4]<<7)|(a[5]<<2)|(a[6]>>3))
                ,(byte)((a[6]<<5)|(a[7])) };
        }

        private static byte DecodeChar(char c)
        {
            byte result;
            // The lookup ignores case through CharEqualityComparer, so 'a' decodes the same as
            // 'A'.
            if (__decodingTable.TryGetValue(c, out result))
            {
                return result;
            }
            throw new Base32Exception("The char " + c + " can't be decoded in Base32");
        }

        #endregion

        #region Auxilliary

        /// <summary>
        /// Equals and GetHashCode both lower-case with the invariant culture, so characters that
        /// compare equal also hash alike, which the dictionary and the set need.
        /// </summary>
        private class CharEqualityComparer : IEqualityComparer<char>
        {
            public bool Equals(char x, char y)
            {
                return char.ToLowerInvariant(x) == char.ToLowerInvariant(y);
            }

            public int GetHashCode(char c)
            {
                return char.ToLowerInvariant(c).GetHashCode();
            }
            private CharEqualityComparer()
            {
            }

            public static readonly CharEqualityComparer Instance = new CharEqualityComparer();
        }

        private static readonly char[] __encodingTable = "ABCDEFGHIJKLMNOPQRSTUVWXYZ234567".ToCharArray();

        private static readonly Dictionary<char, byte> __decodingTable = new Dictionary<char, byte> (CharEqualityComparer.Instance)
        {
            {'A', 0},
            {'B', 1},
            {'C', 2},
            {'D', 3},
            {'E', 4},
            {'F', 5},
            {'G', 6},
            {'H', 7},
            {'I', 8},
            {'J', 9},
            {'K', 10},
            {'L', 11},
            {'M', 12},
            {'N', 13},
            {'O', 14},
            {'P', 15},
            {'Q', 16},
            {'R', 17},
            {'S', 18},
            {'T', 19},
            {'U', 20},
            {'V', 21},
            {'W', 22},
            {'X', 23},
            {'Y', 24},
            {'Z', 25},
            {'2', 26},
            {'3', 27},
            {'4', 28},
            {'5', 29},
            {'6', 30},
            {'7', 31},
        };

        /// <summary>
        /// Static initializers run in textual order, so this field must stay after __encodingTable,
        /// which it reads.
        /// </summary>
        public static readonly HashSet<char> Alphabet = new HashSet<char>(__encodingTable, CharEqualityComparer.Instance);

        public class Base32Exception : Exception
        {
            public Base32Exception(string message)
                : base(message)
            {
            }
        }
        #endregion
    }
}
