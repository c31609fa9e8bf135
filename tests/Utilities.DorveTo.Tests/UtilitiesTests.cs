using Utilities.DorveTo;
using Xunit;

namespace Utilities.DorveTo.Tests
{
    public class UtilitiesTests
    {
        [Fact]
        public void GetFirst_OfEmptyArray_IsDefault()
        {
            Assert.Null(CollectionUtilities.GetFirst(new string[0]));
        }

        [Fact]
        public void IsLocalAddress_TakesAHostName()
        {
            Assert.True(ProcessUtilities.IsLocalAddress("localhost"));
        }
    }
}
