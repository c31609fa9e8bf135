using System;
using System.IO;
using CommandLineWrapper;
using Xunit;

public class CommandLineWrapperTests
{
    [Fact]
    public void RunnerRunsEveryCommandLineAndKeepsItsExitCode()
    {
        var folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        var lines = new[] { "first", "second" };
        var commandLines = Array.ConvertAll(lines, name => new SingleCommandLine("/bin/sh", new[]
        {
            new SingleCommandLine.Argument(false, "-c"),
            new SingleCommandLine.Argument(true, "echo " + name + " > " + Path.Combine(folder, name) + "; exit 3"),
            new SingleCommandLine.Argument(true, "")
        }));

        new CommandLineRunner(commandLines, 1).Run();

        foreach (var name in lines)
            Assert.Equal(name, File.ReadAllText(Path.Combine(folder, name)).Trim());
        Assert.All(commandLines, c => Assert.Equal(3, c.ExitCode));
        Assert.Equal("-c \"echo first > " + Path.Combine(folder, "first") + "; exit 3\" ", commandLines[0].ArgumentString.ToString());
        Directory.Delete(folder, true);
    }

    [Theory]
    [InlineData("/a/b/c", "/a/b/d/e.txt", "../d/e.txt")]
    [InlineData("/a/B", "/A/b/e.txt", "./e.txt")]
    [InlineData("/x/y", "/a/b/e.txt", "/a/b/e.txt")]
    public void EvaluateRelativePath(string baseDir, string file, string expected)
    {
        Assert.Equal(expected, PathHelper.EvaluateRelativePath(baseDir, file));
    }
}
