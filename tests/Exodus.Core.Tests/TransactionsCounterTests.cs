using System;
using System.IO;
using Exodus.Core.Helpers.Controls;
using Exodus.Types;
using Xunit;

namespace Exodus.Core.Tests
{
    public class TransactionsCounterTests
    {
        /// <summary>
        /// Backup and Restore have other names (Logical, RestoreFromBackup): the counters, set up under their
        /// captions as the main window does, are each extracted once and under the value's own name.
        /// </summary>
        [Fact]
        public void ExtractTo_WritesEachCounterOnce_UnderItsOwnName()
        {
            Assert.Equal("Backup", CaptionHelper.GetTransferTypeName(TransferType.Backup));
            Assert.Equal("Restore", CaptionHelper.GetTransferTypeName(TransferType.Restore));
            TransactionsCounter.SetupTransactionCounter(TransferType.Backup, CaptionHelper.GetTransferTypeName(TransferType.Backup), true);
            TransactionsCounter.SetupTransactionCounter(TransferType.Restore, CaptionHelper.GetTransferTypeName(TransferType.Restore), true);
            TransactionsCounter.ResetAllCounters();
            TransactionsCounter.IncreaseCounter(TransferType.Backup);
            TransactionsCounter.IncreaseCounter(TransferType.Logical);
            TransactionsCounter.IncreaseCounter(TransferType.Restore);

            string folder = Path.Combine(Path.GetTempPath(), "counters-" + Guid.NewGuid());
            TransactionsCounter.ExtractTo(folder);

            Assert.Equal(new[] { "Backup: 2", "Restore: 1", "Total: 3" }, File.ReadAllLines(Path.Combine(folder, "ExtractionCounter.txt")));
            Directory.Delete(folder, true);
        }
    }
}
