using System;
using System.IO;
using Common.Actions.Implementations;
using Common.Actions.Implementations.FileSystem;
using Common.Actions.Implementations.RunProcess;
using Common.Actions.Interfaces;
using Xunit;

public class ActionTests
{
    private class Flaky : BuildAction
    {
        private int _failuresLeft;
        public int Runs;

        public Flaky(int failures) : base("flaky")
        {
            _failuresLeft = failures;
        }

        protected override bool RunImplementation()
        {
            Runs++;
            if (_failuresLeft-- > 0)
                throw new IOException("busy");
            return true;
        }
    }

    private class WorkDir : IWorkDirProvider
    {
        private readonly string _path;
        public WorkDir(string path) { _path = path; }
        public override string ToString() { return _path; }
    }

    // PathProvider quotes the path, which Windows accepts and Mono's Process.Start does not.
    private class Shell : IPathProvider
    {
        public override string ToString() { return "/bin/sh"; }
    }

    [Fact]
    public void SerialActionsRunAFileJobWithRetryAndCondition()
    {
        var folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        var source = Path.Combine(folder, "a.txt");
        var flaky = new Flaky(2);
        var skipped = new Flaky(0);
        var job = new SerialActions("job", new IBuildAction[]
        {
            new CreateDirectoryAction(folder),
            new RetryAction(3, flaky),
            new RunProcessAction("write", new Shell(), new ArgsProvider("-c \"echo hi > a.txt\""), new WorkDir(folder)),
            new CopyFileAction(source, Path.Combine(folder, "b.txt")),
            new ConditionalAction(() => false, skipped),
            new ParallelActions("both", new IBuildAction[] { new DeleteFileAction(source), new MakeFileWritable(Path.Combine(folder, "b.txt")) }),
        });

        Assert.True(job.Run());

        Assert.Equal(3, flaky.Runs);
        Assert.Equal(0, skipped.Runs);
        Assert.False(File.Exists(source));
        Assert.Equal("hi", File.ReadAllText(Path.Combine(folder, "b.txt")).Trim());
        Assert.True(new DeleteDirectoryAction(folder).Run());
        Assert.False(Directory.Exists(folder));
    }

    [Fact]
    public void SerialActionsStopAtTheFirstFailure()
    {
        var flaky = new Flaky(5);
        var after = new Flaky(0);
        var job = new SerialActions("job", new IBuildAction[]
        {
            new RetryAction(2, flaky),
            new RunProcessAction("exit 1", new Shell(), new ArgsProvider("-c \"exit 1\"")),
            after
        });

        Assert.False(job.Run());
        Assert.Equal(2, flaky.Runs);
        Assert.Equal(0, after.Runs);
    }

    [Fact]
    public void RunProcessActionFailsOnAMissingFileOrANonZeroExit()
    {
        Assert.False(new RunProcessAction("missing", new PathProvider("/no/such/tool"), new ArgsProvider("")).Run());
        Assert.False(new RunProcessAction("exit 1", new Shell(), new ArgsProvider("-c \"exit 1\"")).Run());
    }
}
