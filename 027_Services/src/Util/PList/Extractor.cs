/*
 * Reads one length-prefixed block from a property-list connection in chunks, so large replies
 * (diagnostics, backup files) are written out as they arrive.
 */
using System;
using System.Collections.Generic;
using MobileDevice;
using MobileDevice.Connections.PList;

namespace Services.Util.PList
{
    public class Extractor
    {
        private readonly PListConnection connection;

        public Extractor(PListConnection connection)
        {
            this.connection = connection;
        }

        public class PListDataReadResult
        {
            public byte[] Data { get; internal set; }

            /// <summary>
            /// True on the chunk that completes the block.
            /// </summary>
            public bool Finished { get; internal set; }

            /// <summary>
            /// Percent of the block received so far.
            /// </summary>
            public double Progress { get; internal set; }
        }

        public IEnumerable<PListDataReadResult> ReceiveRaw(CancellationToken ct, int chunkSize)
        {
            var length = connection.ReceiveLength();
            var received = 0;
            while (received < length)
            {
                ct.ThrowIfCancellationRequested();

                var data = new byte[Math.Min(chunkSize, length - received)];
                connection.ReceiveAll(data);
                received += data.Length;

                yield return new PListDataReadResult
                {
                    Data = data,
                    Finished = received == length,
                    Progress = (double)received / length * 100,
                };
            }
        }
    }
}
