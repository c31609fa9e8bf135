using Xunit;

namespace Utilities.DorveTo.Tests
{
    public static class Overloads
    {
        public static string Pick(string text, int count) { return "string"; }
        public static string Pick(int[] values, int count) { return "array"; }
    }

    public class ReflectionUtilitiesTests
    {
        [Fact]
        public void InvokeMethod_NullArgument_ChoosesAnOverloadThatTakesIt()
        {
            Assert.Equal("string", typeof(Overloads).InvokeMethod("Pick", new object[] { null, 1 }));
        }
    }
}
