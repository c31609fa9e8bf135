/*
 * The users of the users-management module, kept in an XML file: names, roles, whether a password
 * is required and a salted PBKDF2 hash of the password (never the password). Each save first
 * keeps the previous file as a backup, so a failed write is recovered from it at the next start;
 * with neither file readable the store is reset to a single administrator who needs no password.
 * The UserData handed out never carry the stored hash.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Zalvetor.UFEDPermissionManager.DataObjects;

namespace Exodus.Core.UsersManagement.Dal
{
    public class UsersRepository
    {
        public const string DefaultAdminUserName = "admin";

        private static readonly XmlSerializer Serializer = new XmlSerializer(typeof(List<StoredUser>), new XmlRootAttribute("Users"));
        private static UsersRepository _instance;

        private List<StoredUser> _users = new List<StoredUser>();

        public class StoredUser
        {
            [XmlAttribute] public string UserName { get; set; }
            [XmlAttribute] public Role Role { get; set; }
            [XmlAttribute] public bool PasswordRequired { get; set; }
            [XmlAttribute] public string FirstName { get; set; }
            [XmlAttribute] public string LastName { get; set; }
            [XmlAttribute] public string PasswordHash { get; set; }
        }

        public UsersRepository()
        {
            StorePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Exodus", "Users.xml");
            State = RepositoryStates.NotInitialized;
        }

        public static UsersRepository Instance
        {
            get { return _instance ?? (_instance = new UsersRepository()); }
        }

        public string StorePath { get; set; }

        public RepositoryStates State { get; private set; }

        private string BackupPath
        {
            get { return StorePath + ".bak"; }
        }

        public RepositoryStates Initialize()
        {
            List<StoredUser> users;
            if (TryLoad(StorePath, out users))
            {
                _users = users;
                State = RepositoryStates.Valid;
            }
            else if (TryLoad(BackupPath, out users))
            {
                _users = users;
                Save();
                State = RepositoryStates.RecoveredFromBackup;
            }
            else
            {
                _users = new List<StoredUser> { new StoredUser { UserName = DefaultAdminUserName, Role = Role.Admin, PasswordRequired = false } };
                Save();
                State = RepositoryStates.RestoredToDefault;
            }
            return State;
        }

        public IEnumerable<UserData> GetAllUsers()
        {
            return _users.Select(ToUserData).ToList();
        }

        public UserData GetUser(string userName)
        {
            var user = Find(userName);
            return user == null ? null : ToUserData(user);
        }

        public bool UserExists(string userName)
        {
            return Find(userName) != null;
        }

        public bool IsAdmin(string userName)
        {
            var user = Find(userName);
            return user != null && user.Role == Role.Admin;
        }

        public void CreateUser(UserData userData)
        {
            if (UserExists(userData.UserName))
            {
                throw new ArgumentException("User already exists: " + userData.UserName);
            }
            var user = new StoredUser { UserName = userData.UserName };
            Copy(userData, user);
            _users.Add(user);
            Save();
        }

        /// <summary>The stored password stays unless userData's was set.</summary>
        public void UpdateUser(string userName, UserData userData)
        {
            var user = Find(userName);
            if (user == null)
            {
                throw new ArgumentException("No such user: " + userName);
            }
            user.UserName = userData.UserName;
            Copy(userData, user);
            Save();
        }

        public void DeleteUser(string userName)
        {
            _users.RemoveAll(u => string.Equals(u.UserName, userName, StringComparison.OrdinalIgnoreCase));
            Save();
        }

        /// <summary>A user who needs no password is let in whatever the password.</summary>
        public bool TryAuthenticate(string userName, string password, out UserData userData)
        {
            userData = null;
            var user = Find(userName);
            if (user == null || (user.PasswordRequired && !IsPasswordValid(password, user.PasswordHash)))
            {
                return false;
            }
            userData = ToUserData(user);
            return true;
        }

        /// <summary>A new random salt and the PBKDF2 hash of the password with it, as "salt:hash" in Base64.</summary>
        public static string GetPasswordHash(string password)
        {
            var salt = PasswordHashing.NewSalt();
            return Convert.ToBase64String(salt) + ":" + Convert.ToBase64String(PasswordHashing.Hash(password, salt));
        }

        private static bool IsPasswordValid(string password, string storedHash)
        {
            var parts = (storedHash ?? string.Empty).Split(':');
            if (parts.Length != 2)
            {
                return false;
            }
            return PasswordHashing.Matches(password, Convert.FromBase64String(parts[0]), Convert.FromBase64String(parts[1]));
        }

        private static void Copy(UserData from, StoredUser to)
        {
            to.Role = from.Role;
            to.PasswordRequired = from.PasswordRequired;
            to.FirstName = from.FirstName;
            to.LastName = from.LastName;
            if (from.PasswordChanged)
            {
                to.PasswordHash = from.PasswordHash;
            }
        }

        private static UserData ToUserData(StoredUser user)
        {
            return new UserData
            {
                UserName = user.UserName,
                Role = user.Role,
                PasswordRequired = user.PasswordRequired,
                FirstName = user.FirstName,
                LastName = user.LastName
            };
        }

        private StoredUser Find(string userName)
        {
            return _users.FirstOrDefault(u => string.Equals(u.UserName, userName, StringComparison.OrdinalIgnoreCase));
        }

        private static bool TryLoad(string path, out List<StoredUser> users)
        {
            users = null;
            try
            {
                if (!File.Exists(path))
                {
                    return false;
                }
                using (var stream = File.OpenRead(path))
                {
                    users = (List<StoredUser>)Serializer.Deserialize(stream);
                }
                return users != null;
            }
            catch (InvalidOperationException)
            {
                return false;
            }
        }

        private void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(StorePath));
            string temporary = StorePath + ".tmp";
            using (var stream = File.Create(temporary))
            {
                Serializer.Serialize(stream, _users);
            }
            if (File.Exists(StorePath))
            {
                File.Copy(StorePath, BackupPath, true);
                File.Delete(StorePath);
            }
            File.Move(temporary, StorePath);
        }
    }
}
