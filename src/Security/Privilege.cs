/*
 * Reads, lists, creates, updates and deletes privilege records through a DalSecurity instance
 * created per call. Read fills this object from the first returned row, and ReadList appends one
 * new Privilege per row to Privileges. Create and Update first pass the private Validate for their
 * case, and Create stores the positive id the data layer returns. Failures return
 * Response.Failure, mostly after appending text to the message exposed by ResponseMessage, and
 * caught exceptions are also logged with the action user id.
 */
using System;
using System.Collections.Generic;
using System.Data;
using GardeTro.Common;
using GardeTro.Log;
using GardeTro.DAL;

namespace GardeTro.Security
{
    /// <summary>
    /// Overrides the identity, message and action members of Maintainable; ToString returns only
    /// the type name, not any field.
    /// </summary>
    public class Privilege : GardeTro.Common.Maintainable, GardeTro.Common.IDescriptive, GardeTro.Common.IReadableList, GardeTro.Common.IAction
    {
        #region Class Fields

        private int? mintPrivilegeId = null;

        private string mstrDescription = "";
        private string mstrToolTip = "";
        private int? mintActionUserId = null;
        /// <summary>
        /// Null means no type chosen yet; Validate rejects both Create and Update while it is null,
        /// and both then cast it to int for the data layer.
        /// </summary>
        private PrivilegeType? mType = null;

        /// <summary>
        /// ReadList adds to this list without clearing it, so a second call on the same instance
        /// appends the rows again after the first set.
        /// </summary>
        private IList<Privilege> mPrivileges = new List<Privilege>();

        private DataTable mdtblResponse;
        private string mstrResponseMessage = "";
        /// <summary>
        /// Holds the raw PrivilegeCreate result; only a positive value is taken as the new id.
        /// </summary>
        private int mintResponse;

        #endregion

        #region Properties

        public override int? Id
        {
            get
            {
                return mintPrivilegeId;
            }
            set
            {
                mintPrivilegeId = value;
            }
        }

        public string Description
        {
            get
            {
                return mstrDescription;
            }
            set
            {
                mstrDescription = value;
            }
        }

        public IList<Privilege> Privileges
        {
            get
            {
                return mPrivileges;
            }
            set
            {
                mPrivileges = value;
            }
        }
        #endregion

        #region IEntity Members

        public override int? ActionUserId
        {
            get
            {
                return mintActionUserId;
            }
            set
            {
                mintActionUserId = value;
            }
        }

        /// <summary>
        /// Read-only; it keeps growing with each failure on this instance that appends text, since
        /// nothing here resets it.
        /// </summary>
        public override string  ResponseMessage
        {
            get
            {
                return mstrResponseMessage;
            }
        }

        public string ToolTip
        {
            get
            {
                return mstrToolTip;
            }
            set
            {
                mstrToolTip = value;
            }
        }

        public PrivilegeType? Type
        {
            get
            {
                return mType;
            }
            set
            {
                mType = value;
            }
        }

        #endregion

        #region IReadable Members

        // Read Privilege
        public override Response Read(int intPrivilegeId, int intActionUserId)
        {
            // Sets Id and ActionUserId first, so the casts below and the log call in the catch
            // have values. When no row comes back, a message is appended and Failure returned,
            // with Id still holding the requested value.
            DalSecurity dalSecurity = new DalSecurity();

            Id = intPrivilegeId;
            ActionUserId = intActionUserId;

            try
            {
                mdtblResponse = dalSecurity.PrivilegeRead((int)Id, (int)ActionUserId);

                if (mdtblResponse.Rows.Count == 0)
                {
                    mstrResponseMessage += "DalSecurity.PrivilegeRead(int, int) Failed. ";
                    return Response.Failure;
                }

                Id = intPrivilegeId;
                Description = (string)mdtblResponse.Rows[0]["fldDescription"];
                // These casts need non-null columns of exactly the expected type. fldType is
                // unboxed straight to PrivilegeType, which works for an int column but throws
                // InvalidCastException for, say, a smallint one; ReadList goes through
                // Convert.ToInt32 and accepts either. Any such exception returns Failure.
                Type = (PrivilegeType)mdtblResponse.Rows[0]["fldType"];
                ToolTip = (string)mdtblResponse.Rows[0]["fldToolTip"];

                return Response.Success;
            }
            catch (Exception error)
            {
                LogItem log = new LogItem();
                log.Create("Error: Privilege.Read(int, int). " + error.Message, (int)ActionUserId, LogType.Errors);
                log = null;

                mstrResponseMessage += error.Message;
                return Response.Failure;
            }
            finally
            {
                dalSecurity = null;
            }
        }
        #endregion

        #region IReadableList Members

