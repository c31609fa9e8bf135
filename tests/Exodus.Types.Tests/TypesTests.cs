using System;
using Exodus.Types;
using Xunit;

namespace Exodus.Types.Tests
{
    public class TypesTests
    {
        [Fact]
        public void PhoneFeatures_GiveOneSide_AndRefuseBothOrNone()
        {
            Assert.Equal(Side.Source, PhoneFeaturesUtils.ConvertToSide(PhoneFeatures.Source | PhoneFeatures.ExtractSim));
            Assert.Equal(Side.Target, PhoneFeaturesUtils.ConvertToSide(PhoneFeatures.Target));
            Assert.Throws<ArgumentException>(() => PhoneFeaturesUtils.ConvertToSide(PhoneFeatures.Source | PhoneFeatures.Target));
            Assert.Throws<ArgumentException>(() => PhoneFeaturesUtils.ConvertToSide(PhoneFeatures.ExtractSim));
        }

        [Theory]
        [InlineData("PP", CopyMemoryMask.mtPhoneMask)]
        [InlineData("PSR", CopyMemoryMask.mtSimMask)]
        [InlineData("PE", CopyMemoryMask.mtExternalSimMask)]
        [InlineData("MM", CopyMemoryMask.mtMemoryCardMask)]
        [InlineData("MD", CopyMemoryMask.mtDiskOnKey)]
        [InlineData("MS", CopyMemoryMask.mtNoMask)]
        public void MemoryType_ParsesToItsCopyMemoryMask(string code, CopyMemoryMask mask)
        {
            Assert.Equal(mask, MemoryTypeField.Parse(code).CopyMemoryMask);
        }

        [Theory]
        [InlineData("P")]
        [InlineData("XP")]
        [InlineData("PPX")]
        public void MemoryType_RefusesUnknownCodes(string code)
        {
            Assert.Throws<FormatException>(() => MemoryTypeField.Parse(code));
        }

        [Fact]
        public void MemoryType_TextComesFromTheStringsResource()
        {
            Assert.Equal("Phone content on InternalSim (Read)", MemoryTypeField.Parse("PSR").ToString());
        }

        [Fact]
        public void MediaTypes_CastToTheirContentMasks()
        {
            Assert.Equal(EMemoryContentMask.ePicturesMask, (EMemoryContentMask)MultimediaContentType.Photo);
            Assert.Equal(EMemoryContentMask.eVideoMask, (EMemoryContentMask)MultimediaContentType.Video);
            Assert.Equal(EMemoryContentMask.AllMediaMask,
                EMemoryContentMask.ePicturesMask | EMemoryContentMask.eRingtonesMask | EMemoryContentMask.eAudioMask | EMemoryContentMask.eVideoMask);
        }

        [Fact]
        public void SpaceQuantity_ShownInTheLargestWholeUnit()
        {
            var space = new SpaceQuantityDescriptor();
            Assert.Equal(AvailabilityEnum.NotCalculated, space.AvailabilityStatus);
            space.Set(3 * 1024 * 1024 + 512 * 1024);
            Assert.Equal(AvailabilityEnum.Available, space.AvailabilityStatus);
            Assert.Equal(3.5, space.UnitsQuantity);
            Assert.Equal("MB", space.UnitLocalizedText);
            Assert.Equal("B", new SpaceQuantityDescriptor(1000).UnitLocalizedText);
        }
    

        [Fact]
        public void TransferSetup_ScreenSidesNameTheSourceOrTheTarget_AndAttemptsAddUp()
        {
            var setup = new TransferSetup();
            Assert.Same(setup.Source, setup.GetSide(Side.Left));
            Assert.Same(setup.Source, setup.GetSide(Side.SourceSide));
            Assert.Same(setup.Target, setup.GetSide(Side.Right));
            Assert.Same(setup.Target, setup.GetSide(Side._Target));

            setup.Source.Memory = CopyMemoryMask.mtSimMask;
            setup.ContentToTransfer = EMemoryContentMask.ePhonebookMask;
            setup.SetContentToTransferAsAttempted();
            setup.Source.Memory = CopyMemoryMask.mtPhoneMask;
            setup.ContentToTransfer = EMemoryContentMask.eSmsMask;
            setup.SetContentToTransferAsAttempted();
            Assert.Equal(CopyMemoryMask.mtSimMask | CopyMemoryMask.mtPhoneMask, setup.TotalAttemptedMemoryMask);
        }
    }
}
