using Xunit;

namespace Utilities.DorveTo.Tests
{
    public class StringDistanceTests
    {
        [Fact]
        public void Compute_IgnoresCase_WhenCaseIsNotConsidered()
        {
            var distance = new SiftDistance { ConsiderCase = false };

            Assert.Equal(0, distance.Compute("Hello", "hELLO"));
        }
    }
}
