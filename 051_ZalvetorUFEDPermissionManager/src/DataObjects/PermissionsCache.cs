/*
 * A user's permissions, one property per permission the application checks. A permission is
 * allowed when its name is among the user's granted permission names.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Zalvetor.UFEDPermissionManager.DataObjects
{
    public class Permission
    {
        public Permission(string name, bool isAllowed)
        {
            Name = name;
            IsAllowed = isAllowed;
        }

        public string Name { get; private set; }

        public bool IsAllowed { get; private set; }
    }

    public class PermissionsCache
    {
        private readonly HashSet<string> _allowed;

        public PermissionsCache(IEnumerable<string> allowedPermissions)
        {
            _allowed = new HashSet<string>(allowedPermissions ?? Enumerable.Empty<string>());
        }

        /// <summary>The names of every permission below.</summary>
        public static IEnumerable<string> AllPermissionNames
        {
            get
            {
                return typeof(PermissionsCache).GetProperties()
                    .Where(p => p.PropertyType == typeof(Permission))
                    .Select(p => p.Name);
            }
        }

        private Permission Get([CallerMemberName] string name = null)
        {
            return new Permission(name, _allowed.Contains(name));
        }

        public Permission ExtractionLocation_PC { get { return Get(); } }
        public Permission ExtractionLocation_LocalFolder { get { return Get(); } }
        public Permission ExtractionLocation_RemovableDrive { get { return Get(); } }

        public Permission PasswordExtraction_DisplayOnly { get { return Get(); } }
        public Permission PasswordExtraction_LocalDrive { get { return Get(); } }
        public Permission PasswordExtraction_RemovableDrive { get { return Get(); } }

        public Permission LogicalExtractionContentType_Pictures { get { return Get(); } }
        public Permission LogicalExtractionContentType_Ringtones { get { return Get(); } }
        public Permission LogicalExtractionContentType_AudioMusic { get { return Get(); } }
        public Permission LogicalExtractionContentType_Videos { get { return Get(); } }
        public Permission LogicalExtractionContentType_Phonebook { get { return Get(); } }
        public Permission LogicalExtractionContentType_SMS { get { return Get(); } }
        public Permission LogicalExtractionContentType_CallLogs { get { return Get(); } }
        public Permission LogicalExtractionContentType_Calendar { get { return Get(); } }
        public Permission LogicalExtractionContentType_MMS { get { return Get(); } }
        public Permission LogicalExtractionContentType_Email { get { return Get(); } }
        public Permission LogicalExtractionContentType_InstantMessaging { get { return Get(); } }
        public Permission LogicalExtractionContentType_ApplicationData { get { return Get(); } }
        public Permission LogicalExtractionContentType_UserDictionary { get { return Get(); } }
        public Permission LogicalExtractionContentType_BrowsingData { get { return Get(); } }
        public Permission LogicalExtractionContentType_Multimedia { get { return Get(); } }

        public Permission SIMDataExtraction_SIMCard { get { return Get(); } }
        public Permission SIMDataExtraction_IdenSIM { get { return Get(); } }
    }
}
