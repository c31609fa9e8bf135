/*
 * An application user: the name, a salted PBKDF2 hash of the password (the password itself is
 * never kept) and the names of the permissions the user is granted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Xml.Serialization;

namespace Zalvetor.UFEDPermissionManager.DataObjects
{
    public class User
    {
        private const int SaltSize = 16;
        private const int HashSize = 32;
        private const int Iterations = 10000;

        private PermissionsCache _permissionsCache;

        public User()
        {
            AllowedPermissions = new List<string>();
        }

        [XmlAttribute]
        public string UserName { get; set; }

        /// <summary>Base64 PBKDF2 hash of the password with <see cref="PasswordSalt"/>.</summary>
        [XmlAttribute]
        public string PasswordHash { get; set; }

        [XmlAttribute]
        public string PasswordSalt { get; set; }

        [XmlArrayItem("Permission")]
        public List<string> AllowedPermissions { get; set; }

        [XmlIgnore]
        public PermissionsCache PermissionsCache
        {
            get { return _permissionsCache ?? (_permissionsCache = new PermissionsCache(AllowedPermissions)); }
        }

        public void SetPassword(string password)
        {
            var salt = new byte[SaltSize];
            using (var random = RandomNumberGenerator.Create())
            {
                random.GetBytes(salt);
            }
            PasswordSalt = Convert.ToBase64String(salt);
            PasswordHash = Convert.ToBase64String(Hash(password, salt));
        }

        public bool IsPasswordValid(string password)
        {
            if (string.IsNullOrEmpty(PasswordHash) || string.IsNullOrEmpty(PasswordSalt))
            {
                return false;
            }
            var expected = Convert.FromBase64String(PasswordHash);
            var actual = Hash(password ?? string.Empty, Convert.FromBase64String(PasswordSalt));
            // Compares every byte, so the time taken tells nothing of where a wrong password differs.
            int difference = expected.Length ^ actual.Length;
            for (int i = 0; i < Math.Min(expected.Length, actual.Length); i++)
            {
                difference |= expected[i] ^ actual[i];
            }
            return difference == 0;
        }

        private static byte[] Hash(string password, byte[] salt)
        {
            using (var pbkdf2 = new Rfc2898DeriveBytes(password, salt, Iterations))
            {
                return pbkdf2.GetBytes(HashSize);
            }
        }
    }
}
