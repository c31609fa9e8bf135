/*
 * The environments that the update server publishes packages for.
 */
namespace Zalvetor.Updater.Common
{
    public enum UpdaterProcessType
    {
        Production,
        PreProduction,
        Test
    }
}
