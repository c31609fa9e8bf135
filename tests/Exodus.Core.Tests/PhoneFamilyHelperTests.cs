using System.Linq;
using Exodus.Core.Helpers;
using Exodus.Types;
using Xunit;

namespace Exodus.Core.Tests
{
    /// <summary>The family lists that the select-family pages and the custom list dialog ask for, per side.</summary>
    public class PhoneFamilyHelperTests
    {
        private static string[] Names(PhoneFeatures features, Side side)
        {
            return PhoneFamilyHelper.GetFilteredFamilies(features, side, false).Select(d => d.Family.Name).ToArray();
        }

        [Fact]
        public void FamiliesListedForOneSideAreNotServedForTheOther()
        {
            StateMachineTests.Register();
            PhoneFamilyHelper.CleanCache();
            var target = Names(PhoneFeatures.None, Side.Target);
            PhoneFamilyHelper.CleanCache();

            var source = Names(PhoneFeatures.None, Side.Source);

            // The shipped families differ between the sides, and the target still gets its own list.
            Assert.NotEqual(target, source);
            Assert.Equal(target, Names(PhoneFeatures.None, Side.Target));
        }
    }
}
