using System.Threading;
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
        public void GetEmbeddedFileContent_TakesAPathWithSlashes()
        {
            Assert.Equal("embedded", EmbeddedResourcesUtils.GetEmbeddedFileContent("/Data/Embedded.txt", typeof(UtilitiesTests).Assembly));
        }

        [Fact]
        public void IsLocalAddress_TakesAHostName()
        {
            Assert.True(ProcessUtilities.IsLocalAddress("localhost"));
        }

        [Fact]
        public void ExecuteProcess_WithTimeout_HandsOverEveryOutputLine()
        {
            int lines = 0;
            ProcessUtilities.ExecuteProcess("/bin/sh", "-c \"seq 1 20000\"", true, 60000, false, (s, e) => { if (e.Data != null) Interlocked.Increment(ref lines); }, null);
            Assert.Equal(20000, lines);
        }
    }
}
