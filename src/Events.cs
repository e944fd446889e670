/*
 * Holds one event's fields and maps rows returned by the DalGardeTro data layer onto them. Read
 * fills the current instance from the first returned row. ReturnList and ReturnTopOne build a new
 * Events object for each row. ReturnDateEvents copies rows into a new DataTable, with dates and
 * times formatted as strings. Create and Update send the instance's fields to the data layer,
 * branching on Actioneer, and Validate checks the same fields without touching the database;
 * neither Create nor Update calls Validate, so callers must run it themselves. Errors are logged
 * through LogItem and either returned as Response.Failure or rethrown as ApplicationException, and
 * error text builds up in a private string across calls on the same instance.
 */
using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;

using GardeTro.DAL;
using GardeTro.Common;
using GardeTro.Log;

namespace GardeTro.News
{
	/// <summary>
	/// Summary description for Events
	/// </summary>
	[Serializable()]
	public class Events : IIdentity
	{
		//Concrete Object
		private int? mintEventsID;
		/// <summary>
		/// User id passed to the data layer and to LogItem. Read and ReturnDateEvents set it from
		/// their argument before doing anything else. The catch blocks of Create and Update convert
		/// it with Convert.ToInt32, which turns null into 0.
		/// </summary>
		public int? ActionUserId { get { return mintActionUserId; } set { mintActionUserId = value ; } }
        private int? mintActionUserId;
        /// <summary>
        /// Nullable so that Validate can tell an unset id when checking for Update. Read first sets
        /// it from its argument, then overwrites it with the row's ID column when that column is
        /// not DBNull.
        /// </summary>
        public int? Id { get { return mintEventsID; } set { mintEventsID = value; } }
		public string Title { get { return this.mstrTitle; } set { mstrTitle = value; } }
		private string mstrTitle = String.Empty;
		public string Location { get { return this.mstrLocation; } set { mstrLocation = value; } }
		private string mstrLocation = String.Empty;
		/// <summary>
		/// The default DateTime equals DateTime.MinValue and means "unset"; Validate rejects
		/// BeginDate and EndDate at that value. Dates and times are kept as separate properties and
		/// passed as separate arguments to the data layer.
		/// </summary>
		public DateTime BeginDate { get { return this.mdteBeginDate; } set { mdteBeginDate = value; } }
		private DateTime mdteBeginDate = new DateTime();
		public DateTime BeginTime { get { return this.mdteBeginTime; } set { mdteBeginTime = value; } }
		private DateTime mdteBeginTime = new DateTime();
		public DateTime EndDate { get { return this.mdteEndDate; } set { mdteEndDate = value; } }
		private DateTime mdteEndDate = new DateTime();
		public DateTime EndTime { get { return this.mdteEndTime; } set { mdteEndTime = value; } }
		private DateTime mdteEndTime = new DateTime();
		public string MoreInfo { get { return this.mstrMoreInfo; } set { mstrMoreInfo = value; } }
		private string mstrMoreInfo = String.Empty;
		public string Content { get { return this.mstrContent; } set { mstrContent = value; } }
		private string mstrContent = String.Empty;
		private string mstrSummary = String.Empty;

        //Collection
        public IList<Events> EventsList { get { return mEvents; } set { mEvents = value; } }
		/// <summary>
		/// Created for each instance. The static list builders use a temporary Events as the
		/// container and return this list, so a query with no rows gives an empty list, not null.
		/// </summary>
		private IList<Events> mEvents = new List<Events>();

        /// <summary>
        /// Selects the branch in Create, Update and Validate. Any value other than Service or
        /// Application makes all three return Failure.
        /// </summary>
        public GardeTro.Common.Actioneer Actioneer
        {
            get { return this.mActioneer; }
            set { this.mActioneer = value; }
        }
        private GardeTro.Common.Actioneer mActioneer;

        /// <summary>
        /// Error text appended by Delete, ReturnDateEvents, Create, Update and Validate. Nothing in
        /// this class resets it, so text from earlier calls on the same instance stays in front of
        /// later text.
        /// </summary>
        string mstrResponseMessage = String.Empty;
        /// <summary>
        /// Last Response seen by Create, from either Read or the data layer, and by Update.
        /// </summary>
        Response mResponse;
        /// <summary>
        /// Last table fetched by Read or ReturnDateEvents, kept on the instance rather than in a
        /// local.
        /// </summary>
        DataTable mdtblResponse;

