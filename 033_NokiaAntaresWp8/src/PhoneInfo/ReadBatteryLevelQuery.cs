/*
 * Reads the battery level as an integer over an NCSD session. The session is created on the
 * injected connection, initialized, queried once, and released in finally even when the read
 * throws.
 */
namespace Nokia.Antares.Wp8.PhoneInfo
{
    using Nokia.Murzim.Ncsd;

    [Wp8Contract]
    public sealed class ReadBatteryLevelQuery : Query.Query<int>
    {
        [Dependency]
        internal Nokia.CareSuite.ProductAdaptation.IMurzimNcsd CastorMurzimNcsd;

        protected override int ExecuteCore()
        {
            IMurzimNcsd murzimNcsd = null;

            try
            {
                murzimNcsd = MurzimNcsd.CreateInstance(CastorMurzimNcsd.GetConnection());
                murzimNcsd.Initialize();

                return murzimNcsd.ReadBatteryLevel();
            }
            finally
            {
                if (murzimNcsd != null)
                {
                    murzimNcsd.Release();
                }
            }
        }
    }
}
