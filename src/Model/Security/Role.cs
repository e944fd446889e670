/*
 * Represents a security role with a description and a list of privileges, and moves it to and from
 * storage through DalSecurity. Read and ReadList fill this instance's Privileges or Roles lists
 * from returned DataTables. Create and Update first check required properties through Validate,
 * then hand the privilege ids to DalSecurity. Delete passes the ids straight through. Read,
 * ReturnList, ReadList and Delete store the acting user in ActionUserId. Errors are logged under
 * that user and appended to ResponseMessage, which is only ever appended to, so messages from
 * successive calls accumulate.
 */
using System;
using System.Collections.Generic;
using System.Web;
using GardeTro.DAL;
using GardeTro.Log;
using GardeTro.Common;
using System.Data;

namespace GardeTro.Security
{
    public class Role : Maintainable, IDescriptive, IReadableList, IAction
    {
        private string mstrDescription = "";
        /// <summary>
        /// Nullable so that Validate can tell an unset id or acting user from a set one. The
        /// methods cast them to int, which throws if they are still null.
        /// </summary>
        private int? mintRoleID = null;
        private int? mintActionUserId = null;
        /// <summary>
        /// Filled by Read and sent as ids by Create and Update. Read appends to it, so reading
        /// twice into the same instance lists each privilege twice.
        /// </summary>
        private IList<Privilege> mPrivileges = new List<Privilege>();
        /// <summary>
        /// ReturnList and ReadList append to this list rather than replacing it.
        /// </summary>
        private IList<Role> mRoles = new List<Role>();
        private string mstrResponseMessage = "";
        /// <summary>
        /// Holds the last DataTable returned by DalSecurity and stays on the instance between
        /// calls.
        /// </summary>
        private DataTable mdtblResponse = null;
        /// <summary>
        /// Holds the result of RoleCreate, which Create treats as the new role id when it is above
        /// zero.
        /// </summary>
        private int mintResponse = 0;


        public override int? Id
        {
            get { return mintRoleID; }
            set { mintRoleID = value; }
        }
        public string Description
        {
            get { return mstrDescription; }
            set { mstrDescription = value; }
        }
        public IList<Role> Roles
        {
            get { return mRoles; }
            set { mRoles = value; }
        }
        public override int? ActionUserId
        {
            get { return mintActionUserId; }
            set { mintActionUserId = value; }
        }
        public IList<Privilege> Privileges
        {
            get { return mPrivileges; }
            set { mPrivileges = value; }
        }
        /// <summary>
        /// Read-only from outside; inside this class it is only ever appended to, never reset.
        /// </summary>
        public override string ResponseMessage
        {
            get { return mstrResponseMessage; }
        }


