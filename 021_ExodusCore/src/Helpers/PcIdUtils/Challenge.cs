using System;
using System.Linq;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Text;

namespace Exodus.Core.Helpers.PcIdUtils
{
    /// <summary>
    /// The PC computer ID: the persistent random followed by a hash of the machine's hardware
    /// (machine name and network adapter addresses); as text it is Base32.
    /// </summary>
    internal class Challenge
    {
        private readonly byte[] _bytes;

        private Challenge(byte[] bytes)
        {
            _bytes = bytes;
        }

        public static Challenge Create()
        {
            byte[] random = PersistentRandom.Load().PersistentBytes;
            byte[] hardwareID = GetHardwareID();
            byte[] bytes = new byte[V4LicensingConsts.DEVICE_ID_LENGTH];
            Array.Copy(random, 0, bytes, 0, random.Length);
            Array.Copy(hardwareID, 0, bytes, random.Length, bytes.Length - random.Length);
            return new Challenge(bytes);
        }

        public byte[] AsBytes { get { return (byte[])_bytes.Clone(); } }

        public string AsString { get { return Base32.Encode(_bytes); } }

        private static byte[] GetHardwareID()
        {
            var identity = new StringBuilder(Environment.MachineName);
            try
            {
                var addresses = NetworkInterface.GetAllNetworkInterfaces()
                    .Where(adapter => adapter.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                    .Select(adapter => adapter.GetPhysicalAddress().ToString())
                    .Where(address => address.Length > 0)
                    .OrderBy(address => address);
                foreach (var address in addresses)
                {
                    identity.Append(address);
                }
            }
            catch (NetworkInformationException)
            {
                // The machine name alone identifies the hardware then.
            }
            using (var sha1 = SHA1.Create())
            {
                return sha1.ComputeHash(Encoding.UTF8.GetBytes(identity.ToString()));
            }
        }
    }
}
