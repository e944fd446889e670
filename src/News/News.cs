/*
 * Loads news entries from the database and writes them back through a DalGardeTro instance that
 * each method creates for itself. Read fills the current object from the first returned row. The
 * two static list methods build fresh News objects into a temporary instance's NewsList.
 * ReturnNewsList and ReturnDayNews reshape rows into a new DataTable whose date and time columns
 * are display strings. Create and Update branch on the Actioneer value set beforehand, and Create
 * in the Service case calls Read first. Failures are logged with the action user id and appended
 * to a private message field.
 */
using System;
using System.Collections.Generic;
using System.Data;
using GardeTro.Common;
using GardeTro.Log;
using GardeTro.DAL;

namespace GardeTro.News
{
    /// <summary>
    /// Serves both as one news entry, filled by Read or by setting its properties before Create or
    /// Update, and as a container whose NewsList the static methods fill and return.
    /// </summary>
    [Serializable]
    public class News : IIdentity
    {
        #region Fields

        string mstrTitle = string.Empty;
        string mstrAuthor = string.Empty;
        /// <summary>
        /// Date and Time are kept apart, matching the separate NewsDate and NewsTime columns;
        /// default(DateTime) marks a value never set, and Validate rejects it for Date.
        /// </summary>
        DateTime mdteDate = default(DateTime);
        DateTime mdteTime = default(DateTime);
        string mstrContent = string.Empty;
        /// <summary>
        /// Summary is not filled by Read or by either list builder, nor passed to NewsCreate or
        /// NewsUpdate, so it only holds what a caller assigns.
        /// </summary>
        string mstrSummary = string.Empty;

        /// <summary>
        /// Null until Read succeeds or a caller assigns it; Update casts it with (int), which
        /// throws on null and ends in the catch, while Create passes it through Convert.ToInt32,
        /// which turns null into 0.
        /// </summary>
        int? mintNewsID = null;
        int? mintActionUserId = null;

        /// <summary>
        /// Starts empty on each instance; ReturnList and ReturnTopOne append to the list of a
        /// temporary instance and hand that same list object to the caller.
        /// </summary>
        IList<News> mNews = new List<News>();
        /// <summary>
        /// Chooses the branch taken in Create, Update and Validate; only Service and Application
        /// lead to a database call.
        /// </summary>
        Actioneer mActioneer;

        /// <summary>
        /// Holds the result of the last Read, NewsCreate or NewsUpdate call made by Create or
        /// Update.
        /// </summary>
        Response mResponse;
        /// <summary>
        /// Keeps the last table fetched by Read, ReturnNewsList or ReturnDayNews after the call
        /// returns.
        /// </summary>
        DataTable mdtblResponse;
        /// <summary>
        /// Only ever appended to and never reset, so messages from several failed calls on one
        /// instance run together.
        /// </summary>
        string mstrResponseMessage = string.Empty;

        #endregion

        #region Properties
        // Identity
        public int? ActionUserId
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

        public int? Id
        {
            get
            {
                return mintNewsID;
            }
            set
            {
                mintNewsID = value;
            }
        }

        // the title of the news
        public string Title
        {
            get
            {
                return mstrTitle;
            }
            set
            {
                mstrTitle = value;
            }
        }

        // the name of the news author
        public string Author
        {
            get
            {
                return mstrAuthor;
            }
            set
            {
                mstrAuthor = value;
            }
        }

           // the date of the news
        public DateTime Date
        {
            get
            {
                return mdteDate;
            }
            set
            {
                mdteDate = value;
            }
        }

        // the time of the news
        public DateTime Time
        {
            get
            {
                return mdteTime;
            }
            set
            {
                mdteTime = value;
            }
        }

        // the content of the news
        public string Content
        {
            get
            {
                return mstrContent;
            }
            set
            {
                mstrContent = value;
            }
        }

        // the summary of the news
        public string Summary
        {
            get
            {
                return mstrSummary;
            }
            set
            {
                mstrSummary = value;
            }
        }



        // the list of News Object
        public IList<News> NewsList
        {
            get
            {
                return mNews;
            }
            set
            {
                mNews = value;
            }
        }

        // the originator of the news action
        public Actioneer Actioneer
        {
            get
            {
                return mActioneer;
            }
            set
            {
                mActioneer = value;
            }
        }
        #endregion

        #region Methods

