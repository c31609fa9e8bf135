using System;
using System.Threading;
using Xunit;
using Zalvetor.Exodus.Infrastructure.Log;

namespace Zalvetor.Exodus.Infrastructure.Threading.Tests
{
    public class ActiveOperationProcessorTests
    {
        [Fact]
        public void NewOperation_CancelsTheActiveOneAndRunsAfterIt()
        {
            using (IActiveOperationProcessor processor = new ActiveOperationProcessor(new LogsManager()))
            {
                var firstStarted = new ManualResetEventSlim();
                var firstCancelled = false;
                object secondResult = null;
                var secondDone = new ManualResetEventSlim();

                processor.SetActiveOperation(new ProcessorOperation((token, state) =>
                {
                    firstStarted.Set();
                    firstCancelled = token.WaitHandle.WaitOne(5000);
                    return null;
                }, null, result => { }, error => { }));
                Assert.True(firstStarted.Wait(5000));

                processor.SetActiveOperation(new ProcessorOperation((token, state) => (string)state + " done", "second",
                    result => { secondResult = result; secondDone.Set(); }, error => { }));

                Assert.True(secondDone.Wait(5000));
                Assert.True(firstCancelled);
                Assert.Equal("second done", secondResult);
            }
        }

        [Fact]
        public void FailingOperation_ReportsItsErrorAndTheNextStillRuns()
        {
            using (IActiveOperationProcessor processor = new ActiveOperationProcessor(new LogsManager()))
            {
                AggregateException reported = null;
                var failed = new ManualResetEventSlim();
                var nextDone = new ManualResetEventSlim();

                processor.SetActiveOperation(new ProcessorOperation((token, state) => { throw new InvalidOperationException("broken"); },
                    null, result => { }, error => { reported = error; failed.Set(); }));
                Assert.True(failed.Wait(5000));
                processor.SetActiveOperation(new ProcessorOperation((token, state) => 1, null, result => nextDone.Set(), error => { }));

                Assert.True(nextDone.Wait(5000));
                Assert.IsType<InvalidOperationException>(Assert.Single(reported.InnerExceptions));
            }
        }

        [Fact]
        public void FailingOperationWithoutErrorCallback_DoesNotStopTheNext()
        {
            using (IActiveOperationProcessor processor = new ActiveOperationProcessor(new LogsManager()))
            {
                var failing = new ManualResetEventSlim();
                var nextDone = new ManualResetEventSlim();

                processor.SetActiveOperation(new ProcessorOperation((token, state) => { failing.Set(); throw new InvalidOperationException("broken"); },
                    null, null, null));
                Assert.True(failing.Wait(5000));
                processor.SetActiveOperation(new ProcessorOperation((token, state) => 1, null, result => nextDone.Set(), null));

                Assert.True(nextDone.Wait(5000));
            }
        }
    }
}
