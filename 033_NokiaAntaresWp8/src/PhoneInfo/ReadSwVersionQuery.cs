/*
 * Returns the device software version string. An NCSD wrapper is opened on the injected connection
 * and initialized before the read, then released in a finally block so it is freed on failure too.
 */
using Nokia.Antares.Query;
using Nokia.CareSuite.ProductAdaptation;

namespace Nokia.Antares.Wp8.PhoneInfo
{
    [Wp8Contract]
    public sealed class ReadSwVersionQuery : Query<string>
    {
        [Dependency]
        internal IMurzimNcsd CastorMurzimNcsd;

        protected override string ExecuteCore()
        {
            Murzim.Ncsd.IMurzimNcsd ncsd = null;
            try
            {
                ncsd = Murzim.Ncsd.MurzimNcsd.CreateInstance(CastorMurzimNcsd.GetConnection());
                ncsd.Initialize();
                return ncsd.ReadSwVersion();
            }
            finally
            {
                if (ncsd != null)
                {
                    ncsd.Release();
                }
            }
        }
    }
}
