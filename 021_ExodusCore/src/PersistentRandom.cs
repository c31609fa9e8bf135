using System.Security.Cryptography;
using Exodus.Core.Helpers;
using Microsoft.Win32;

namespace Exodus.Core
{
    /// <summary>
    /// The random part of the PC computer ID. It is made once and kept in the registry, so the ID
    /// stays the same across runs; a deactivation replaces it with the one of the new licence.
    /// </summary>
    internal class PersistentRandom
    {
        private const string PersistentRandomRegistryValueName = "PersistentRandom";

        private PersistentRandom(byte[] persistentBytes)
        {
            PersistentBytes = persistentBytes;
        }

        public byte[] PersistentBytes { get; private set; }

        public static PersistentRandom Load()
        {
            object value;
            if (RegistryHelper.TryGetRegValue(Registry.CurrentUser, RegistryHelper.ExodusRegistryKeyName, PersistentRandomRegistryValueName, out value)
                && value is byte[] && ((byte[])value).Length == V4LicensingConsts.PERSISTENT_RANDOM_LENGTH)
            {
                return new PersistentRandom((byte[])value);
            }

            byte[] bytes = new byte[V4LicensingConsts.PERSISTENT_RANDOM_LENGTH];
            using (var generator = new RNGCryptoServiceProvider())
            {
                generator.GetBytes(bytes);
            }
            SaveToRegistry(bytes);
            return new PersistentRandom(bytes);
        }

        public static void SaveToRegistry(byte[] persistentBytes)
        {
            RegistryHelper.SetRegistryValue(Registry.CurrentUser, RegistryHelper.ExodusRegistryKeyName, PersistentRandomRegistryValueName, persistentBytes);
        }
    }
}
