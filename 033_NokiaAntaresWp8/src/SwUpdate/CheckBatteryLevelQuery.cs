/*
 * Runs ReadBatteryLevelQuery through the injected query context and reports whether its result is
 * above 25.
 */
using Nokia.Antares.Query;
using Nokia.Antares.Wp8.PhoneInfo;
using Nokia.CareSuite.ProductAdaptation;

namespace Nokia.Antares.Wp8.SwUpdate
{
    [Wp8Contract]
    public sealed class CheckBatteryLevelQuery : Query<bool>
    {
        [Dependency]
        internal IQueryContext QueryContext;

        protected override bool ExecuteCore()
        {
            var readBatteryLevelQuery = new ReadBatteryLevelQuery();
            QueryContext.Execute(readBatteryLevelQuery, CancellationToken);
            // A cancelled run throws OperationCanceledException here instead of reading the level.
            CancellationToken.ThrowIfCancellationRequested();
            int battery = readBatteryLevelQuery.Result;
            // The comparison is strict, so a level of exactly 25 returns false and 26 returns
            // true.
            return (battery > 25);
        }
    }
}
