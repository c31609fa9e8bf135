/*
 * The users store: an XML file of users (names, password hashes and granted permissions),
 * by default Users.xml under the machine's common application data.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Zalvetor.UFEDPermissionManager.DataObjects;

namespace Zalvetor.UFEDPermissionManager.DAL
{
    public static class DataProvider
    {
        private static readonly XmlSerializer Serializer = new XmlSerializer(typeof(List<User>), new XmlRootAttribute("Users"));

        static DataProvider()
        {
            StorePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                "Zalvetor", "UFEDPermissionManager", "Users.xml");
        }

        public static string StorePath { get; set; }

        /// <summary>The stored users; none when there is no store yet.</summary>
        public static IEnumerable<User> GetUsers()
        {
            return File.Exists(StorePath) ? LoadUsers(StorePath) : new List<User>();
        }

        public static List<User> LoadUsers(string path)
        {
            using (var stream = File.OpenRead(path))
            {
                return (List<User>)Serializer.Deserialize(stream);
            }
        }

        /// <summary>Replaces the stored users.</summary>
        public static void SaveUsers(IEnumerable<User> users)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(StorePath));
            string temporary = StorePath + ".tmp";
            using (var stream = File.Create(temporary))
            {
                Serializer.Serialize(stream, users.ToList());
            }
            if (File.Exists(StorePath))
            {
                File.Delete(StorePath);
            }
            File.Move(temporary, StorePath);
        }
    }
}
