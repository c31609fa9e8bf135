/*
 * An application user: the name, a salted PBKDF2 hash of the password (the password itself is
 * never kept) and the names of the permissions the user is granted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace Zalvetor.UFEDPermissionManager.DataObjects
{
    public class User
    {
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
            var salt = PasswordHashing.NewSalt();
            PasswordSalt = Convert.ToBase64String(salt);
            PasswordHash = Convert.ToBase64String(PasswordHashing.Hash(password, salt));
        }

        public bool IsPasswordValid(string password)
        {
            if (string.IsNullOrEmpty(PasswordHash) || string.IsNullOrEmpty(PasswordSalt))
            {
                return false;
            }
            return PasswordHashing.Matches(password, Convert.FromBase64String(PasswordSalt), Convert.FromBase64String(PasswordHash));
        }
    }
}
