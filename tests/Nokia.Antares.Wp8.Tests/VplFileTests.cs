using System;
using System.IO;
using System.Linq;
using System.Threading;
using Nokia.Antares.Containers;
using Nokia.Antares.Tracing;
using Nokia.Antares.Wp8.SwUpdate;
using Nokia.CareSuite.Connectivity;
using Xunit;

namespace Nokia.Antares.Wp8.Tests
{
    /// <summary>
    /// The VPL query opens its file through the framework's own file-stream query, run by the host's container.
    /// </summary>
    public class VplFileTests
    {
        private static string[] ImageFiles(ActionContainer container, string vpl)
        {
            var path = Path.GetTempFileName();
            try
            {
                File.WriteAllText(path, vpl);
                var query = new GetImageFilesFromVplFileQuery(path);
                container.Execute(query, CancellationToken.None);
                return query.Result.ToArray();
            }
            finally
            {
                File.Delete(path);
            }
        }

        private static string FileEntry(string name, string type, string subType)
        {
            return "<File><Name>" + name + "</Name><FileType>" + type + "</FileType><FileSubType>" + subType + "</FileSubType></File>";
        }

        [Fact]
        public void ImageFiles_AreTheWindowsPhoneBinariesOfTheVpl_AndABrokenVplIsRefused()
        {
            using (var module = new Wp8SupportModule(new EventPipe(), new FuseConnectivity(), new AntaresTraceManager()))
            {
                var container = new ActionContainer(module);

                Assert.Equal(new[] { "RM914_image.ffu" }, ImageFiles(container, "<VPL><Variant><FileList>" +
                    FileEntry("RM914_image.ffu", "Binary", "WindowsPhone") + FileEntry("RM914.vpl", "Vpl", "WindowsPhone") +
                    FileEntry("RM914_emergency.hex", "Binary", "Emergency") + "</FileList></Variant></VPL>"));
                Assert.Equal(new[] { "a.ffu", "b.ffu" }, ImageFiles(container, "<VPL><Variant><FileList>" +
                    FileEntry("a.ffu", "Binary", "WindowsPhone") + FileEntry("b.ffu", "Binary", "WindowsPhone") + "</FileList></Variant></VPL>"));

                var broken = Assert.Throws<InvalidOperationException>(() => ImageFiles(container, "<VPL><Variant><FileList>"));
                Assert.Equal("Invalid vpl file", broken.Message);
            }
        }
    }
}