        /// <summary>
        /// Loads one event into this instance. Id and ActionUserId are set from the arguments
        /// first, so the catch block's ActionUserId.Value always has a value. An empty result gives
        /// Failure and leaves the other fields untouched. Otherwise only the first row is used.
        /// Create in Service mode uses this result as an existence check: anything other than
        /// Failure means the event is already stored.
        /// </summary>
        public Response Read(int intEventId, int intActionUserId)
        {
            DalGardeTro oDal = new DalGardeTro();

            Id = intEventId;
            ActionUserId = intActionUserId;

            try
            {
                mdtblResponse = oDal.EventRead(intEventId, intActionUserId);
                if (mdtblResponse.Rows.Count == 0)
                {
                    return Response.Failure;
                }

                // A column that is DBNull is skipped, so a reused instance keeps its earlier value
                // for that field. A column missing from the table throws, which ends in the catch
                // and returns Failure.
                if (mdtblResponse.Rows[0]["ID"] != DBNull.Value)
                {
                    Id = (int)mdtblResponse.Rows[0]["ID"];
                }
                if (mdtblResponse.Rows[0]["Title"] != DBNull.Value)
                {
                    this.Title = (string)mdtblResponse.Rows[0]["Title"];
                }
                if (mdtblResponse.Rows[0]["Location"] != DBNull.Value)
                {
                    this.Location = (string)mdtblResponse.Rows[0]["Location"];
                }
                if (mdtblResponse.Rows[0]["BeginDate"] != DBNull.Value)
                {
                    this.BeginDate = (DateTime)mdtblResponse.Rows[0]["BeginDate"];
                }
                if (mdtblResponse.Rows[0]["BeginTime"] != DBNull.Value)
                {
                    this.BeginTime = (DateTime)mdtblResponse.Rows[0]["BeginTime"];
                }
                if (mdtblResponse.Rows[0]["EndDate"] != DBNull.Value)
                {
                    this.EndDate = (DateTime)mdtblResponse.Rows[0]["EndDate"];
                }
                if (mdtblResponse.Rows[0]["EndTime"] != DBNull.Value)
                {
                    this.EndTime = (DateTime)mdtblResponse.Rows[0]["EndTime"];
                }
                if (mdtblResponse.Rows[0]["MoreInfo"] != DBNull.Value)
                {
                    this.MoreInfo = (string)mdtblResponse.Rows[0]["MoreInfo"];
                }
                if (mdtblResponse.Rows[0]["Content"] != DBNull.Value)
                {
                    this.Content = (string)mdtblResponse.Rows[0]["Content"];
                }

                return Response.Success;
            }
            catch (Exception oEx)
            {
                LogItem loItem = new LogItem();
                // The error is logged and reported as Failure, not thrown, so the return value
                // alone cannot tell a database error from a missing row.
                loItem.Create("Error: Events.Read(string, int). " + oEx.Message, ActionUserId.Value, LogType.Errors);
                loItem = null;

                return Response.Failure;
            }
            finally
            {
                oDal = null;
            }
        }