        // reads the news with the specified news id
        public Response Read(int intNewsId, int intActionUserId)
        {
            // Id and ActionUserId are set from the arguments before the query, so the catch block
            // can cast ActionUserId without it being null, and Id keeps the requested value even
            // when no row comes back. Only the first row is used. A DBNull column leaves the
            // matching property as it was rather than clearing it; for a fresh object that means
            // empty strings and default(DateTime).
            DalGardeTro dalGardeTro = new DalGardeTro();

            Id = intNewsId;
            ActionUserId = intActionUserId;

            try
            {
                // attempts to read the news
                mdtblResponse = dalGardeTro.NewsRead(intNewsId, intActionUserId);

                // Control Flow based on Rows in mdtblResponse
                if (mdtblResponse.Rows.Count == 0)
                    return Response.Failure;
                else
                {
                    // Set values for the news
                    if (mdtblResponse.Rows[0]["ID"] != DBNull.Value)
                        Id = (int)mdtblResponse.Rows[0]["ID"];

                    // Like the ID cast above, this and the casts below unbox the stored value, so
                    // each column must hold exactly the named type; an ID stored as a 64-bit
                    // value, for instance, fails the (int) cast with InvalidCastException and the
                    // call returns Failure.
                    if (mdtblResponse.Rows[0]["Title"] != DBNull.Value)
                        Title = (string)mdtblResponse.Rows[0]["Title"];

                    if (mdtblResponse.Rows[0]["Author"] != DBNull.Value)
                        Author = (string)mdtblResponse.Rows[0]["Author"];

                    if (mdtblResponse.Rows[0]["NewsDate"] != DBNull.Value)
                        Date = (DateTime)mdtblResponse.Rows[0]["NewsDate"];

                    if (mdtblResponse.Rows[0]["NewsTime"] != DBNull.Value)
                        Time = (DateTime)mdtblResponse.Rows[0]["NewsTime"];

                    if (mdtblResponse.Rows[0]["Content"] != DBNull.Value)
                        Content = (string)mdtblResponse.Rows[0]["Content"];

                    // A row whose columns are all DBNull still counts as Success; a missing column
                    // name makes the DataRow indexer throw ArgumentException instead, which ends
                    // in the catch.
                    return Response.Success;
                }
            }
            catch (Exception error)
            {

                // log any error occurred
                LogItem log = new LogItem();
                log.Create("Error: News.Read(string, int). " + error.Message, (int)ActionUserId, LogType.Errors);
                log = null;

                // Any exception, such as a connection failure, is reported as Failure just like an
                // empty result, so the return value alone does not tell the two apart.
                return Response.Failure;
            }
            finally
            {
                dalGardeTro = null;
            } 
        }


        // returns the list of the lastest news in the database
        public static IList<News> ReturnList(int intActionUserId)
        {
            // Static, so the temporary entNews only carries the action user id for logging and
            // owns the list that is returned. An empty table yields an empty list rather than
            // null. Each row becomes a new News whose DBNull columns keep their defaults, for
            // instance a null Id when ID is DBNull.
            DalGardeTro dalGardeTro = new DalGardeTro();
            DataTable dtblNews;
            News entNews = new News();
            entNews.ActionUserId = intActionUserId;

            try
            {
                dtblNews = dalGardeTro.NewsReturnList(intActionUserId);
                if (dtblNews.Rows.Count == 0)
                {
                    return entNews.NewsList;
                }

                

                foreach (DataRow dr in dtblNews.Rows)
                {
                    News entRetrievedNews = new News();
                    if (dr["ID"] != DBNull.Value)
                        entRetrievedNews.Id = (int)dr["ID"];

                    if (dr["Title"] != DBNull.Value)
                        entRetrievedNews.Title = (string)dr["Title"];

                    if (dr["Author"] != DBNull.Value)
                        entRetrievedNews.Author = (string)dr["Author"];

                    if (dr["NewsDate"] != DBNull.Value)
                        entRetrievedNews.Date = (DateTime)dr["NewsDate"];

                    if (dr["NewsTime"] != DBNull.Value)
                        entRetrievedNews.Time = (DateTime)dr["NewsTime"];

                    if (dr["Content"] != DBNull.Value)
                        entRetrievedNews.Content = (string)dr["Content"];

                    // Rows are added in the order the table returns them; no sorting or
                    // de-duplication happens here.
                    entNews.NewsList.Add(entRetrievedNews);
                    
                }

                return entNews.NewsList;
            }
            catch (Exception error)
            {
                // Log any errors that occurred
                LogItem log = new LogItem();
                log.Create("Error: News.ReturnList(int). " + error.Message, (int)entNews.ActionUserId, LogType.Errors);
                log = null;

                // The original exception is not attached; only its message reaches the log, and
                // the caller sees this generic ApplicationException.
                throw new ApplicationException("Error Returning News List.");
            }
            finally
            {
                dalGardeTro = null;
            }
        }

