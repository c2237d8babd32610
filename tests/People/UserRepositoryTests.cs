/*
 * Tests user storage through DbRepositry and the user list that PeopleMediator serves, over the
 * database TestDatabase.Prepare sets up. One case inserts a user, reads it back, updates it and
 * deletes it. The other checks the seeded admin user and its role, and that role names and labels
 * follow a language switch through InfMediator.
 */
using System.Linq;
using Infrastructure;
using Module.People;
using Module.People.Models;
using Module.People.Repository;
using Xunit;

namespace Tests.People
{
    public class UserRepositoryTests
    {
        public UserRepositoryTests()
        {
            // xUnit creates a new instance for each test, so Prepare runs before every test.
            TestDatabase.Prepare();
        }

        [Fact]
        public void InsertedUserIsListedChangedAndDeleted()
        {
            var repository = new DbRepositry();
            var user = new User { LoginName = "operator", UserName = "Op", Password = "secret", RoleId = 2 };

            int id = repository.InsertUser(user);

            // The repository hands back the new row's id, which must be positive.
            Assert.True(id > 0);
            var stored = repository.GetUsers().Single(u => u.UserId == id);
            Assert.Equal("operator", stored.LoginName);
            Assert.Equal("secret", stored.Password);
            Assert.Equal(2, stored.RoleId);

            user.UserId = id;
            user.Password = "changed";
            user.IsRememberPWD = true;
            // UpdateUser and DeleteUser return the number of rows they touched, here the one row
            // with this id.
            Assert.Equal(1, repository.UpdateUser(user));
            stored = repository.GetUsers().Single(u => u.UserId == id);
            Assert.Equal("changed", stored.Password);
            Assert.True(stored.IsRememberPWD);

            Assert.Equal(1, repository.DeleteUser(id));
            Assert.DoesNotContain(repository.GetUsers(), u => u.UserId == id);
        }

        [Fact]
        public void MediatorGivesEachUserItsRoleAndRenamesRolesWithTheLanguage()
        {
            var admin = PeopleMediator.Instance.Users.Single(u => u.LoginName == "admin");
            Assert.Equal("admin", admin.Password);
            Assert.Equal(1, admin.RoleId);
            Assert.Equal("管理员", admin.Role.RoleName);
            try
            {
                // The admin object was fetched before the switch, so its Role must reflect the new
                // language without being fetched again.
                InfMediator.Instance.LanguageChange("en");
                Assert.Equal("Administrator", admin.Role.RoleName);
                Assert.Equal("Unlock", PeopleLang.Instance.UnLockLabel);
            }
            finally
            {
                // Switching back in finally leaves zh-Hans for other tests that read the same
                // singletons, even when an assertion fails.
                InfMediator.Instance.LanguageChange("zh-Hans");
            }
        }
    }
}
