/*
 * Reads the public id string over an NCSD session created from the injected connection. The
 * session is initialized before the read, and finally releases it only if CreateInstance returned
 * one.
 */
namespace Nokia.Antares.Wp8.PhoneInfo
{
    using Nokia.Murzim.Ncsd;

    [Wp8Contract]
    public sealed class ReadPublicIdQuery : Query.Query<string>
    {
        [Dependency]
        internal Nokia.CareSuite.ProductAdaptation.IMurzimNcsd CastorMurzimNcsd;

        protected override string ExecuteCore()
        {
            IMurzimNcsd murzimNcsd = null;

            try
            {
                murzimNcsd = MurzimNcsd.CreateInstance(CastorMurzimNcsd.GetConnection());
                murzimNcsd.Initialize();

                return murzimNcsd.ReadPublicId();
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