        // returns the latest news in the database
        public static IList<News> ReturnTopOne( int intActionUserId)
        {
            // Uses the same row-to-News mapping as ReturnList, fed by NewsReturnTop1. The result
            // is still a list, and every row the query returns is added, so its length is whatever
            // the query yields, zero included.
            DalGardeTro dalGardeTro = new DalGardeTro();
            DataTable dtblNews;
            News entNews = new News();
            entNews.ActionUserId = intActionUserId;

            try
            {
                dtblNews = dalGardeTro.NewsReturnTop1(intActionUserId);
                if (dtblNews.Rows.Count == 0)
                {
                    return entNews.NewsList;
                }

                News entRetrievedNews;

                foreach (DataRow dr in dtblNews.Rows)
                {
                    entRetrievedNews = new News();
                    if (dr["ID"] != DBNull.Value)
                        entRetrievedNews.Id = (int)dr["ID"];

                    if (dr["Title"] != DBNull.Value)
                        entRetrievedNews.Title = (string)dr["Title"];

                    if (dr["Author"] != DBNull.Value)
                        entRetrievedNews.Author = (string)dr["Author"];

                    if (dr["NewsDate"] != DBNull.Value)
                        entRetrievedNews.Date = (DateTime)dr["NewsDate"];

                    if (dr["NewsTime"] != DBNull.Value)
                        entRetrievedNews.Time = (DateTime)dr["NewsTime"];

                    if (dr["Content"] != DBNull.Value)
                        entRetrievedNews.Content = (string)dr["Content"];

                    entNews.NewsList.Add(entRetrievedNews);
                    
                }

                return entNews.NewsList;
            }
            catch (Exception error)
            {
                // Log any errors that occurred
                LogItem log = new LogItem();
                log.Create("Error: News.ReturnList(int). " + error.Message, (int)entNews.ActionUserId, LogType.Errors);
                log = null;

                throw new ApplicationException("Error Returning News List.");
            }
            finally
            {
                dalGardeTro = null;
            }
        }

