/*
 * Declares P/Invoke signatures for the Winsock recv and select functions in Ws2_32.dll, with the
 * flag enum and the fd_set and timeval structs they take, laid out sequentially to match the
 * native layout.
 */
using System;
using System.Runtime.InteropServices;


namespace iPhoneConfiguationReader
{
    public class Win32
    {
        public enum MsgFlags : int
        {
            None = 0x00000000,
            MSG_OOB = 0x1,
            MSG_PEEK = 0x2,
        }

        /// <summary>
        /// The socket array is marshaled with a fixed length of one, so a set holds at most one
        /// socket. Create fills that slot and sets the count to 1, while Null leaves the array null
        /// and the count 0.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct fd_set
        {
            private const int Size = 1;

            public uint fd_count;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = Size)]
            public IntPtr[] fd_array;

            public static fd_set Null
            {
                get
                {
                    return new fd_set()
                    {
                        fd_array = null,
                        fd_count = 0
                    };
                }
            }

            public static fd_set Create(IntPtr socket)
            {
                return new fd_set()
                {
                    fd_count = 1,
                    fd_array = new IntPtr[] { socket }
                };
            }
        }

        /// <summary>
        /// Holds a select timeout as whole seconds plus microseconds.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct timeval
        {
            public int tv_sec;
            public int tv_usec;
        }

        [DllImport("Ws2_32.dll")]
        public static extern int recv(IntPtr socket, IntPtr buf, int len, MsgFlags flags);

        [DllImport("Ws2_32.dll")]
        public static extern int select(int nfds, ref fd_set readfds, IntPtr writefds, IntPtr exceptfds, ref timeval timeout);

    }
}
