/*
 * Looks up a phone model for a family, key, side and transfer type through the connector data
 * source. Region, customer and the side's default operator are filled in from GenesisSettings.
 */
using Exodus.Configuration;
using Exodus.Types;

namespace Exodus.Core.Helpers
{
    public class PhoneModelRepository : IPhoneModelRepository
    {
        public IPhoneModel GetModel(IPhoneFamily family, int autoPK, Side side, TransferType transferType)
        {
            // Trace.Fail sends a failure message to the trace listeners on every call; the lookup
            // then goes on unless a listener stops it.
            System.Diagnostics.Trace.Fail("I Think this code is unused");

            return Exodus.Connector.DataSource.GetModel(family,
                                                        autoPK,
                                                        GenesisSettings.Region,
                                                        GenesisSettings.GetDefaultOperatorBySide(side),
                                                        GenesisSettings.Customer,
                                                        side,
                                                        transferType);
        }
    }
}