        // Read a list of Privileges
        public Response ReadList(int intActionUserId)
        {
            DalSecurity dalSecurity = new DalSecurity();

            ActionUserId = intActionUserId;

            try
            {
                mdtblResponse = dalSecurity.PrivilegeReadList((int)ActionUserId);

                // An empty result is reported as Failure rather than as an empty list, and
                // Privileges is left unchanged.
                if (mdtblResponse.Rows.Count == 0)
                {
                    mstrResponseMessage += "DalSecurity.PrivilegeReadList(int) Failed. ";
                    return Response.Failure;
                }

                foreach (DataRow dr in mdtblResponse.Rows)
                {
                    // Each row becomes a separate Privilege carrying the same action user id. A
                    // DBNull in fldDescription or fldToolTip throws InvalidCastException, which
                    // ends the loop and returns Failure, with the rows before it already added.
                    Privilege privilege = new Privilege();

                    privilege.Id = Convert.ToInt32(dr["fldId"]);
                    privilege.Description = (string)dr["fldDescription"];
                    privilege.Type = (PrivilegeType)(Convert.ToInt32(dr["fldType"]));
                    privilege.ToolTip = (string)dr["fldToolTip"];
                    privilege.ActionUserId = intActionUserId;

                    Privileges.Add(privilege);
                }

                return Response.Success;
            }
            catch (Exception error)
            {
                LogItem log = new LogItem();
                log.Create("Error: Privilege.ReadList(int). " + error.Message, (int)ActionUserId, LogType.Errors);
                log = null;

                mstrResponseMessage += error.Message;
                return Response.Failure;
            }
            finally
            {
                dalSecurity = null;
            }
        }
        #endregion

        #region IActionable Members

        // Create Privilege
        public override Response Create()
        {
            // Validation runs outside the try, so only the data layer call and its handling are
            // covered by the catch and the finally.
            DalSecurity dalSecurity = new DalSecurity();

            if (Validate(Validations.Create) == Response.Success)
            {
                try
                {
                    mintResponse = dalSecurity.PrivilegeCreate
                        (Description, (int)ActionUserId, ToolTip, (int)Type);

                    // The data layer's return doubles as the new id: a result of 12, for example,
                    // sets Id to 12 and returns Success, while 0 or a negative value means the
                    // insert failed.
                    if (mintResponse > 0)
                    {
                        Id = mintResponse;
                        return Response.Success;
                    }
                    else
                    {
                        mstrResponseMessage += "DalSecurity.PrivilegeCreate(string, int, string, int) Failed. ";
                        return Response.Failure;
                    }
                }
                catch (Exception error)
                {
                    LogItem log = new LogItem();
                    log.Create("Error: Privilege.Create(). " + error.Message, (int)ActionUserId, LogType.Errors);
                    log = null;

                    mstrResponseMessage += error.Message;
                    return Response.Failure;
                }
                finally
                {
                    dalSecurity = null;
                }
            }
            else
            {
                mstrResponseMessage += "Failed to set one or more of the following Properties: ";
                mstrResponseMessage += "Description, ActionUserId, Tooltip, Type. ";
                return Response.Failure;
            }
        }

        // Update Privilege
        public override Response Update()
        {
            DalSecurity dalSecurity = new DalSecurity();

            if (Validate(Validations.Update) == Response.Success)
            {
                try
                {
                    // The data layer's Response is returned unchanged, so a failure reported there
                    // adds nothing to ResponseMessage.
                    return dalSecurity.PrivilegeUpdate
                        ((int)Id, Description, (int)ActionUserId, ToolTip, (int)Type);
                }
                catch (Exception error)
                {
                    LogItem log = new LogItem();
                    log.Create("Error: Privilege.Update(). " + error.Message, (int)ActionUserId, LogType.Errors);
                    log = null;

                    mstrResponseMessage += error.Message;
                    return Response.Failure;
                }
                finally
                {
                    dalSecurity = null;
                }
            }
            else
            {
                mstrResponseMessage += "Failed to set one or more of the following Properties: ";
                mstrResponseMessage += "Id, Description, ActionUserId, Tooltip, Type. ";
                return Response.Failure;
            }
        }

        // Delete Privilege
        public override Response Delete(int intPrivilegeId, int intActionUserId)
        {
            // Deletes by the arguments, not by the current Id; both are copied into the object
            // first, so afterwards Id names the deleted record.
            DalSecurity dalSecurity = new DalSecurity();

            Id = intPrivilegeId;
            ActionUserId = intActionUserId;

            try
            {
                return dalSecurity.PrivilegeDelete((int)Id, (int)ActionUserId);
            }
            catch (Exception error)
            {
                LogItem log = new LogItem();
                log.Create("Error: Privilege.Delete(int, int). " + error.Message, (int)ActionUserId, LogType.Errors);
                log = null;

                mstrResponseMessage += error.Message;
                return Response.Failure;
            }
            finally
            {
                dalSecurity = null;
            }
        }
        #endregion

        #region Validate

        // Validate Properties
        private Response Validate(Validations Validation)
        {
            switch (Validation)
            {
                case Validations.Create:
                    // Because & binds tighter than &&, this reads as Description != "" &&
                    // (ActionUserId != null & ToolTip != "") && Type != null, which gives the same
                    // result as using && throughout. Only the empty string is rejected, so a null
                    // Description or ToolTip passes.
                    if (Description != "" && ActionUserId != null & ToolTip != "" && Type != null)
                        return Response.Success;
                    else
                        return Response.Failure;

                case Validations.Update:
                    // Update additionally needs Id set; otherwise the checks match the Create
                    // case.
                    if (Id != null && Description != "" && ActionUserId != null && ToolTip != "" && Type != null)
                        return Response.Success;
                    else
                        return Response.Failure;

                default:
                    return Response.Failure;
            }
        }
        #endregion

        #region Operators

        public override string ToString()
        {
            return "Privilege";
        }
        #endregion

    }
}
