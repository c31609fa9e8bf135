/*
 * Returns the product code read by the UEFI phone-info app. Its wrapper is created on the injected
 * UEFI connection, initialized before the read, and released in a finally block even if the read
 * throws.
 */
using Nokia.Antares.Query;
using Nokia.CareSuite.ProductAdaptation;


namespace Nokia.Antares.Wp8.SwUpdate
{
    [Wp8Contract]
    public sealed class ReadProductCodeFromPhoneInfoAppQuery : Query<string>
    {
        [Dependency]
        internal IMurzimUefi Uefi;

        protected override string ExecuteCore()
        {
            Murzim.Uefi.PhoneInfoApp.IMurzimPhoneInfoApp uefiPhone = null;

            try
            {
                uefiPhone = Murzim.Uefi.PhoneInfoApp.MurzimPhoneInfoApp.CreateInstance(Uefi.GetConnection());
                uefiPhone.Initialize();
                return uefiPhone.ReadProductCode();
            }
            finally
            {
                if (uefiPhone != null)
                {
                    uefiPhone.Release();
                }
            }
        }
    }
}