        public override Response Read(int intRoleId, int intActionUserId)
        {
            DalSecurity dalSecurity = new DalSecurity();
            Id = intRoleId;
            ActionUserId = intActionUserId;

            try
            {
                // Each row is one privilege of the role, with the role's own description repeated.
                // Zero rows, whether from an unknown role or a role with no privileges, is
                // reported as Failure.
                mdtblResponse = dalSecurity.RoleRead((int)Id, (int)ActionUserId);
                if (mdtblResponse.Rows.Count == 0)
                {
                    mstrResponseMessage += "DalSecurity.RoleRead(int, int) Failed. ";
                    return Response.Failure;
                }
                // The description comes from the first row only. A DBNull in any string or numeric
                // column makes the cast or Convert throw InvalidCastException, which ends in the
                // catch with Failure.
                Description = (string)mdtblResponse.Rows[0]["fldDescription"];
                foreach (DataRow dtrRow in mdtblResponse.Rows)
                {
                    Privilege privilege = new Privilege();
                    privilege.Id = Convert.ToInt32(dtrRow["fldPrivilegeId"]);
                    privilege.Description = (string)dtrRow["fldPrivilegeDescription"];
                    // The stored number is cast straight to PrivilegeType, so a value with no
                    // matching member becomes an unnamed enum value rather than an error.
                    privilege.Type = (PrivilegeType)Convert.ToInt32(dtrRow["fldType"]);
                    privilege.ToolTip = (string)dtrRow["fldTooltip"];
                    privilege.ActionUserId = intActionUserId;
                    Privileges.Add(privilege);
                }
                return Response.Success;
            }
            catch (Exception e)
            {
                Log.LogItem log = new LogItem();
                // The cast to int cannot fail here, because ActionUserId was set from the
                // parameter above.
                log.Create("Error: Role.Read(int, int). " + e.Message, (int)ActionUserId, LogType.Errors);
                log = null;
                mstrResponseMessage += e.Message;
                return Response.Failure;
            }
            finally
            {
                dalSecurity = null;
            }
        }
        /// <summary>
        /// Returns the instance's own Roles list after appending every row, so any earlier contents
        /// stay at the front.
        /// </summary>
        public IList<Role> ReturnList(int intActionUserId)
        {
            DalSecurity dalSecurity = new DalSecurity();
            ActionUserId = intActionUserId;

            try
            {
                mdtblResponse = dalSecurity.RoleReadList((int)ActionUserId);
                if (mdtblResponse.Rows.Count == 0)
                {
                    mstrResponseMessage += "DalSecurity.RoleReadList(int) Failed. ";
                    // An empty list is treated as an error. The parameterless exception goes to
                    // the catch, which logs it and rethrows "Error Loading Roles".
                    throw new ApplicationException();
                }
                foreach (DataRow dtrRow in mdtblResponse.Rows)
                {
                    Role role = new Role();
                    role.Id = Convert.ToInt32(dtrRow["fldId"]);
                    role.Description = (string)dtrRow["fldDescription"];
                    role.ActionUserId = intActionUserId;
                    Roles.Add(role);
                }
                return Roles;
            }
            catch (Exception e)
            {
                Log.LogItem log = new LogItem();
                log.Create("Error: Role.ReturnList(int). " + e.Message, (int)ActionUserId, LogType.Errors);
                log = null;
                mstrResponseMessage += e.Message;
                // Callers receive only this generic message; the details are in the log and in
                // ResponseMessage.
                throw new ApplicationException("Error Loading Roles");
            }
            finally
            {
                dalSecurity = null;
            }
        }
        /// <summary>
        /// Runs the same query and mapping as ReturnList, but reports through a Response and leaves
        /// the result in Roles instead of throwing.
        /// </summary>
        public Response ReadList(int intActionUserId)
        {
            DalSecurity dalSecurity = new DalSecurity();
            ActionUserId = intActionUserId;

            try
            {
                mdtblResponse = dalSecurity.RoleReadList((int)ActionUserId);
                if (mdtblResponse.Rows.Count == 0)
                {
                    mstrResponseMessage += "DalSecurity.RoleReadList(int) Failed. ";
                    throw new ApplicationException();
                }
                foreach (DataRow dtrRow in mdtblResponse.Rows)
                {
                    Role role = new Role();
                    role.Id = Convert.ToInt32(dtrRow["FLDID"]);
                    role.Description = (string)dtrRow["FLDDESCRIPTION"];
                    role.ActionUserId = intActionUserId;
                    Roles.Add(role);
                }
                return Response.Success;
            }
            catch (Exception e)
            {
                Log.LogItem log = new LogItem();
                log.Create("Error: Role.ReadList(int). " + e.Message, (int)ActionUserId, LogType.Errors);
                log = null;
                mstrResponseMessage += e.Message;
                return Response.Failure;
            }
            finally
            {
                dalSecurity = null;
            }
        }
        public override Response Create()
        {
            IList<int> intPrivileges = new List<int>();
            DalSecurity dalSecurity = new DalSecurity();

            // A validation failure skips the DalSecurity call entirely and only appends the
            // message below.
            if (Validate(Validations.Create) == Response.Success)
            {
                try
                {
                    foreach (Privilege privilege in Privileges)
                    {
                        // Only privilege ids are sent. A privilege with a null Id makes this cast
                        // throw, and that error is caught and logged.
                        intPrivileges.Add((int)privilege.Id);
                    }
                    mintResponse = dalSecurity.RoleCreate(Description, intPrivileges, (int)ActionUserId);
                    // RoleCreate returns the new role id. For example, 17 becomes this role's Id,
                    // while 0 or a negative value is reported as Failure.
                    if (mintResponse > 0)
                    {
                        Id = mintResponse;
                        return Response.Success;
                    }
                    mstrResponseMessage += "DalSecurity.RoleCreate(string, List<int>, int) Failed. ";
                    return Response.Failure;
                }
                catch (Exception e)
                {
                    Log.LogItem log = new LogItem();
                    log.Create("Error: Role.Create(). " + e.Message, (int)ActionUserId, LogType.Errors);
                    log = null;
                    mstrResponseMessage += e.Message;
                    return Response.Failure;
                }
                finally
                {
                    dalSecurity = null;
                }
            }
            mstrResponseMessage += "Failed to set one or more of the following Properties: Description, ActionUserId, Privileges. ";
            return Response.Failure;
        }
        public override Response Update()
        {
            IList<int> intPrivileges = new List<int>();
            DalSecurity dalSecurity = new DalSecurity();

            if (Validate(Validations.Update) == Response.Success)
            {
                try
                {
                    foreach (Privilege privilege in Privileges)
                    {
                        intPrivileges.Add((int)privilege.Id);
                    }
                    // The DalSecurity result is returned as is, and no message is added when it
                    // reports failure.
                    return dalSecurity.RoleUpdate((int)Id, Description, intPrivileges, (int)ActionUserId);
                }
                catch (Exception e)
                {
                    Log.LogItem log = new LogItem();
                    log.Create("Error: Role.Update(). " + e.Message, (int)ActionUserId, LogType.Errors);
                    log = null;
                    mstrResponseMessage += e.Message;
                    return Response.Failure;
                }
                finally
                {
                    dalSecurity = null;
                }
            }
            mstrResponseMessage += "Failed to set one or more of the following Properties: Id, Description, ActionUserId, Privileges. ";
            return Response.Failure;
        }
        public override Response Delete(int intRoleId, int intActionUserId)
        {
            DalSecurity dalSecurity = new DalSecurity();
            Id = intRoleId;
            ActionUserId = intActionUserId;

            try
            {
                // No validation runs here; the ids come straight from the parameters.
                return dalSecurity.RoleDelete((int)Id, (int)ActionUserId);
            }
            catch (Exception e)
            {
                Log.LogItem log = new LogItem();
                log.Create("Error: Role.Delete(int, int). " + e.Message, (int)ActionUserId, LogType.Errors);
                log = null;
                mstrResponseMessage += e.Message;
                return Response.Failure;
            }
            finally
            {
                dalSecurity = null;
            }
        }
        /// <summary>
        /// Create needs a non-empty Description, an ActionUserId and at least one privilege. Update
        /// needs the same plus an Id. Any other Validations value fails.
        /// </summary>
        private Response Validate(Validations Validation)
        {
            switch (Validation)
            {
                case Validations.Create:
                    if (Description != "" && ActionUserId != null && Privileges.Count > 0)
                    {
                        return Response.Success;
                    }
                    else
                    {
                        return Response.Failure;
                    }
                case Validations.Update:
                    if (Id != null && Description != "" && ActionUserId != null && Privileges.Count > 0)
                    {
                        return Response.Success;
                    }
                    else
                    {
                        return Response.Failure;
                    }
                default:
                    return Response.Failure;
            }
        }
        public override string ToString()
        {
            // Returns the fixed type name, not the role's Description.
            return "Role";
        }
    }
}