        /// <summary>
        /// Builds a new Events for every row from EventReturnList and adds each one to the
        /// EventsList of a temporary instance, which is then returned. The temporary instance holds
        /// ActionUserId only for the log call. Zero rows yield an empty list. Unlike Read, errors
        /// are logged and then rethrown as an ApplicationException with a fixed message, and the
        /// original exception is not attached to it.
        /// </summary>
        public static IList<Events> ReturnList(int intActionUserId)
        {
            DalGardeTro oDal = new DalGardeTro();
            Events oEvent = new Events();

            oEvent.ActionUserId = intActionUserId;

            try
            {
                DataTable dtblResponse = oDal.EventReturnList(intActionUserId);
                if (dtblResponse.Rows.Count == 0)
                {
                    return oEvent.EventsList;
                }
                foreach (DataRow oRow in dtblResponse.Rows)
                {
                    // A new instance for each row, so a DBNull column leaves that item's default
                    // (an empty string or DateTime.MinValue), never a value from an earlier row.
                    // ActionUserId and Actioneer are not set on the items.
                    Events oEvt = new Events();

                    if (oRow["ID"] != DBNull.Value)
                    {
                        oEvt.Id = (int)oRow["ID"];
                    }
                    if (oRow["Title"] != DBNull.Value)
                    {
                        oEvt.Title = (string)oRow["Title"];
                    }
                    if (oRow["Location"] != DBNull.Value)
                    {
                        oEvt.Location = (string)oRow["Location"];
                    }
                    if (oRow["BeginDate"] != DBNull.Value)
                    {
                        oEvt.BeginDate = (DateTime)oRow["BeginDate"];
                    }
                    if (oRow["BeginTime"] != DBNull.Value)
                    {
                        oEvt.BeginTime = (DateTime)oRow["BeginTime"];
                    }
                    if (oRow["EndDate"] != DBNull.Value)
                    {
                        oEvt.EndDate = (DateTime)oRow["EndDate"];
                    }
                    if (oRow["EndTime"] != DBNull.Value)
                    {
                        oEvt.EndTime = (DateTime)oRow["EndTime"];
                    }
                    if (oRow["MoreInfo"] != DBNull.Value)
                    {
                        oEvt.MoreInfo = (string)oRow["MoreInfo"];
                    }
                    if (oRow["Content"] != DBNull.Value)
                    {
                        oEvt.Content = (string)oRow["Content"];
                    }

                    oEvent.EventsList.Add(oEvt);
                }
                return oEvent.EventsList;

            }
            catch (Exception oEx)
            {
                LogItem loItem = new LogItem();
                loItem.Create("Error: Events.ReturnList(int). " + oEx.Message, oEvent.ActionUserId.Value, LogType.Errors);
                loItem = null;

                throw new ApplicationException("Error Returning Events List.");
            }
            finally
            {
                oDal = null;
            }
        }

        /// <summary>
        /// Same mapping from rows to objects as ReturnList, but over EventReturnTop1. The list
        /// holds as many items as that call returns rows, with the same empty-list and rethrow
        /// behaviour.
        /// </summary>
        public static IList<Events> ReturnTopOne(int intActionUserId)
        {
            DalGardeTro oDal = new DalGardeTro();
            Events oEvent = new Events();

            oEvent.ActionUserId = intActionUserId;

            try
            {
                DataTable dtblResponse = oDal.EventReturnTop1(intActionUserId);
                if (dtblResponse.Rows.Count == 0)
                {
                    return oEvent.EventsList;
                }
                foreach (DataRow oRow in dtblResponse.Rows)
                {
                    Events oEvt = new Events();

                    if (oRow["ID"] != DBNull.Value)
                    {
                        oEvt.Id = (int)oRow["ID"];
                    }
                    if (oRow["Title"] != DBNull.Value)
                    {
                        oEvt.Title = (string)oRow["Title"];
                    }
                    if (oRow["Location"] != DBNull.Value)
                    {
                        oEvt.Location = (string)oRow["Location"];
                    }
                    if (oRow["BeginDate"] != DBNull.Value)
                    {
                        oEvt.BeginDate = (DateTime)oRow["BeginDate"];
                    }
                    if (oRow["BeginTime"] != DBNull.Value)
                    {
                        oEvt.BeginTime = (DateTime)oRow["BeginTime"];
                    }
                    if (oRow["EndDate"] != DBNull.Value)
                    {
                        oEvt.EndDate = (DateTime)oRow["EndDate"];
                    }
                    if (oRow["EndTime"] != DBNull.Value)
                    {
                        oEvt.EndTime = (DateTime)oRow["EndTime"];
                    }
                    if (oRow["MoreInfo"] != DBNull.Value)
                    {
                        oEvt.MoreInfo = (string)oRow["MoreInfo"];
                    }
                    if (oRow["Content"] != DBNull.Value)
                    {
                        oEvt.Content = (string)oRow["Content"];
                    }

                    oEvent.EventsList.Add(oEvt);
                }
                return oEvent.EventsList;

            }
            catch (Exception oEx)
            {
                LogItem loItem = new LogItem();
                loItem.Create("Error: Events.ReturnList(int). " + oEx.Message, oEvent.ActionUserId.Value, LogType.Errors);
                loItem = null;

                throw new ApplicationException("Error Returning Events List.");
            }
            finally
            {
                oDal = null;
            }
        }