        // returns the list of the lastest news in the database
        public virtual DataTable ReturnNewsList(int intActionUserID)
        {
            // Reads the same NewsReturnList data as ReturnList but returns it as a new DataTable
            // with ID as Int32 and every other column as String, keeping the raw table in
            // mdtblResponse. On an empty result the returned table has no columns at all, because
            // columns are added only after the row check; callers binding by column name must
            // allow for that.
            DalGardeTro dalGardeTro = new DalGardeTro();
            DataTable dtblFilteredResponse = new DataTable();
            // This first DataColumn is only a placeholder; dc is reassigned before each
            // Columns.Add.
            DataColumn dc = new DataColumn();

            ActionUserId = intActionUserID;

            try
            {
                mdtblResponse = dalGardeTro.NewsReturnList(intActionUserID);
                if (mdtblResponse.Rows.Count == 0)
                {
                    return dtblFilteredResponse;
                }



                dc = new DataColumn("ID", Type.GetType("System.Int32"));
                dtblFilteredResponse.Columns.Add(dc);

                dc = new DataColumn("Title", Type.GetType("System.String"));
                dtblFilteredResponse.Columns.Add(dc);

                dc = new DataColumn("Author", Type.GetType("System.String"));
                dtblFilteredResponse.Columns.Add(dc);

                dc = new DataColumn("NewsDate", Type.GetType("System.String"));
                dtblFilteredResponse.Columns.Add(dc);

                dc = new DataColumn("NewsTime", Type.GetType("System.String"));
                dtblFilteredResponse.Columns.Add(dc);

                dc = new DataColumn("Content", Type.GetType("System.String"));
                dtblFilteredResponse.Columns.Add(dc);

                foreach (DataRow dr in mdtblResponse.Rows)
                {
                    DataRow drNewRow = dtblFilteredResponse.NewRow();

                    // ID is converted without a DBNull check: Convert.ToInt32 throws
                    // InvalidCastException on DBNull, so one such row makes the whole call throw
                    // ApplicationException.
                    drNewRow["ID"] = Convert.ToInt32(dr["ID"]);

                    if (dr["Title"] != DBNull.Value)
                        drNewRow["Title"] = (string)dr["Title"];

                    if (dr["Author"] != DBNull.Value)
                        drNewRow["Author"] = (string)dr["Author"];

                    // ToShortDateString here and ToShortTimeString below use the current culture,
                    // so the same row renders differently under different thread cultures; a
                    // source value that is neither a date nor a parsable string makes
                    // Convert.ToDateTime throw.
                    if (dr["NewsDate"] != DBNull.Value)
                        drNewRow["NewsDate"] = Convert.ToDateTime(dr["NewsDate"]).ToShortDateString();

                    if (dr["NewsTime"] != DBNull.Value)
                        drNewRow["NewsTime"] = Convert.ToDateTime(dr["NewsTime"]).ToShortTimeString();

                    if (dr["Content"] != DBNull.Value)
                        drNewRow["Content"] = (string)dr["Content"];
                    // Columns skipped above because their source was DBNull stay DBNull in the new
                    // row.
                    dtblFilteredResponse.Rows.Add(drNewRow);

                }

                return dtblFilteredResponse;
            }
            catch (Exception error)
            {
                // Log any errors that occurred
                LogItem log = new LogItem();
                log.Create("Error: News.ReturnSearch(int, string, string). " + error.Message, (int)ActionUserId, LogType.Errors);
                log = null;

                mstrResponseMessage += error.Message;
                // The thrown ApplicationException carries no message or inner exception; the error
                // text survives only in the log and in the private message field.
                throw new ApplicationException();
            }
            finally
            {
                dalGardeTro = null;
            } 
        }


        // retreives the detailed information of the news based on id
        public virtual DataTable ReturnDayNews(int intNewsID, int intActionUserID)
        {
            // Passes the news id as the first argument of NewsSearchByDate, then builds the same
            // six-column string table as ReturnNewsList, with the same empty-result and DBNull
            // behaviour; only the source query differs.
            DalGardeTro dalGardeTro = new DalGardeTro();
            DataTable dtblFilteredResponse = new DataTable();
            DataColumn dc = new DataColumn();

            ActionUserId = intActionUserID;

            try
            {
                mdtblResponse = dalGardeTro.NewsSearchByDate(intNewsID, intActionUserID);
                if (mdtblResponse.Rows.Count == 0)
                {
                    return dtblFilteredResponse;
                }



                dc = new DataColumn("ID", Type.GetType("System.Int32"));
                dtblFilteredResponse.Columns.Add(dc);

                dc = new DataColumn("Title", Type.GetType("System.String"));
                dtblFilteredResponse.Columns.Add(dc);

                dc = new DataColumn("Author", Type.GetType("System.String"));
                dtblFilteredResponse.Columns.Add(dc);

                dc = new DataColumn("NewsDate", Type.GetType("System.String"));
                dtblFilteredResponse.Columns.Add(dc);

                dc = new DataColumn("NewsTime", Type.GetType("System.String"));
                dtblFilteredResponse.Columns.Add(dc);

                dc = new DataColumn("Content", Type.GetType("System.String"));
                dtblFilteredResponse.Columns.Add(dc);

                foreach (DataRow dr in mdtblResponse.Rows)
                {
                    DataRow drNewRow = dtblFilteredResponse.NewRow();

                    drNewRow["ID"] = Convert.ToInt32(dr["ID"]);

                    if (dr["Title"] != DBNull.Value)
                        drNewRow["Title"] = (string)dr["Title"];

                    if (dr["Author"] != DBNull.Value)
                        drNewRow["Author"] = (string)dr["Author"];

                    if (dr["NewsDate"] != DBNull.Value)
                        drNewRow["NewsDate"] = Convert.ToDateTime(dr["NewsDate"]).ToShortDateString();

                    if (dr["NewsTime"] != DBNull.Value)
                        drNewRow["NewsTime"] = Convert.ToDateTime(dr["NewsTime"]).ToShortTimeString();

                    if (dr["Content"] != DBNull.Value)
                        drNewRow["Content"] = (string)dr["Content"];

                    dtblFilteredResponse.Rows.Add(drNewRow);

                }

                return dtblFilteredResponse;
            }
            catch (Exception error)
            {
                // Log any errors that occurred
                LogItem log = new LogItem();
                log.Create("Error: News.ReturnSearch(int, string, string). " + error.Message, (int)ActionUserId, LogType.Errors);
                log = null;

                mstrResponseMessage += error.Message;
                throw new ApplicationException();
            }
            finally
            {
                dalGardeTro = null;
            } 
        }


