/*
 * Reuses the log-export drive selection to write the transaction counters instead, into a
 * TransferCounter folder under the chosen drive root or the given path.
 */
using System.IO;
using Exodus.Types;

namespace Exodus.UMETouch.Settings2.Model
{
    public class ActionSaveTransferCounters : Logging_Action_SaveApplicationLogs
    {
        protected override DirectoryInfo DoWork(DriveInfo trgDrive)
        {
            // A null drive skips the export and returns null, as in the base class.
            if (trgDrive == null)
            {
                return null;
            }

            var extract2Path = Path.Combine(trgDrive.RootDirectory.FullName, "TransferCounter");
            TransactionsCounter.ExtractTo(extract2Path);
            return new DirectoryInfo(extract2Path);
        }
        protected override bool DoWork(string extract2Path)
        {
            var fullpath = Path.Combine(extract2Path, "TransferCounter");
            TransactionsCounter.ExtractTo(fullpath);
            return true;
        }
    }
}