        /// <summary>
        /// Passes the data layer's Response straight through and neither reads nor changes this
        /// instance's Id. An exception becomes Failure: its message is logged against
        /// intActionUserID and appended to the response message.
        /// </summary>
        public Response Delete(int intEventsId, int intActionUserID)
        {
            DalGardeTro oDal = new DalGardeTro();
            try
            {
                return oDal.EventDelete(intEventsId, intActionUserID);
            }
            catch (Exception oEx)
            {
                LogItem loItem = new LogItem();
                loItem.Create("Error: Events.Delete(int, int). " + oEx.Message, intActionUserID, LogType.Errors);
                loItem = null;

                mstrResponseMessage += oEx.Message;
                return Response.Failure;
            }
            finally
            {
                oDal = null;
            }
        }

        /// <summary>
        /// Builds a table ready for display. ID stays an int; every other column is a string, with
        /// dates from ToShortDateString and times from ToShortTimeString, both using the current
        /// thread's culture. For example, a BeginTime holding 14:30 becomes "2:30 PM" under an
        /// en-US culture. The method is virtual, so a subclass can replace it.
        /// </summary>
        public virtual DataTable ReturnDateEvents(int intActionUserID)
        {
            DalGardeTro oDal = new DalGardeTro();
            DataTable dtblResult = new DataTable();
            DataColumn dcolResult = new DataColumn();

            this.ActionUserId = intActionUserID;

            try
            {
                this.mdtblResponse = oDal.EventsSearchByDate(intActionUserID);
                // Zero rows return a table with no columns at all, so a caller that reads by
                // column name must check for that case first.
                if (mdtblResponse.Rows.Count == 0)
                {
                    return dtblResult;
                }

                dcolResult = new DataColumn("ID", typeof(int));
                dtblResult.Columns.Add(dcolResult);

                dcolResult = new DataColumn("Title", typeof(string));
                dtblResult.Columns.Add(dcolResult);

                dcolResult = new DataColumn("Location", typeof(string));
                dtblResult.Columns.Add(dcolResult);

                dcolResult = new DataColumn("BeginDate", typeof(string));
                dtblResult.Columns.Add(dcolResult);

                dcolResult = new DataColumn("BeginTime", typeof(string));
                dtblResult.Columns.Add(dcolResult);

                dcolResult = new DataColumn("EndDate", typeof(string));
                dtblResult.Columns.Add(dcolResult);

                dcolResult = new DataColumn("EndTime", typeof(string));
                dtblResult.Columns.Add(dcolResult);

                dcolResult = new DataColumn("MoreInfo", typeof(string));
                dtblResult.Columns.Add(dcolResult);

                dcolResult = new DataColumn("Content", typeof(string));
                dtblResult.Columns.Add(dcolResult);

                foreach (DataRow oRow in mdtblResponse.Rows)
                {
                    DataRow dr = dtblResult.NewRow();

                    // Unlike the other columns, ID is copied without a DBNull check and goes
                    // through Convert.ToInt32, so any numeric type the source column returns is
                    // accepted.
                    dr["ID"] = Convert.ToInt32(oRow["ID"]);

                    // When a source column is DBNull, the new row's cell stays DBNull, because
                    // NewRow leaves cells without a default value.
                    if (oRow["Title"] != DBNull.Value)
                    {
                        dr["Title"] = (string)oRow["Title"];
                    }
                    if (oRow["Location"] != DBNull.Value)
                    {
                        dr["Location"] = (string)oRow["Location"];
                    }
                    if (oRow["BeginDate"] != DBNull.Value)
                    {
                        dr["BeginDate"] = Convert.ToDateTime(oRow["BeginDate"]).ToShortDateString();
                    }
                    if (oRow["BeginTime"] != DBNull.Value)
                    {
                        dr["BeginTime"] = Convert.ToDateTime(oRow["BeginTime"]).ToShortTimeString();
                    }
                    if (oRow["EndDate"] != DBNull.Value)
                    {
                        dr["EndDate"] = Convert.ToDateTime(oRow["EndDate"]).ToShortDateString();
                    }
                    if (oRow["EndTime"] != DBNull.Value)
                    {
                        dr["EndTime"] = Convert.ToDateTime(oRow["EndTime"]).ToShortTimeString();
                    }
                    if (oRow["MoreInfo"] != DBNull.Value)
                    {
                        dr["MoreInfo"] = (string)oRow["MoreInfo"];
                    }
                    if (oRow["Content"] != DBNull.Value)
                    {
                        dr["Content"] = (string)oRow["Content"];
                    }

                    dtblResult.Rows.Add(dr);
                }

                return dtblResult;
            }
            catch (Exception oEx)
            {
                LogItem loItem = new LogItem();
                // The cast to int cannot meet null here, because ActionUserId was set from the
                // argument before the try.
                loItem.Create("Error: Events.ReturnDateEvents(int, string, string). " + oEx.Message, (int)this.ActionUserId, LogType.Errors);
                loItem = null;

                this.mstrResponseMessage += oEx.Message;
                // Rethrown as an ApplicationException with no message; the detail survives only in
                // the log and in the response message.
                throw new ApplicationException();
            }
            finally
            {
                oDal = null;
            }
        }

