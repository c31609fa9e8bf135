/*
 * Declares a single yes-or-no check for whether a PC box Altera is connected.
 */
namespace Zalvetor.Exodus.Devices.Common.Helpers
{
    public interface IAlteraHelper
    {
        bool IsPcBoxAlteraConnected();
    }
}