        // deletes the specified news
        public Response Delete(int intNewsId, int intActionUserID)
        {
            // Unlike Read, this leaves Id and ActionUserId untouched and logs with the argument
            // instead; the data layer's Response is returned as it is.
            DalGardeTro dalGardeTro = new DalGardeTro();

            try
            {
                return dalGardeTro.NewsDelete(intNewsId, intActionUserID);
            }
            catch (Exception error)
            {
                LogItem log = new LogItem();
                log.Create("Error: News.Delete(int, int). " + error.Message, intActionUserID, LogType.Errors);
                log = null;

                mstrResponseMessage += error.Message;
                return Response.Failure;
            }
            finally
            {
                dalGardeTro = null;
            }
        }



        #endregion

        #region News Actions

        /// <summary>
        /// Does not call Validate, so a caller wanting the property checks must call
        /// Validate(Validations.Create) first. Id is neither passed to NewsCreate nor updated from
        /// its result.
        /// </summary>
        public Response Create() // creates a News entry in the database
        {
            DalGardeTro dalGardeTro = new DalGardeTro();

            try
            {
                // Convert.ToInt32 turns an unset Id or ActionUserId into 0 for the lookup. A found
                // row also overwrites this object's Title, Author, Date, Time and Content, and
                // Read always replaces Id and ActionUserId.
                if (Actioneer == Actioneer.Service)
                {
                    // checks whether the news is already in the database
                    mResponse = this.Read(Convert.ToInt32(Id), Convert.ToInt32(ActionUserId));
                    // The insert goes ahead only when Read's result equals Response value 0; Read
                    // returns Failure both when no row exists and when its query throws.
                    if (mResponse != 0)
                    {
                        mstrResponseMessage += "News Already in Database. ";
                        return Response.Failure;
                    }

                    // adds the news in the database through the data access layer
                    mResponse = dalGardeTro.NewsCreate(Title, Author, Date, Time, Content, (int) Actioneer);
                    // The numeric Actioneer value, not ActionUserId, is sent as the last
                    // NewsCreate argument; a result equal to Response value 0 is treated as
                    // failure.
                    if (mResponse == 0)
                    {
                        mstrResponseMessage += "GardeTro.NewsCreate(string, string, string, DateTime, string, string, int) Failed. ";
                        return Response.Failure;
                    }

                    return Response.Success;
                }
                else if (Actioneer == Actioneer.Application)
                {
                    // adds the news in the database through the data access layer
                    mResponse = dalGardeTro.NewsCreate(Title, Author, Date, Time, Content, (int)Actioneer);
                    // Unlike the Service branch, no Read precedes this insert, so no existence
                    // check is made.
                    if (mResponse == 0)
                    {
                        mstrResponseMessage += "GardeTro.NewsCreate(string, string, string, DateTime, string, string, int) Failed. ";
                        return Response.Failure;
                    }

                    return Response.Success;
                }
                else
                {
                    // Any other Actioneer value ends here without a database call.
                    mstrResponseMessage += "Failed to set one or more of the following Properties: ";
                    mstrResponseMessage += "ActionUserId, Vin, Year, ManufacturerId, ModelId, SubModelId, Color, Doors. ";
                    return Response.Failure;
                }
            }
            catch (Exception error)
            {

                // Log any errors that occurred
                LogItem log = new LogItem();
                // Convert.ToInt32 turns a null ActionUserId into 0, so the conversion in the log
                // call does not throw on an unset user id.
                log.Create("Error: Coop.Create(). " + error.Message, Convert.ToInt32(ActionUserId), LogType.Errors);
                log = null;

                mstrResponseMessage += error.Message;
                return Response.Failure;
            }
            finally
            {
                dalGardeTro = null;
            }
        }

