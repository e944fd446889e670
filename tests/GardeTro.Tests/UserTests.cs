/*
 * Tests User from GardeTro.Security against the database: create, read by ID and by user name,
 * demographic reads, listing and search with activation state, update, delete and the LogIn
 * outcomes. NewUser builds a fresh privilege and role for each user unless a role is passed in.
 * Several tests write tblUsers columns directly with SQL, such as demographic fields or an old
 * last-entered time, and then check what User reads or decides from them. Active is a one-letter
 * code from Read but a word from ReturnList and ReturnSearch.
 */
using System;
using System.Data;
using System.Linq;
using GardeTro.Common;
using GardeTro.DAL;
using GardeTro.Log;
using GardeTro.Security;
using Xunit;

namespace GardeTro.Tests
{
    public class UserTests
    {
        /// <summary>
        /// The password is always the same short value, which the log-in tests rely on when they
        /// build a second User with only the user name copied.
        /// </summary>
        internal static User NewUser(Role role)
        {
            User user = new User { UserName = Db.Unique("skipper"), Password = "pw", Name = "Luis", LastName = "Rivera", Email = "luis@example.com", ActionUserId = 1, Role = role };
            Assert.Equal(Response.Success, user.Create());
            return user;
        }

        internal static User NewUser()
        {
            return NewUser(RoleTests.NewRole(PrivilegeTests.NewPrivilege()));
        }

        [Fact]
        public void CreatedUserIsReadByIdAndByUserName()
        {
            Role role = RoleTests.NewRole(PrivilegeTests.NewPrivilege());
            User user = NewUser(role);

            User byId = new User();
            Assert.Equal(Response.Success, byId.Read((int)user.Id, 1));
            Assert.Equal(user.UserName, byId.UserName);
            // FullName joins Name and LastName with one space.
            Assert.Equal("Luis Rivera", byId.FullName);
            Assert.Equal("A", byId.Active);
            Assert.Equal(role.Description, byId.Role.Description);
            User byName = new User();
            // The upper-cased user name still finds the user, so the lookup by name ignores case.
            Assert.Equal(Response.Success, byName.Read(user.UserName.ToUpperInvariant()));
            Assert.Equal(user.Id, byName.Id);
        }

        [Fact]
        public void ReadDemographicsReadsTheRoleAndEveryDemographicColumn()
        {
            Role role = RoleTests.NewRole(PrivilegeTests.NewPrivilege());
            User user = NewUser(role);
            string strTown = Db.Unique("Culebra");
            int intTownId = Db.Insert("INSERT INTO Municipalities (Name) VALUES ('" + strTown + "')");
            // Demographic columns are set with SQL after create; the mailing municipality points
            // at the row inserted just above, while the physical one is left unset.
            Db.Execute("UPDATE tblUsers SET fldMailingAddress1 = 'PO Box 1', fldMailingAddress2 = 'Suite 2', fldMailingMunicipalityId = " + intTownId +
                ", fldMailingZipCode = '00775', fldPhysicalAddress1 = '3 Bay St', fldPhysicalAddress2 = 'Apt 4', fldPhysicalZipCode = '00776', " +
                "fldBirthDate = '1980-05-17', fldMainPhone = '787-555-0101', fldWorkPhone = '787-555-0102', fldMobilePhone = '787-555-0103', " +
                "fldGender = 'M', fldComments = 'Keeps a sloop' WHERE fldId = " + user.Id);

            User read = new User();
            // ReadDemographics takes no action user argument, and it also fills Role and Email.
            Assert.Equal(Response.Success, read.ReadDemographics((int)user.Id));

            Assert.Equal(role.Description, read.Role.Description);
            Assert.Equal("luis@example.com", read.Email);
            Assert.Equal(new[] { "PO Box 1", "Suite 2", "00775", "3 Bay St", "Apt 4", "00776", "787-555-0101", "787-555-0102", "787-555-0103", "Keeps a sloop" },
                new[] { read.MailingAddress1, read.MailingAddress2, read.MailingZipCode, read.PhysicalAddress1, read.PhysicalAddress2, read.PhysicalZipCode,
                    read.MainPhone, read.WorkPhone, read.MobilePhone, read.Comments });
            Assert.Equal(intTownId, read.MailingMunicipality.Id);
            Assert.Equal(strTown, read.MailingMunicipality.Name);
            // With no physical municipality set, the property stays null instead of holding an
            // empty object.
            Assert.Null(read.PhysicalMunicipality);
            Assert.Equal(new DateTime(1980, 5, 17), read.BirthDate);
            // Gender reads back as a char, not a string.
            Assert.Equal('M', read.Gender);
        }

