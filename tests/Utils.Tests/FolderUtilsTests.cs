using System.IO;
using Utils;
using Xunit;

public class FolderUtilsTests {
  [Fact]
  public void UniqRandomTempFileName_SkipsATakenName() {
    var folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
    Directory.CreateDirectory(folder);
    File.WriteAllText(Path.Combine(folder, "a.txt"), "taken");

    var name = FolderUtils.UniqRandomTempFileName(folder, "a.txt");

    Assert.NotEqual(Path.Combine(folder, "a.txt"), name);
    Assert.EndsWith("_a.txt", name);
    Assert.False(File.Exists(name));
    Directory.Delete(folder, true);
  }
}
