/*
 * Returns the Bluetooth identifier string read over an NCSD session, which is released in finally.
 */
namespace Nokia.Antares.Wp8.PhoneInfo
{
    using Nokia.Murzim.Ncsd;

    [Wp8Contract]
    public sealed class ReadBluetoothMacQuery : Query.Query<string>
    {
        [Dependency]
        internal Nokia.CareSuite.ProductAdaptation.IMurzimNcsd MurzimNcsd;

        protected override string ExecuteCore()
        {
            IMurzimNcsd murzimNcsd = null;

            try
            {
                // The type is fully qualified because the injected field is also named MurzimNcsd
                // and would otherwise be found first.
                murzimNcsd = Nokia.Murzim.Ncsd.MurzimNcsd.CreateInstance(MurzimNcsd.GetConnection());
                murzimNcsd.Initialize();

                return murzimNcsd.ReadBtId();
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
