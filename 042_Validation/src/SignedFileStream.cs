/*
 * A FileStream that treats the last 256 bytes of a file as an appended signature. Length and Read
 * hide those bytes from callers, and Signature reads them out while leaving the current position
 * unchanged.
 */
using System.IO;

namespace Validation
{
    internal class SignedFileStream : FileStream
    {
        public SignedFileStream(string path, FileMode mode, FileAccess access)
            : base(path, mode, access)
        {
        }

        public override long Length
        {
            // For a 1,256-byte file this reports 1,000, and a file shorter than 256 bytes gives a
            // negative length.
            get { return base.Length - 256; }
        }

        public byte[] Signature
        {
            get
            {
                // Position is saved and restored so that reading the signature does not disturb a
                // sequence of Read calls already in progress.
                long position = Position;
                Seek(-256, SeekOrigin.End);
                var signature = new byte[256];
                base.Read(signature, 0, signature.Length);
                Position = position;
                return signature;
            }
        }

        public override int Read(byte[] array, int offset, int count)
        {
            int ret;
            if (Position >= Length)
                ret = 0;
            else
            {
                long remaining = Length - Position;
                // Reads stop at the end of the payload; for example, Length 1000, Position 900 and
                // count 4096 read only 100 bytes, and the next call returns 0.
                if (remaining > count)
                    ret = base.Read(array, offset, count);
                else
                {
                    ret = base.Read(array, offset, (int) remaining);
                }
            }
            return ret;
        }
    }
}
