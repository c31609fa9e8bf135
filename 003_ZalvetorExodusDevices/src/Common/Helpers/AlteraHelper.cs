/*
 * Reports a PC box Altera only when GenesisAltera says it is both not fake and a PC box.
 */
using GenesisAlteraLib;

namespace Zalvetor.Exodus.Devices.Common.Helpers
{
    internal class AlteraHelper : IAlteraHelper
    {
        public bool IsPcBoxAlteraConnected()
        {
            return (!GenesisAltera.IsFake() && GenesisAltera.IsPcBox());
        }
    }
}
