/*
 * Reads the product code through a temporary NCSD wrapper. The wrapper is created on the injected
 * adapter's connection and initialized before the read. It is released in finally once the string
 * is returned or an exception escapes.
 */
namespace Nokia.Antares.Wp8.PhoneInfo
{
    using Nokia.Antares.Query;
    using Nokia.Murzim.Ncsd;

    [Wp8ContractAttribute]
    public sealed class ReadProductCodeQuery : Query<string>
    {
        [Dependency]
        internal Nokia.CareSuite.ProductAdaptation.IMurzimNcsd CastorMurzimNcsd;

        protected override string ExecuteCore()
        {
            IMurzimNcsd murzimNcsd = null;

            try
            {
                murzimNcsd = MurzimNcsd.CreateInstance(this.CastorMurzimNcsd.GetConnection());
                murzimNcsd.Initialize();

                return murzimNcsd.ReadProductCode();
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