        /// <summary>
        /// Inserts this instance's fields. In Service mode it first calls Read with Id and
        /// ActionUserId converted by Convert.ToInt32, so null becomes 0, and it refuses to insert
        /// unless Read returns Failure. That Read call also sets Id and ActionUserId to those
        /// integers, so a null Id becomes 0 on this instance. Application mode skips the existence
        /// check.
        /// </summary>
        public Response Create()
        {
            DalGardeTro oDal = new DalGardeTro();
            try
            {
                if (Actioneer == Common.Actioneer.Service)
                {
                    mResponse = this.Read(Convert.ToInt32(this.Id), Convert.ToInt32(ActionUserId));
                    if (mResponse != Response.Failure)
                    {
                        this.mstrResponseMessage += "Events Already in Database. ";
                        return Response.Failure;
                    }

                    // The cast of Actioneer to int passes the enum's numeric value to the data
                    // layer as the last argument.
                    mResponse = oDal.EventCreate(this.Title, this.Location, this.BeginDate, this.BeginTime, this.EndDate, this.EndTime, this.MoreInfo, this.Content, (int)this.Actioneer);
                    if (mResponse == Response.Failure)
                    {
                        this.mstrResponseMessage += "GardeTro.EventsCreate(string, string, string, DateTime, DateTime, string, int) Failed. ";
                        return Response.Failure;
                    }

                    return Response.Success;
                }
                else if (Actioneer == GardeTro.Common.Actioneer.Application)
                {
                    mResponse = oDal.EventCreate(this.Title, this.Location, this.BeginDate, this.BeginTime, this.EndDate, this.EndTime, this.MoreInfo, this.Content, (int)this.Actioneer);
                    if (mResponse == Response.Failure)
                    {
                        this.mstrResponseMessage += "GardeTro.EventsCreate(string, string, string, DateTime, DateTime, string, int) Failed. ";
                        return Response.Failure;
                    }

                    return Response.Success;
                }
                else
                {
                    mstrResponseMessage += "Failed to set one or more of the following Properties: ActionUserId, Vin, Year, ManufacturerId, ModelId, SubModelId, Color, Doors. ";
                    return Response.Failure;
                }
            }
            catch (Exception oEx)
            {
                LogItem loItem = new LogItem();
                // Convert.ToInt32 logs a null ActionUserId as 0 instead of throwing, as a cast
                // would.
                loItem.Create("Error: Coop.Create(). " + oEx.Message, Convert.ToInt32(this.ActionUserId), LogType.Errors);
                loItem = null;

                this.mstrResponseMessage += oEx.Message;
                return Response.Failure;
            }
            finally
            {
                oDal = null;
            }
        }

        /// <summary>
        /// Sends Id and every field to EventUpdate. The Service and Application branches make the
        /// same call and differ only in the Actioneer value passed. Casting a null Id to int throws
        /// InvalidOperationException, which the catch turns into Failure. Unlike Create, the final
        /// else returns Failure without adding any message.
        /// </summary>
        public Response Update()
        {
            DalGardeTro oDal = new DalGardeTro();

            try
            {
                if (Actioneer == Common.Actioneer.Service)
                {
                    mResponse = oDal.EventUpdate((int)this.Id, this.Title, this.Location, this.BeginDate, this.BeginTime, this.EndDate, this.EndTime, this.MoreInfo, this.Content, (int)this.Actioneer);
                    if (mResponse == Response.Failure)
                    {
                        this.mstrResponseMessage += "GardeTro.EventsUpdate(int, string, string, string, DateTime, DateTime, string, int) Failed. ";
                        return Response.Failure;
                    }

                    return Response.Success;
                }
                else if (Actioneer == Common.Actioneer.Application)
                {
                    mResponse = oDal.EventUpdate((int)this.Id, this.Title, this.Location, this.BeginDate, this.BeginTime, this.EndDate, this.EndTime, this.MoreInfo, this.Content, (int)this.Actioneer);
                    if (mResponse == Response.Failure)
                    {
                        this.mstrResponseMessage += "GardeTro.EventsUpdate(int, string, string, string, DateTime, DateTime, string, int) Failed. ";
                        return Response.Failure;
                    }

                    return Response.Success;
                }
                else
                    return Response.Failure;
            }
            catch (Exception oEx)
            {
                LogItem loItem = new LogItem();
                loItem.Create("Error: Events.Update(). " + oEx.Message, Convert.ToInt32(this.ActionUserId), LogType.Errors);
                loItem = null;

                this.mstrResponseMessage += oEx.Message;
                return Response.Failure;
            }
            finally
            {
                oDal = null;
            }
        }

