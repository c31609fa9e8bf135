/*
 * Progress of a long read in percent; ProgressStream reports the share of its stream read so far.
 */
using System;
using System.IO;

namespace Utilities.DorveTo
{
    public class ProgressManager
    {
        public event EventHandler ProgressChanged;

        public int Percent { get; private set; }

        public void SetProgress(long done, long total)
        {
            int percent = total <= 0 ? 100 : (int)(done * 100 / total);
            if (percent == Percent)
                return;
            Percent = percent;
            var handler = ProgressChanged;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }
    }

    public class ProgressStream : Stream
    {
        private readonly Stream _inner;
        private readonly ProgressManager _progress;

        public ProgressStream(Stream inner, ProgressManager progress)
        {
            _inner = inner;
            _progress = progress;
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            int read = _inner.Read(buffer, offset, count);
            _progress.SetProgress(_inner.Position, _inner.Length);
            return read;
        }

        public override bool CanRead { get { return _inner.CanRead; } }
        public override bool CanSeek { get { return _inner.CanSeek; } }
        public override bool CanWrite { get { return false; } }
        public override long Length { get { return _inner.Length; } }
        public override long Position { get { return _inner.Position; } set { _inner.Position = value; } }
        public override void Flush() { _inner.Flush(); }
        public override long Seek(long offset, SeekOrigin origin) { return _inner.Seek(offset, origin); }
        public override void SetLength(long value) { throw new NotSupportedException(); }
        public override void Write(byte[] buffer, int offset, int count) { throw new NotSupportedException(); }
    }
}
