/*
 * Runs the self-test whose id is given at construction and returns its result code. A self-test
 * session is opened on the injected connection for the run and released in a finally block.
 */
using Nokia.Antares.Command;
using Nokia.CareSuite.ProductAdaptation;
using Nokia.Chi;
using Nokia.Chi.Product.Selftest;
using Nokia.Chi.Connectivity;

namespace Nokia.Antares.Wp8.SelfTest
{
    [Wp8Contract]
    public sealed class RunSelfTestCommand : Command<SelfTestResultCode>
    {
        [Dependency]
        internal IChiTest ChiTest;
        private readonly int selfTestId;

        public RunSelfTestCommand(int selfTestId)
        {
            this.selfTestId = selfTestId;
        }

        protected override SelfTestResultCode ExecuteCore()
        {
            IChiSelftest chiSelftest = null;

            // Need to initialize AT interface
            try
            {
                // Uses "as" rather than a cast, so a connection of another type passes null to
                // CreateInstance instead of throwing InvalidCastException here.
                chiSelftest = ChiSelftest.CreateInstance(ChiTest.GetConnection() as IChiConnection);
                chiSelftest.Initialize();

                var result = chiSelftest.ReadExtDetailedTestResults(selfTestId, true);

                return result.SelfTestResult;
            }
            finally
            {
                if (chiSelftest != null)
                    chiSelftest.Release();
            }
        }
    }
}
