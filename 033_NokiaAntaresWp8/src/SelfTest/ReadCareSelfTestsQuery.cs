/*
 * Lists the device's Care self-tests as name/ID pairs. A CHI self-test wrapper is opened on the
 * injected CHI test connection and initialized. The test IDs and test names for the Care action
 * are read separately, then paired by position. The wrapper is released in finally.
 */
namespace Nokia.Antares.Wp8.SelfTest
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;

    using Nokia.Antares.Query;
    using Nokia.CareSuite.ProductAdaptation;
    using Nokia.Chi.Connectivity;
    using Nokia.Chi.Product.Selftest;

    [Wp8ContractAttribute]
    public sealed class ReadCareSelfTestsQuery : Query<ReadOnlyCollection<SelfTest>>
    {
        [Dependency]
        internal IChiTest ChiTest;

        protected override ReadOnlyCollection<SelfTest> ExecuteCore()
        {
            IChiSelftest chiSelfTest = null;

            try
            {
                chiSelfTest = ChiSelftest.CreateInstance((IChiConnection)this.ChiTest.GetConnection());
                chiSelfTest.Initialize();

                EnumSelfTestResultCode result;

                var testIds = chiSelfTest.ReadTestIDs(EnumSelfTestAction.Care, out result);
                var tests = chiSelfTest.ReadTestNames(EnumSelfTestAction.Care, out result);

                // Pairing is positional: the enumerator advances once per name, so the i-th name
                // gets the i-th ID. For example, IDs [3, 7] and names ["A", "B"] give A/3 and B/7.
                // The list length follows the name array.
                var testIdsEnumerator = testIds.GetEnumerator();
                var listOfTests = new List<SelfTest>(tests.Length);
                foreach (string t in tests)
                {
                    testIdsEnumerator.MoveNext();
                    listOfTests.Add(new SelfTest() { Name = t, Id = (int)testIdsEnumerator.Current});
                }

                // The list is wrapped read-only so callers cannot add or remove tests.
                return new ReadOnlyCollection<SelfTest>(listOfTests);
            }
            finally
            {
                if (chiSelfTest != null)
                {
                    chiSelfTest.Release();
                }
            }
        }
    }
}