        [Fact]
        public void ListAndSearchShowActiveAndInactiveUsers()
        {
            User active = NewUser(), inactive = NewUser();
            // Deactivation records the Updated action type on the user row, checked straight from
            // the table.
            Assert.Equal(Response.Success, inactive.Activation(ActivationType.Deactivate, (int)inactive.Id, 1));
            Assert.Equal((int)ActionType.Updated, Db.Query("SELECT fldActionType FROM tblUsers WHERE fldId = " + inactive.Id).Rows[0][0]);

            User lister = new User();
            lister.ReturnList(1);
            var list = lister.ReturnList(1);
            // In the list Active is spelled out as Active or Inactive instead of the one-letter
            // code.
            Assert.Equal("Active", list.Single(u => u.Id == active.Id).Active);
            Assert.Equal("Inactive", list.Single(u => u.Id == inactive.Id).Active);
            // The search term is the user name from its ninth character on, and Single requires it
            // to match only this user.
            DataTable found = new User().ReturnSearch(1, inactive.UserName.Substring(8));
            Assert.Equal("Inactive", found.Rows.Cast<DataRow>().Single()["Active"]);

            Assert.Equal(Response.Success, inactive.Activation(ActivationType.Activate, (int)inactive.Id, 1));
            User read = new User();
            Assert.Equal(Response.Success, read.Read((int)inactive.Id, 1));
            // Activating again brings Read back to the code A.
            Assert.Equal("A", read.Active);
        }

        [Fact]
        public void UpdateChangesTheUserAndDeleteDropsItFromTheList()
        {
            User user = NewUser();
            Role other = RoleTests.NewRole(PrivilegeTests.NewPrivilege());

            user.Name = "Marta";
            user.Email = "marta@example.com";
            user.Role = other;
            Assert.Equal(Response.Success, user.Update());
            User read = new User();
            Assert.Equal(Response.Success, read.Read((int)user.Id, 1));
            Assert.Equal("Marta", read.Name);
            Assert.Equal(other.Id, read.Role.Id);

            // Delete keeps the row: Read still succeeds and shows Active as D, the user drops out
            // of ReturnList, and LogIn with the right password returns Locked.
            Assert.Equal(Response.Success, user.Delete((int)user.Id, 1));
            Assert.Equal(Response.Success, read.Read((int)user.Id, 1));
            Assert.Equal("D", read.Active);
            Assert.DoesNotContain(new User().ReturnList(1), u => u.Id == user.Id);
            Assert.Equal(LogInResponse.Locked, new User { UserName = user.UserName, Password = "pw", LogInTries = 0 }.LogIn());
        }

        [Fact]
        public void DalCreateThatTheDatabaseRefusesReturnsNoId()
        {
            DalSecurity dal = new DalSecurity();
            int intRoleId = (int)RoleTests.NewRole(PrivilegeTests.NewPrivilege()).Id;

            // The DAL create returns a positive ID on success; a 51-character user name is refused
            // and gives 0 instead of an exception.
            Assert.True(dal.UserCreate(Db.Unique("skipper"), "pw", "Luis", "Rivera", "luis@example.com", "A", intRoleId) > 0);
            Assert.Equal(0, dal.UserCreate(new string('s', 51), "pw", "Luis", "Rivera", "luis@example.com", "A", intRoleId));
        }

