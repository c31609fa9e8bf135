using System.IO;
using Exodus.Types;
using Xunit;

namespace Exodus.Types.Tests
{
    public class TransferSetupTests
    {
        [Fact]
        public void AfterARun_OnlyTheContentOfThatRunCountsAsAttempted()
        {
            var setup = new TransferSetup();
            setup.TotalContentToTransfer.Add(EMemoryContentMask.ePhonebookMask, new ContentTypeTransferStatus());
            setup.TotalContentToTransfer.Add(EMemoryContentMask.ePicturesMask, new ContentTypeTransferStatus());
            setup.ContentToTransfer = EMemoryContentMask.ePhonebookMask;

            setup.SetContentToTransferAsAttempted();

            Assert.True(setup.TotalContentToTransfer[EMemoryContentMask.ePhonebookMask].HasBeenAttemptedTransfer);
            Assert.False(setup.TotalContentToTransfer[EMemoryContentMask.ePicturesMask].HasBeenAttemptedTransfer);
        }

        [Fact]
        public void CableAndTipChanges_ReachTheSidesLink_AndANullTipClearsIt()
        {
            var side = new TransferSetup().GetSide(Side.Source);
            side.Link = new LinkInfo(LinkType.USB, "UsbChannel.dll", "Cable 1", null, null);

            side.SetCableName("Cable 2");
            side.SetCableTip(new TipInfo("Tip 7", TipInfo.EColor.Yellow, TipInfo.ENewCable.B));

            Assert.Equal(LinkType.USB, side.Link.LinkType);
            Assert.Equal("Cable 2", side.Link.CableName);
            Assert.Equal("Tip 7", side.Link.TipName);
            Assert.Equal("B", side.Link.TipCable);

            side.SetCableTip(null);
            Assert.Null(side.Link.TipName);
            Assert.Equal("Cable 2", side.Link.CableName);
        }

        [Fact]
        public void SimReaderLinksOnBothSides_AreASmartCardReaderTransfer()
        {
            // The links a SIM reader model defines (Cable = USIMChannel.dll).
            var setup = new TransferSetup();
            setup.Source.Link = new LinkInfo(LinkType.SimReader, "USIMChannel.dll", null, null, null);
            setup.Target.Link = new LinkInfo(LinkType.SimReader, "USIMChannel.dll", null, null, null);
            Assert.True(setup.BothSidesUseSmartCardReader);

            setup.Target.Link = new LinkInfo(LinkType.USB, "UsbChannel.dll", null, null, null);
            Assert.False(setup.BothSidesUseSmartCardReader);
        }

        [Fact]
        public void TheTransactionTarget_IsTheChosenLocation_WithItsReportInside()
        {
            var setup = new TransferSetup();
            Assert.Null(setup.GetTransactionTargetReportFileName());

            string root = Path.Combine(Path.GetTempPath(), "Backup1");
            setup.PhoneDataLocation = new PredefinedPhoneDataLocation(root);

            Assert.Equal(root, setup.GetTransactionTargetFullPath());
            Assert.Equal(root, Path.GetDirectoryName(setup.GetTransactionTargetReportFileName()));
        }

        [Fact]
        public void EveryCableTipMappingOption_HasANameToShow()
        {
            foreach (CableTipMappingOption option in System.Enum.GetValues(typeof(CableTipMappingOption)))
            {
                Assert.False(string.IsNullOrEmpty(option.GetAttribute<DisplayNameAttribute>().Name));
            }
        }
    }
}
