/*
 * Declares one step that configures a Unity dependency container.
 */
using Microsoft.Practices.Unity;

namespace Zalvetor.Exodus.Devices
{
    public interface IDevicesConfigurator
    {
        void Configure(IUnityContainer unity);
    }
}
