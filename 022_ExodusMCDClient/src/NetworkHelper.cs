/*
 * Wraps the framework check of whether any network connection is available.
 */
using System.Net.NetworkInformation;

namespace Exodus.MCDClient
{
    public class NetworkHelper
    {
        public static bool NetworkAvailable()
        {
            return NetworkInterface.GetIsNetworkAvailable();
        }
    }
}
