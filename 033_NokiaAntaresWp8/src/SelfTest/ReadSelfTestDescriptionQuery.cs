/*
 * Returns the description text of the self-test whose id is given at construction. A self-test
 * session is opened and initialized on the injected connection for the read and released in a
 * finally block. SelfTest is a plain holder of an id and a name.
 */
using Nokia.Antares.Query;
using Nokia.CareSuite.ProductAdaptation;
using Nokia.Chi;
using Nokia.Chi.Product.Selftest;
using Nokia.Chi.Connectivity;

namespace Nokia.Antares.Wp8.SelfTest
{
    [Wp8Contract]
    public sealed class ReadSelfTestDescriptionQuery : Query<string>
    {
        [Dependency]
        internal IChiTest ChiTest;
        /// <summary>
        /// Id passed unchanged to ReadSelftestDescription; no range check is made here.
        /// </summary>
        private readonly int selfTestId;

        public ReadSelfTestDescriptionQuery(int selfTestId)
        {
            this.selfTestId = selfTestId;
        }

        protected override string ExecuteCore()
        {
            IChiSelftest chiSelftest = null;

            // Need to initialize AT interface
            try
            {
                chiSelftest = ChiSelftest.CreateInstance((IChiConnection)ChiTest.GetConnection());
                chiSelftest.Initialize();

                var result = chiSelftest.ReadSelftestDescription(selfTestId);

                return result.Description;
            }
            finally
            {
                if (chiSelftest != null)
                    chiSelftest.Release();
            }
        }
    }

	public class SelfTest
	{
		public int Id { get; set; }
		public string Name { get; set; }
	}
}
