using System.Net.NetworkInformation;

namespace Exodus.MCDClient
{
    public class NetworkHelper
    {
        public static bool NetworkAvailable()
        {
            bool res = NetworkInterface.GetIsNetworkAvailable();
            return res;
        }
    }
}
