// Stand-in for the phone maker's Antares utility actions (sleep, file stream) that plug-ins run through their context.
using System.IO;
using System.Threading;

namespace Nokia.Antares.Untestable
{
    public sealed class SleepCommand : Command.Command
    {
        private readonly int milliseconds;

        public SleepCommand(int milliseconds)
        {
            this.milliseconds = milliseconds;
        }

        protected override void ExecuteCore()
        {
            this.CancellationToken.WaitHandle.WaitOne(this.milliseconds);
            this.CancellationToken.ThrowIfCancellationRequested();
        }
    }

    public sealed class GetFileStreamQuery : Query.Query<Stream>
    {
        private readonly string path;
        private readonly FileMode mode;
        private readonly FileAccess access;
        private readonly FileShare share;

        public GetFileStreamQuery(string path, FileMode mode, FileAccess access, FileShare share)
        {
            this.path = path;
            this.mode = mode;
            this.access = access;
            this.share = share;
        }

        protected override Stream ExecuteCore()
        {
            return new FileStream(this.path, this.mode, this.access, this.share);
        }
    }
}