        [Fact]
        public void CreateWithAMissingFieldFailsWithItsMessage()
        {
            // Email is empty and Role is a new Role with nothing set; Create fails and lists the
            // properties it could not set in ResponseMessage.
            User user = new User { UserName = Db.Unique("nomail"), Password = "pw", Name = "Ana", Email = "", ActionUserId = 1, Role = new Role() };

            Assert.Equal(Response.Failure, user.Create());
            Assert.Contains("Failed to set one or more of the following Properties", user.ResponseMessage);
        }
    }

    public class LogInTests
    {
        /// <summary>
        /// Copies only the user name, uses the password NewUser sets, and passes the try count that
        /// LogIn checks.
        /// </summary>
        static User LoggingIn(User user, int? intTries)
        {
            return new User { UserName = user.UserName, Password = "pw", LogInTries = intTries };
        }

        [Fact]
        public void SuccessMovesLastEnteredAndLogsTheLogIn()
        {
            User user = UserTests.NewUser();
            // Last entered is pushed back ten days with SQL, written in the default DateTime
            // string form, so the check below can tell a successful log-in moved it forward.
            Db.Execute("UPDATE tblUsers SET fldLastEntered = '" + DateTime.Now.AddDays(-10) + "' WHERE fldId = " + user.Id);

            Assert.Equal(LogInResponse.Success, LoggingIn(user, 0).LogIn());

            User read = new User();
            Assert.Equal(Response.Success, read.Read((int)user.Id, 1));
            // Five minutes of slack covers the time between the log-in and this read.
            Assert.True(read.LastEntered > DateTime.Now.AddMinutes(-5));
            // The log-in writes a log row with this user as action user and the Users log type.
            DataTable logs = Db.Query("SELECT fldType FROM tblLogs WHERE fldMessage = 'USER LOGIN.' AND fldActionUserId = " + user.Id);
            Assert.Equal((int)LogType.Users, logs.Rows[0]["fldType"]);
        }

        [Fact]
        public void UnknownUserNameIsNonExistent()
        {
            Assert.Equal(LogInResponse.NonExistent, new User { UserName = Db.Unique("nobody"), Password = "pw", LogInTries = 0 }.LogIn());
        }

        [Fact]
        public void WrongPasswordIsIncorrectPassword()
        {
            User user = UserTests.NewUser();

            Assert.Equal(LogInResponse.IncorrectPassword, new User { UserName = user.UserName, Password = "not pw", LogInTries = 0 }.LogIn());
        }

        [Fact]
        public void TooManyTriesLocksAndDeactivatesTheAccount()
        {
            User user = UserTests.NewUser();

            // Passing 3 tries returns Locked and sets Active to I; a later attempt with 0 tries is
            // still Locked, so the lock is kept on the user row, not in the count.
            Assert.Equal(LogInResponse.Locked, LoggingIn(user, 3).LogIn());

            User read = new User();
            Assert.Equal(Response.Success, read.Read((int)user.Id, 1));
            Assert.Equal("I", read.Active);
            Assert.Equal(LogInResponse.Locked, LoggingIn(user, 0).LogIn());
        }

        [Fact]
        public void AccountNotEnteredForLogInExpirationDaysIsExpired()
        {
            User user = UserTests.NewUser();
            // 91 days without entry gives Expired, while the ten days in the success test do not,
            // so the limit lies between the two.
            Db.Execute("UPDATE tblUsers SET fldLastEntered = '" + DateTime.Now.AddDays(-91) + "' WHERE fldId = " + user.Id);

            Assert.Equal(LogInResponse.Expired, LoggingIn(user, 0).LogIn());
        }

        [Fact]
        public void MissingUserNamePasswordOrTriesIsInsufficientData()
        {
            // An empty user name, an empty password and a null try count each give
            // InsufficientData.
            Assert.Equal(LogInResponse.InsufficientData, new User { UserName = "", Password = "pw", LogInTries = 0 }.LogIn());
            Assert.Equal(LogInResponse.InsufficientData, new User { UserName = "skipper", Password = "", LogInTries = 0 }.LogIn());
            Assert.Equal(LogInResponse.InsufficientData, new User { UserName = "skipper", Password = "pw" }.LogIn());
        }
    }
}
