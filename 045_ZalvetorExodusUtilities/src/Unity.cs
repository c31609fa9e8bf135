/*
 * The program's one dependency-injection container: parts register their services on
 * Unity.Instance at start and resolve them from it later.
 */
using Microsoft.Practices.Unity;

namespace Zalvetor.Exodus.Utilities
{
    public static class Unity
    {
        private static readonly IUnityContainer _instance = new UnityContainer();

        public static IUnityContainer Instance
        {
            get { return _instance; }
        }
    }
}
