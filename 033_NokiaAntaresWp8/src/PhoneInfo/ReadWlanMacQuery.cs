/*
 * Reads the device's WLAN MAC address list through an NCSD wrapper and returns it as one string.
 * The wrapper is released afterwards whether or not the read succeeded.
 */
using System.Collections.Generic;
using Nokia.Antares.Query;
using Nokia.CareSuite.ProductAdaptation;

namespace Nokia.Antares.Wp8.PhoneInfo
{
    [Wp8Contract]
    public sealed class ReadWlanMacQuery : Query<string>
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
                IList<string> wlanMacAddress = ncsd.ReadWlanMacAddress();

                // Entries are joined with single spaces, so two addresses A and B give "A B", and
                // an empty list gives an empty string.
                return string.Join(" ", wlanMacAddress);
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
