using Exodus.Core.Helpers;
using Exodus.Types;
using Exodus.UMETouch.GenesisUI;
using Xunit;

namespace Exodus.UMETouch.Tests
{
    public class TransferProgressDialogTests
    {
        [Fact]
        public void ProgressInsideTheSecondFileIsCountedInTheBytesDone()
        {
            Exodus.Core.Configuration.SharedAppData.InitProgramPaths("Zalvetor", "Exodus");
            TimeEstimator.Reset();
            TimeEstimator.Instance.TargetId = "TransferProgressDialogTests";
            var stage = TimeEstimator.Instance.MultimediaWriteStage;
            using (var dialog = new TransferProgressDialog(null, Side.Target))
            {
                Assert.NotEqual(System.IntPtr.Zero, dialog.Handle);

                dialog.NewFile("first", 100, 1, 0);
                dialog.SetFileProgressPosition(100, false);
                dialog.NewFile("second", 100, 2, 0);
                dialog.SetFileProgressPosition(50, false);

                Assert.Equal(150UL, stage.DataDone);
            }
        }
    }
}