        /// <summary>
        /// Checks the required fields for the chosen operation without touching the database. For
        /// Create, Title, Location and Content must be non-empty, BeginDate and EndDate must differ
        /// from DateTime.MinValue, and MoreInfo must be non-null, so an empty string passes. Update
        /// also needs Id. Service and Application use the same rules. Any other Actioneer or
        /// Validations value returns Failure with no message.
        /// </summary>
        public virtual Response Validate(Validations Validation)
        {
            switch (Validation)
            {
                case Validations.Create:
                    switch (Actioneer)
                    {
                        case Common.Actioneer.Service:
                            // For example, Title "Fair", Location "Hall", Content "x", an empty
                            // MoreInfo and both dates set gives Success. Leaving EndDate at its
                            // default gives Failure and appends the message below.
                            if (!String.IsNullOrEmpty(this.Title) && !String.IsNullOrEmpty(this.Location) && this.BeginDate != DateTime.MinValue && this.BeginTime != null && this.EndDate != DateTime.MinValue && this.EndTime != null && this.MoreInfo != null && !String.IsNullOrEmpty(this.Content))
                            {
                                return Response.Success;
                            }
                            else
                            {
                                this.mstrResponseMessage += "Failed to set one or more of the following Properties: ";
                                this.mstrResponseMessage += "Title, Location, BeginDate, EndDate, Content. ";
                                return Response.Failure;
                            }
                        case Common.Actioneer.Application:
                            if (!String.IsNullOrEmpty(this.Title) && !String.IsNullOrEmpty(this.Location) && this.BeginDate != DateTime.MinValue && this.BeginTime != null && this.EndDate != DateTime.MinValue && this.EndTime != null && this.MoreInfo != null && !String.IsNullOrEmpty(this.Content))
                            {
                                return Response.Success;
                            }
                            else
                            {
                                this.mstrResponseMessage += "Failed to set one or more of the following Properties: ";
                                this.mstrResponseMessage += "Title, Location, BeginDate, EndDate, Content. ";
                                return Response.Failure;
                            }
                        default:
                            return Response.Failure;
                    }
                case Validations.Update:
                    switch (this.Actioneer)
                    {
                        case Common.Actioneer.Service:
                            // Id only has to be non-null, so 0 or a negative id passes this check.
                            if (this.Id != null && !String.IsNullOrEmpty(this.Title) && !String.IsNullOrEmpty(this.Location) && this.BeginDate != DateTime.MinValue && this.BeginTime !=null && this.EndDate != DateTime.MinValue && this.EndTime != null && this.MoreInfo != null && !String.IsNullOrEmpty(this.Content))
                            {
                                return Response.Success;
                            }
                            else
                            {
                                this.mstrResponseMessage += "Failed to set one or more of the following Properties: ";
                                this.mstrResponseMessage += "Id, Title, Location, BeginDate, EndDate, Content, Summary. ";
                                return Response.Failure;
                            }
                        case Common.Actioneer.Application:
                            if (this.Id != null && !String.IsNullOrEmpty(this.Title) && !String.IsNullOrEmpty(this.Location) && this.BeginDate != DateTime.MinValue && this.BeginTime != null && this.EndDate != DateTime.MinValue && this.EndTime != null && this.MoreInfo != null && !String.IsNullOrEmpty(this.Content))
                            {
                                return Response.Success;
                            }
                            else
                            {
                                this.mstrResponseMessage += "Failed to set one or more of the following Properties: ";
                                this.mstrResponseMessage += "Id, Title, Location, Date, Content, Summary. ";
                                return Response.Failure;
                            }
                        default:
                            return Response.Failure;
                    }
                default:
                    return Response.Failure;
            }
        }
    }
}