        public Response Update() // updates the news in the data base
        {
            // Both accepted Actioneer values make the same NewsUpdate call; the Actioneer only
            // gates whether the call happens and is passed as the last argument. Validate is not
            // called. A null Id makes the (int) cast throw InvalidOperationException, which the
            // catch turns into Failure with the message appended.
            DalGardeTro dalGardeTro = new DalGardeTro();

            try
            {
                if (this.Actioneer == Actioneer.Service)
                {
                    // updates the news in the database through the data access layer
                    mResponse = dalGardeTro.NewsUpdate((int)Id, Title, Author, Date, Time, Content, (int)Actioneer);
                    if (mResponse == 0)
                        {
                            mstrResponseMessage += "GardeTro.NewsUpdate(int, string, string, string, DateTime, string, string, int) Failed. ";
                            return Response.Failure;
                        }

                    return Response.Success;
                }
                else if (Actioneer == Actioneer.Application)
                {
                    // updates the news in the database through the data access layer
                    mResponse = dalGardeTro.NewsUpdate((int)Id, Title, Author, Date, Time, Content, (int)Actioneer);
                    if (mResponse == 0)
                    {
                        mstrResponseMessage += "GardeTro.NewsUpdate(int, string, string, string, DateTime, string, string, int) Failed. ";
                        return Response.Failure;
                    }

                    return Response.Success;
                }
                else
                    return Response.Failure;
            }
            catch (Exception error)
            {

                // Log any errors that occurred
                LogItem log = new LogItem();
                log.Create("Error: News.Update(). " + error.Message, Convert.ToInt32(ActionUserId), LogType.Errors);
                log = null;

                mstrResponseMessage += error.Message;
                return Response.Failure;
            }
            finally
            {
                dalGardeTro = null;
            }
        }

        /// <summary>
        /// Checks the properties a caller has set before Create or Update; neither of those calls
        /// it, so callers run it themselves. Create requires non-empty Title, Author and Content
        /// and a Date other than default(DateTime); Update also requires a non-null Id. For
        /// example, a fresh object with only Title and Author set fails Create, because Date is
        /// still default(DateTime) and Content is empty.
        /// </summary>
        public virtual Response Validate(Validations Validation)
        {
            switch (Validation)
            {
                case Validations.Create:
                   switch (Actioneer)
                   {
                       case Actioneer.Service:
                           if (!string.IsNullOrEmpty(Title) & !string.IsNullOrEmpty(Author) & Date != default(DateTime) & Time != null & !string.IsNullOrEmpty(Content))
                               return Response.Success;
                           else
                           {
                               mstrResponseMessage += "Failed to set one or more of the following Properties: ";
                               mstrResponseMessage += "Title, Author, Date, Detail, Summary. ";
                               return Response.Failure;
                           }
                       case Actioneer.Application:
                           if (!string.IsNullOrEmpty(Title) & !string.IsNullOrEmpty(Author) & Date != default(DateTime) & Time != null & !string.IsNullOrEmpty(Content))
                               return Response.Success;
                           else
                           {
                               mstrResponseMessage += "Failed to set one or more of the following Properties: ";
                               mstrResponseMessage += "Title, Author, Date, Detail, Summary. ";
                               return Response.Failure;
                           }
                       // An Actioneer other than Service or Application fails without adding any
                       // message.
                       default:
                           return Response.Failure;
                   }

                case Validations.Update:
                   switch (Actioneer)
                   {
                       case Actioneer.Service:
                           if (Id != null & !string.IsNullOrEmpty(Title) & !string.IsNullOrEmpty(Author) & Date != default(DateTime) & Time != null & !string.IsNullOrEmpty(Content))
                               return Response.Success;
                           else
                           {
                               mstrResponseMessage += "Failed to set one or more of the following Properties: ";
                               mstrResponseMessage += "Id, Title, Author, Date, Detail, Summary. ";
                               return Response.Failure;
                           }
                       case Actioneer.Application:
                           if (Id != null & !string.IsNullOrEmpty(Title) & !string.IsNullOrEmpty(Author) & Date != default(DateTime) & Time != null & !string.IsNullOrEmpty(Content))
                               return Response.Success;
                           else
                           {
                               mstrResponseMessage += "Failed to set one or more of the following Properties: ";
                               mstrResponseMessage += "Id, Title, Author, Date, Detail, Summary. ";
                               return Response.Failure;
                           }
                       default:
                           return Response.Failure;
                   }

                // An unknown Validations value likewise fails without a message.
                default:
                    return Response.Failure;
            }
        }

        #endregion
    }
}
