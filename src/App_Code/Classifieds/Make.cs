/*
 * Represents a make record and moves it between callers and the data layer. Each call creates its
 * own DalGardeTro. Read, Create, Update, Delete and DeleteCheck work on one instance, while the
 * static ReturnList and ReturnListCount turn each returned row into a new Make. Create and Update
 * call Validate first, which checks Description (and Id for updates) according to Actioneer. The
 * instance methods report problems through Response values and log exceptions with LogItem,
 * whereas the list methods log and then throw ApplicationException. In Service mode Create calls
 * Read before inserting, so Read's side effects on Id, ActionUserId and Description apply there
 * too.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using GardeTro.Common;
using GardeTro.Log;
using GardeTro.DAL;
using GardeTro.Classifieds;
using System.Collections.Generic;

namespace GardeTro.Classifieds
{
    /// <summary>
    /// The Serializable attribute covers every field below, including the DataTable cached by the
    /// last Read and the accumulated response message.
    /// </summary>
    [Serializable()]
    public class Make
    {
        #region "Variables"

        /// <summary>
        /// Null until a caller or Read sets it. Update's validation rejects a null value, and
        /// Create's Service path passes null to Read as 0.
        /// </summary>
        private int? mintMakeID;

        /// <summary>
        /// Read logs its errors with .Value of this field, and Read assigns it from its argument
        /// before anything can throw.
        /// </summary>
        private int? mintActionUserId;

        /// <summary>
        /// Starts empty rather than null, so Validate's IsNullOrEmpty check fails until a caller or
        /// Read supplies text.
        /// </summary>
        private string mstrDescription = string.Empty;

        /// <summary>
        /// Only ReturnListCount fills this; Read and ReturnList leave it null.
        /// </summary>
        private int? mintBoatCount;

        /// <summary>
        /// Selects the validation rules and the Create branch. Any value other than Service or
        /// Application makes the base Validate return Failure.
        /// </summary>
        private GardeTro.Common.Actioneer mActioneer;

        /// <summary>
        /// Holds the last Response from Read or the data layer inside Create and Update, so those
        /// steps can compare it to Failure.
        /// </summary>
        private GardeTro.Common.Response mResponse;

        /// <summary>
        /// Keeps the DataTable from the last Read; only ID and Description are copied out of it.
        /// </summary>
        private DataTable mdtblResponse;

        /// <summary>
        /// Accumulator that the static list methods fill through a throwaway Make. Each new
        /// instance starts with an empty list, so ReturnList's empty result is a fresh list, not
        /// null.
        /// </summary>
        private IList<Make> mMake = new List<Make>();
        /// <summary>
        /// Validate, Create, Update, Delete and DeleteCheck append to this with +=, and nothing in
        /// this class clears it. Text from several calls on one instance therefore piles up.
        /// </summary>
        private string mstrResponseMessage = string.Empty;
        #endregion "Variables"
        #region "Properties"
        public int? ActionUserId
        {
            get { return mintActionUserId; }
            set { mintActionUserId = value; }
        }
        public int? Id
        {
            get { return mintMakeID; }
            set { mintMakeID = value; }
        }
        public string Description
        {
            get { return mstrDescription; }
            set { mstrDescription = value; }
        }
        public int? BoatCount
        {
            get { return mintBoatCount; }
            set { mintBoatCount = value; }
        }
        public GardeTro.Common.Actioneer Actioneer
        {
            get { return mActioneer; }
            set { mActioneer = value; }
        }
        /// <summary>
        /// The setter replaces the list reference, and the list methods add to whatever list this
        /// holds.
        /// </summary>
        public IList<Make> MakeList
        {
            get { return mMake; }
            set { mMake = value; }
        }
        #endregion "Properties"
        #region "Methods"
        #region "Inherited Methods"
        #region "Read"
        /// <summary>
        /// Loads one make by id into this instance. Id and ActionUserId are set from the arguments
        /// before the query, so they keep those values even when no row comes back or an exception
        /// occurs. Only the first row is used, and a DBNull column leaves the current property
        /// value unchanged. Returns Success when a row exists, and Failure when none does or
        /// anything throws.
        /// </summary>
        public GardeTro.Common.Response Read(int intMakeId, int intActionUserId)
        {
            DalGardeTro objDalGardeTro = new DalGardeTro();

            this.Id = intMakeId;
            this.ActionUserId = intActionUserId;
            try
            {
                mdtblResponse = objDalGardeTro.MakeRead(intMakeId, intActionUserId);
                if (mdtblResponse.Rows.Count == 0)
                {
                    //Make was not found. Return Failure.
                    return GardeTro.Common.Response.Failure;
                }
                else
                {
                    //Make was found. 
                    if (Convert.IsDBNull(mdtblResponse.Rows[0]["ID"]) == false)
                    {
                        // The cast requires the column to hold an int; any other type throws
                        // InvalidCastException, which the catch turns into Failure.
                        this.Id = (int)mdtblResponse.Rows[0]["ID"];
                    }
                    if (Convert.IsDBNull(mdtblResponse.Rows[0]["Description"]) == false)
                    {
                        this.Description = (string)mdtblResponse.Rows[0]["Description"];
                    }
                    return GardeTro.Common.Response.Success;
                }
            }
            catch (Exception ex)
            {
                LogItem objLogItemError = new LogItem();
                // ActionUserId.Value cannot be null here, because it was assigned from the int
                // argument before the try began.
                objLogItemError.Create("Error: Make.Read(string, int). " +
                    ex.Message,
                    this.ActionUserId.Value, LogType.Errors);
                objLogItemError = null;
                // Callers see only Failure, the same result as a missing row; the exception text
                // survives only in the log.
                return GardeTro.Common.Response.Failure;
            }
            finally
            {
                objDalGardeTro = null;
            }
        }
        #endregion "Read"
        #region "ReturnList"
        /// <summary>
        /// Returns one new Make per row from MakeReturnList, each with only Id and Description. The
        /// temporary objMake carries ActionUserId for logging and supplies its MakeList as the
        /// result. Zero rows yields an empty list. Any exception is logged and replaced by an
        /// ApplicationException whose message does not include the original one.
        /// </summary>
        public static IList<Make> ReturnList(int intActionUserId)
        {
            DalGardeTro objDalGardeTro = new DalGardeTro();
            DataTable dtblResponse;
            Make objMake = new Make();
            objMake.ActionUserId = intActionUserId;

            #region "Try"

            try
            {
                dtblResponse = objDalGardeTro.MakeReturnList(intActionUserId);
                if (dtblResponse.Rows.Count == 0)
                {
                    //Makes were not found. Return empty List.
                    return objMake.MakeList;
                }
                else
                {
                    //Makes were found.
                    foreach (DataRow dr in dtblResponse.Rows)
                    {
                        Make objMakeTemp = new Make();
                        if (Convert.IsDBNull(dr["ID"]) == false)
                        {
                            objMakeTemp.Id = (int)dr["ID"];
                        }
                        if (Convert.IsDBNull(dr["Description"]) == false)
                        {
                            objMakeTemp.Description = (string)dr["Description"];
                        }
                        // Rows are added in the order the data layer returns them; no sorting or
                        // de-duplication happens here.
                        objMake.MakeList.Add(objMakeTemp);
                    }
                    return objMake.MakeList;
                }
            }
            catch (Exception ex)
            {
                LogItem objLogItemError = new LogItem();
                objLogItemError.Create("Error: Make.ReturnList(int). " +
                    ex.Message,
                    objMake.ActionUserId.Value, LogType.Errors);
                objLogItemError = null;
                // Callers must catch ApplicationException. The original exception is not attached,
                // so its details survive only in the log.
                throw new ApplicationException("Error Returning Make List.");
            }
            finally
            {
                objDalGardeTro = null;
            }

            #endregion "Try"
        }

        /// <summary>
        /// Maps rows the same way as ReturnList and also reads BoatCount, using
        /// MakeReturnListCount. Unlike ReturnList, zero rows is an error. The ApplicationException
        /// thrown inside the try is caught by this method's own catch, logged, and replaced by one
        /// carrying "Error Returning Make List.", so callers get an exception rather than an empty
        /// list.
        /// </summary>
        public static IList<Make> ReturnListCount(int intActionUserId)
        {
            DalGardeTro objDalGardeTro = new DalGardeTro();
            DataTable dtblResponse;
            Make objMake = new Make();
            objMake.ActionUserId = intActionUserId;

            #region "Try"

            try
            {
                dtblResponse = objDalGardeTro.MakeReturnListCount(intActionUserId);
                // An empty result goes through the catch below: it is logged with the empty
                // exception's default message and rethrown with the generic one.
                if (dtblResponse.Rows.Count == 0)
                {
                    //Makes were not found.
                    throw new ApplicationException();
                }
                else
                {
                    //Makes were found.
                    foreach (DataRow dr in dtblResponse.Rows)
                    {
                        Make objMakeTemp = new Make();
                        if (Convert.IsDBNull(dr["ID"]) == false)
                        {
                            objMakeTemp.Id = (int)dr["ID"];
                        }
                        if (Convert.IsDBNull(dr["Description"]) == false)
                        {
                            objMakeTemp.Description = (string)dr["Description"];
                        }
                        if (Convert.IsDBNull(dr["BoatCount"]) == false)
                        {
                            // BoatCount stays null for rows where the column is DBNull.
                            objMakeTemp.BoatCount = (int)dr["BoatCount"];
                        }
                        objMake.MakeList.Add(objMakeTemp);
                    }
                    return objMake.MakeList;
                }
            }
            catch (Exception ex)
            {
                LogItem objLogItemError = new LogItem();
                objLogItemError.Create("Error: Make.ReturnList(int). " +
                    ex.Message,
                    objMake.ActionUserId.Value, LogType.Errors);
                objLogItemError = null;
                throw new ApplicationException("Error Returning Make List.");
            }
            finally
            {
                objDalGardeTro = null;
            }

            #endregion "Try"
        }
        #endregion "ReturnList"
        #region "Delete"
        /// <summary>
        /// Passes the delete straight to MakeDelete and returns its Response unchanged, with no
        /// validation or existence check. An exception is logged under the supplied user id, its
        /// message is appended to the response text, and Failure is returned. This instance's Id is
        /// neither read nor changed.
        /// </summary>
        public GardeTro.Common.Response Delete(int intMakeId, int intActionUserID)
        {
            DalGardeTro objDalGardeTro = new DalGardeTro();

            #region "Try"

            try
            {
                return objDalGardeTro.MakeDelete(intMakeId, intActionUserID);
            }
            catch (Exception ex)
            {
                LogItem objLogItemError = new LogItem();
                objLogItemError.Create("Error: Make.Delete(int, int). " +
                    ex.Message,
                    intActionUserID, LogType.Errors);
                objLogItemError = null;
                mstrResponseMessage += ex.Message;
                return GardeTro.Common.Response.Failure;
            }
            finally
            {
                objDalGardeTro = null;
            }

            #endregion "Try"
        }

        /// <summary>
        /// Calls MakeDeleteCheck with the same arguments and returns its Response, handling errors
        /// as Delete does. DeleteCheck and Delete are independent; neither calls the other.
        /// </summary>
        public GardeTro.Common.Response DeleteCheck(int intMakeId, int intActionUserID)
        {
            DalGardeTro objDalGardeTro = new DalGardeTro();

            #region "Try"

            try
            {
                return objDalGardeTro.MakeDeleteCheck(intMakeId, intActionUserID);
            }
            catch (Exception ex)
            {
                LogItem objLogItemError = new LogItem();
                objLogItemError.Create("Error: Make.DeleteCheck(int, int). " +
                    ex.Message,
                    intActionUserID, LogType.Errors);
                objLogItemError = null;
                mstrResponseMessage += ex.Message;
                return GardeTro.Common.Response.Failure;
            }
            finally
            {
                objDalGardeTro = null;
            }

            #endregion "Try"
        }
        #endregion "Delete"
        #region "Create"
        /// <summary>
        /// Inserts a new make from Description. If Validate(Create) fails, the method returns
        /// InsufficientData rather than Failure. With Actioneer Service, Read runs first as a
        /// duplicate check by Id; with Application the insert goes straight to MakeCreate. Only
        /// Description is sent to the data layer.
        /// </summary>
        public GardeTro.Common.Response Create()
        {
            DalGardeTro objDalGardeTro = new DalGardeTro();

            #region "Try"

            // Validate appends its own message before this method adds another, so a failed
            // validation leaves two messages in the response text.
            if (Validate(Validations.Create) == Response.Success)
            {
                try
                {
                    if (this.Actioneer == Common.Actioneer.Service)
                    {
                        // Convert.ToInt32 on a null Id gives 0, so a make without an Id is looked
                        // up as id 0. Read also overwrites Id and ActionUserId with these
                        // converted values, and Description too if a row is found.
                        mResponse = Read(System.Convert.ToInt32(this.Id), System.Convert.ToInt32(this.ActionUserId));
                        // Any result other than Failure counts as an existing make. Read also
                        // returns Failure on exceptions, so a lookup that throws is treated as not
                        // found and the insert goes ahead.
                        if (mResponse != Response.Failure)
                        {
                            mstrResponseMessage += "Make Already in Database. ";
                            return GardeTro.Common.Response.Failure;
                        }
                        // Only Failure from the data layer counts as an error; any other Response
                        // is reported as Success.
                        mResponse = objDalGardeTro.MakeCreate(this.Description);
                        if (mResponse == Response.Failure)
                        {
                            mstrResponseMessage += "GardeTro.MakeCreate(string, int) Failed. ";
                            return GardeTro.Common.Response.Failure;
                        }
                        else
                        {
                            return GardeTro.Common.Response.Success;
                        }
                    }
                    else if (this.Actioneer == Common.Actioneer.Application)
                    {
                        // Application callers skip the duplicate lookup, so two inserts with the
                        // same Description both reach MakeCreate.
                        mResponse = objDalGardeTro.MakeCreate(this.Description);
                        if (mResponse == Response.Failure)
                        {
                            mstrResponseMessage += "GardeTro.MakeCreate(string, int) Failed. ";
                            return GardeTro.Common.Response.Failure;
                        }
                        else
                        {
                            return GardeTro.Common.Response.Success;
                        }
                    }
                    else
                    {
                        // The base Validate returns Failure for any other Actioneer, so this
                        // branch runs only when an overriding Validate accepts such a value.
                        mstrResponseMessage += "Failed to set one or more of the following Properties: ActionUserId, Description. ";//error response
                        return GardeTro.Common.Response.Failure;
                    }
                }
                catch (Exception ex)
                {
                    LogItem objLogItemError = new LogItem();
                    // Convert.ToInt32 logs a null ActionUserId as 0 instead of throwing, unlike
                    // Read's use of .Value.
                    objLogItemError.Create("Error: Make.Create(). " +
                        ex.Message,
                        System.Convert.ToInt32(this.ActionUserId), LogType.Errors);
                    objLogItemError = null;
                    mstrResponseMessage += ex.Message;
                    return GardeTro.Common.Response.Failure;
                }
                finally
                {
                    objDalGardeTro = null;
                }
            }
            else
            {
                mstrResponseMessage += "Failed to set one or more of the following Properties: ActionUserId, Description. ";//error response
                // InsufficientData lets callers tell a validation failure apart from a data-layer
                // Failure.
                return GardeTro.Common.Response.InsufficientData;
            }

            #endregion "Try"
        }
        #endregion "Create"
        #region "Update"
        /// <summary>
        /// Saves Description for the existing make Id through MakeUpdate. Validate(Update) requires
        /// a non-null Id and a non-empty Description, so the (int)this.Id casts below never see
        /// null. The Service and Application branches perform identical steps.
        /// </summary>
        public GardeTro.Common.Response Update()
        {
            DalGardeTro objDalGardeTro = new DalGardeTro();

            #region "Try"

            if (Validate(Validations.Update) == Response.Success)
            {
                try
                {
                    if (this.Actioneer == Common.Actioneer.Service)
                    {
                        mResponse = objDalGardeTro.MakeUpdate((int)this.Id, this.Description);
                        if (mResponse == Response.Failure)
                        {
                            mstrResponseMessage += "GardeTro.MakeUpdate(int, string, int) Failed. ";
                            return GardeTro.Common.Response.Failure;
                        }
                        else
                        {
                            return GardeTro.Common.Response.Success;
                        }
                    }
                    else if (this.Actioneer == Common.Actioneer.Application)
                    {
                        mResponse = objDalGardeTro.MakeUpdate((int)this.Id, this.Description);
                        if (mResponse == Response.Failure)
                        {
                            mstrResponseMessage += "GardeTro.MakeUpdate(int, string, int) Failed. ";
                            return GardeTro.Common.Response.Failure;
                        }
                        else
                        {
                            return GardeTro.Common.Response.Success;
                        }
                    }
                    else
                    {
                        // As in Create, this branch runs only through an overriding Validate;
                        // unlike Create, it adds no message.
                        return GardeTro.Common.Response.Failure;//error response
                    }
                }
                catch (Exception ex)
                {
                    LogItem objLogItemError = new LogItem();
                    objLogItemError.Create("Error: Make.Update(). " +
                        ex.Message,
                        System.Convert.ToInt32(this.ActionUserId), LogType.Errors);
                    objLogItemError = null;
                    mstrResponseMessage += ex.Message;
                    return GardeTro.Common.Response.Failure;
                }
                finally
                {
                    objDalGardeTro = null;
                }
            }
            else
            {
                // Nothing is appended here, because Validate has already added a message naming Id
                // and Description.
                return GardeTro.Common.Response.InsufficientData;//error response
            }

            #endregion "Try"
        }
        #endregion "Update"
        #endregion "Inherited Methods"
        #region "Methods: Validations"
        /// <summary>
        /// Checks the fields each operation needs. Create needs a non-empty Description; Update
        /// needs Id and a non-empty Description. The rules are the same for Service and
        /// Application. Any other Actioneer, or a Validations value other than Create or Update,
        /// returns Failure without appending a message. The other failures append text to the
        /// response message.
        /// </summary>
        public virtual GardeTro.Common.Response Validate(GardeTro.Common.Validations Validation)
        {
            switch (Validation)
            {
                case GardeTro.Common.Validations.Create:
                    switch (this.Actioneer)
                    {
                        case GardeTro.Common.Actioneer.Service:
                            // IsNullOrEmpty accepts whitespace, so a description made only of
                            // spaces passes.
                            if (string.IsNullOrEmpty(this.Description))
                            {
                                mstrResponseMessage += "Failed to set one or more of the following Properties: ";
                                mstrResponseMessage += "Description. ";
                                return GardeTro.Common.Response.Failure;
                            }
                            else
                            {
                                return GardeTro.Common.Response.Success;
                            }
                        case GardeTro.Common.Actioneer.Application:
                            if (string.IsNullOrEmpty(this.Description))
                            {
                                mstrResponseMessage += "Failed to set one or more of the following Properties: ";
                                mstrResponseMessage += "Description. ";
                                return GardeTro.Common.Response.Failure;
                            }
                            else
                            {
                                return GardeTro.Common.Response.Success;
                            }
                        default:
                            return GardeTro.Common.Response.Failure;//error response
                    }
                case GardeTro.Common.Validations.Update:
                    switch (this.Actioneer)
                    {
                        case GardeTro.Common.Actioneer.Service:
                            // The check fails if either value is missing. The message names both
                            // fields, because the check does not record which one was absent.
                            if (this.Id == null || string.IsNullOrEmpty(this.Description))
                            {
                                mstrResponseMessage += "Failed to set one or more of the following Properties: ";
                                mstrResponseMessage += "Id, Description. ";
                                return GardeTro.Common.Response.Failure;
                            }
                            else
                            {
                                return GardeTro.Common.Response.Success;
                            }
                        case GardeTro.Common.Actioneer.Application:
                            if (this.Id == null || string.IsNullOrEmpty(this.Description))
                            {
                                mstrResponseMessage += "Failed to set one or more of the following Properties: ";
                                mstrResponseMessage += "Id, Description. ";
                                return GardeTro.Common.Response.Failure;
                            }
                            else
                            {
                                return GardeTro.Common.Response.Success;
                            }
                        default:
                            return GardeTro.Common.Response.Failure;//error response
                    }
                default:
                    return GardeTro.Common.Response.Failure;//error response
            }
        }
        #endregion "Validations"

        #endregion "Methods"
    }
}
