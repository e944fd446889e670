/*
 * Drives Privilege and Role from GardeTro.Security through create, read, list, update and delete,
 * each object carrying an ActionUserId and returning a Response. The NewPrivilege and NewRole
 * helpers are also used by other test classes, so roles there are built from privileges created
 * first. The tests pin down rules kept by those classes: a create with an empty field or no
 * privileges fails with a message, an update replaces a role's privilege set, a failed update
 * keeps the old set, and a role held by a user cannot be deleted.
 */
using System.Collections.Generic;
using System.Linq;
using GardeTro.Common;
using GardeTro.Security;
using Xunit;

namespace GardeTro.Tests
{
    public class PrivilegeTests
    {
        /// <summary>
        /// Creates an application-type privilege and returns the same object; callers read Id from
        /// it afterwards, so Create must fill it in.
        /// </summary>
        internal static Privilege NewPrivilege()
        {
            Privilege privilege = new Privilege { Description = Db.Unique("Edit classifieds"), ToolTip = "Edits boats", Type = PrivilegeType.Application, ActionUserId = 1 };
            Assert.Equal(Response.Success, privilege.Create());
            return privilege;
        }

        [Fact]
        public void PrivilegeIsCreatedReadListedUpdatedAndDeleted()
        {
            Privilege privilege = NewPrivilege();

            Privilege read = new Privilege();
            // Read fills the object it is called on, so a fresh Privilege shows the values came
            // back from storage.
            Assert.Equal(Response.Success, read.Read((int)privilege.Id, 1));
            Assert.Equal(privilege.Description, read.Description);
            Assert.Equal(PrivilegeType.Application, read.Type);
            // Create writes one log row whose message contains the new ID; exactly one such row is
            // expected.
            Assert.Equal(1, Db.Query("SELECT * FROM tblLogs WHERE fldMessage = 'Privilege " + privilege.Id + " Created'").Rows.Count);

            read.Description = Db.Unique("Publish news");
            read.Type = PrivilegeType.User;
            Assert.Equal(Response.Success, read.Update());
            Privilege list = new Privilege();
            // ReadList fills the Privileges collection of the object; Single fails if the updated
            // privilege is missing or listed twice.
            Assert.Equal(Response.Success, list.ReadList(1));
            Privilege listed = list.Privileges.Single(p => p.Id == privilege.Id);
            Assert.Equal(read.Description, listed.Description);
            Assert.Equal(PrivilegeType.User, listed.Type);

            Assert.Equal(Response.Success, read.Delete((int)privilege.Id, 1));
            // Reading a deleted ID returns Failure rather than an empty result.
            Assert.Equal(Response.Failure, new Privilege().Read((int)privilege.Id, 1));
        }

        [Fact]
        public void CreateWithAMissingFieldIsRefused()
        {
            // An empty ToolTip counts as missing, so Create fails with a message and leaves Id
            // null.
            Privilege privilege = new Privilege { Description = Db.Unique("No tooltip"), ToolTip = "", Type = PrivilegeType.User, ActionUserId = 1 };

            Assert.Equal(Response.Failure, privilege.Create());
            Assert.Contains("Failed to set one or more", privilege.ResponseMessage);
            Assert.Null(privilege.Id);
        }
    }

    public class RoleTests
    {
        /// <summary>
        /// The privileges passed are copied into a new list; with none the create fails, as the
        /// last test shows.
        /// </summary>
        internal static Role NewRole(params Privilege[] privileges)
        {
            Role role = new Role { Description = Db.Unique("Harbour master"), ActionUserId = 1, Privileges = new List<Privilege>(privileges) };
            Assert.Equal(Response.Success, role.Create());
            return role;
        }

        [Fact]
        public void RoleIsCreatedWithPrivilegesReadBackAndListedBothWays()
        {
            Privilege first = PrivilegeTests.NewPrivilege(), second = PrivilegeTests.NewPrivilege();
            Role role = NewRole(first, second);

            Role read = new Role();
            Assert.Equal(Response.Success, read.Read((int)role.Id, 1));
            Assert.Equal(role.Description, read.Description);
            // IDs are sorted so the check does not depend on the order Read returns them; the
            // expected array then relies on first getting a smaller ID than second.
            Assert.Equal(new[] { first.Id, second.Id }, read.Privileges.Select(p => p.Id).OrderBy(i => i));
            // ReturnList returns a collection directly, while ReadList fills Roles on the object;
            // both forms are checked.
            Assert.Equal(role.Description, new Role().ReturnList(1).Single(r => r.Id == role.Id).Description);
            Role list = new Role();
            Assert.Equal(Response.Success, list.ReadList(1));
            Assert.Contains(list.Roles, r => r.Id == role.Id && r.Description == role.Description);
        }

        [Fact]
        public void UpdateReplacesTheRolesPrivileges()
        {
            Privilege first = PrivilegeTests.NewPrivilege(), second = PrivilegeTests.NewPrivilege();
            Role role = NewRole(first);

            role.Description = Db.Unique("Dock hand");
            // Assigning a new list replaces the set, and Update must drop the first privilege
            // rather than add the second to it.
            role.Privileges = new List<Privilege> { second };
            Assert.Equal(Response.Success, role.Update());

            Role read = new Role();
            Assert.Equal(Response.Success, read.Read((int)role.Id, 1));
            Assert.Equal(role.Description, read.Description);
            Assert.Equal(new[] { second.Id }, read.Privileges.Select(p => p.Id));

            // A 101-character description makes Update fail, and the read below shows the
            // privilege change sent in the same call was not kept either, so the two writes
            // succeed or fail together.
            read.Description = new string('d', 101);
            read.Privileges = new List<Privilege> { first };
            Assert.Equal(Response.Failure, read.Update());
            Role kept = new Role();
            Assert.Equal(Response.Success, kept.Read((int)role.Id, 1));
            Assert.Equal(new[] { second.Id }, kept.Privileges.Select(p => p.Id));
        }

        [Fact]
        public void DeleteIsRefusedWhileAUserHoldsTheRole()
        {
            Role held = NewRole(PrivilegeTests.NewPrivilege());
            Role free = NewRole(PrivilegeTests.NewPrivilege());
            // Giving a user the held role is what blocks its delete.
            UserTests.NewUser(held);

            // The refused delete leaves the role readable, while the free role disappears from
            // both Read and ReturnList.
            Assert.Equal(Response.Failure, held.Delete((int)held.Id, 1));
            Assert.Equal(Response.Success, new Role().Read((int)held.Id, 1));
            Assert.Equal(Response.Success, free.Delete((int)free.Id, 1));
            Assert.Equal(Response.Failure, new Role().Read((int)free.Id, 1));
            Assert.DoesNotContain(new Role().ReturnList(1), r => r.Id == free.Id);
        }

        [Fact]
        public void CreateWithoutPrivilegesIsRefused()
        {
            Role role = new Role { Description = Db.Unique("Empty"), ActionUserId = 1 };

            // With Privileges left unset, Create fails with the same message as a missing field.
            Assert.Equal(Response.Failure, role.Create());
            Assert.Contains("Failed to set one or more", role.ResponseMessage);
        }
    }
}
