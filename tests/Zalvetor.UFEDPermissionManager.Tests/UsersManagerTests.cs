using System;
using System.IO;
using System.Linq;
using Zalvetor.UFEDPermissionManager.DAL;
using Zalvetor.UFEDPermissionManager.DataObjects;
using Zalvetor.UFEDPermissionManager.Managers;
using Xunit;

namespace Zalvetor.UFEDPermissionManager.Tests
{
    public class UsersManagerTests : IDisposable
    {
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "users-tests-" + Guid.NewGuid());

        public UsersManagerTests()
        {
            DataProvider.StorePath = Path.Combine(_folder, "Users.xml");
        }

        public void Dispose()
        {
            if (Directory.Exists(_folder))
            {
                Directory.Delete(_folder, true);
            }
        }

        [Fact]
        public void CreatedUserLogsInWithTheRightPasswordOnlyAndGetsItsPermissions()
        {
            Assert.False(UsersManager.AnyApplicationUsersExist);

            var user = new User { UserName = "analyst" };
            user.AllowedPermissions.Add("ExtractionLocation_PC");
            user.SetPassword("s3cret!");
            DataProvider.SaveUsers(new[] { user });

            Assert.True(UsersManager.AnyApplicationUsersExist);
            Assert.DoesNotContain("s3cret!", File.ReadAllText(DataProvider.StorePath));

            Assert.False(UsersManager.Login("analyst", "wrong"));
            Assert.False(UsersManager.Login("nobody", "s3cret!"));

            Assert.True(UsersManager.Login("Analyst", "s3cret!"));
            Assert.True(UsersManager.IsLoggedIn);
            Assert.True(UsersManager.Current.PermissionsCache.ExtractionLocation_PC.IsAllowed);
            Assert.False(UsersManager.Current.PermissionsCache.ExtractionLocation_LocalFolder.IsAllowed);
        }

        [Fact]
        public void LoginWithoutUsersAllowsEverything()
        {
            UsersManager.Login();

            var cache = UsersManager.Current.PermissionsCache;
            Assert.True(typeof(PermissionsCache).GetProperties().Where(p => p.PropertyType == typeof(Permission))
                .All(p => ((Permission)p.GetValue(cache)).IsAllowed));
        }
    }
}
