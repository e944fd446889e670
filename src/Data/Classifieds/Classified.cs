/*
 * Holds one boat classified listing and moves it between the data layer and callers. Read fills
 * the current instance from the first row the data layer returns, and the static ReturnList builds
 * one new instance per row; both then fetch each listing's photo list by its stored ID. The two
 * search methods copy selected columns into a new DataTable rather than into objects. Create and
 * Update first call Validate in the matching mode, then branch on Actioneer before calling the
 * data layer, while Delete goes straight to it. Failures are logged with the acting user ID and,
 * in several methods, appended to a private message field that nothing in the class clears.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Collections.Generic;

using GardeTro.DAL;
using GardeTro.Log;
using GardeTro.Common;

namespace GardeTro.Classifieds
{
    /// <summary>
    /// Marked serializable so instances, including their photo list, child list and cached
    /// DataTable, can go through runtime serialization. Every field type stored here has to stay
    /// serializable for that to keep working.
    /// </summary>
    [Serializable] 
    public class Classified : GardeTro.Common.IIdentity
    {
        #region Member Variables
        /// <summary>
        /// Backing field for Id. It is null until a caller sets it or Read or ReturnList load a
        /// row. Validate in Update mode requires it; Create mode does not check it.
        /// </summary>
        private int? mintClassifiedID;
        /// <summary>
        /// Every method that logs passes this ID to LogItem. Read and both search methods set it
        /// from their argument before their try block, so the (int) casts in their catch blocks
        /// always have a value.
        /// </summary>
        private int? mintActionUserId;
        private int? mintTypeID;
        /// <summary>
        /// Read and ReturnList fill only the numeric TypeId; this object is set only through
        /// BoatTypeDetail.
        /// </summary>
        private BoatType mTypeDetail;
        private int? mintMakeID;
        private Make mMakeDetail;
        private int? mintContactID;
        /// <summary>
        /// All string fields start as string.Empty. Validate's null checks therefore pass unless a
        /// caller explicitly assigns null, and Read leaves the empty default in place for any
        /// column that comes back as DBNull.
        /// </summary>
        private string mstrDealerName = string.Empty;
        private string mstrContactFirstName = string.Empty;
        private string mstrContactLastName = string.Empty;
        private string mstrAddress = string.Empty;
        private string mstrCity = string.Empty;
        private string mstrState = string.Empty;
        private string mstrZIPCode = string.Empty;
        private string mstrTelephone1 = string.Empty;
        private string mstrTelephone2 = string.Empty;
        private string mstrEmail = string.Empty;
        private string mstrUrl = string.Empty;
        private string mstrYear = string.Empty;
        private string mstrLength = string.Empty;
        private string mstrBeamFt = string.Empty;
        private string mstrBeamIn = string.Empty;
        private string mstrPrice = string.Empty;
        private string mstrBoatDescription = string.Empty;
        private string mstrOtherType = string.Empty;
        /// <summary>
        /// Chooses the branch taken in Create, Update and Validate. Any value other than Service or
        /// Application makes Validate return Failure, so Create and Update then return
        /// InsufficientData without reaching the data layer.
        /// </summary>
        private Actioneer mActioneer;
        /// <summary>
        /// Read and ReturnList do not set this; the search-by-parameters table carries DatePosted
        /// as a column of its own.
        /// </summary>
        private DateTime mdteDatePosted;
        /// <summary>
        /// Starts as an empty list so callers can add photos before Create. Read and ReturnList
        /// replace it with the result of Photo.ClassifiedReturnList whenever the row has an ID.
        /// </summary>
        private IList<Photo> mPhotoList = new List<Photo>();
        /// <summary>
        /// The static ReturnList uses this as the accumulator on a throwaway instance, and the list
        /// it returns is that instance's list.
        /// </summary>
        private IList<Classified> mClassifiedList = new List<Classified>();
        // Response
        private string mstrResponseMessage = string.Empty;
        /// <summary>
        /// Holds the most recent Read or data-layer response inside Create and Update so it can be
        /// tested against Failure.
        /// </summary>
        private Response mResponse;
        /// <summary>
        /// Read and both search methods overwrite this with the data layer's table. The searches
        /// copy out of it into a fresh table, so this cached copy keeps the raw source columns
        /// until the next call.
        /// </summary>
        private DataTable mdtblResponse;
        #endregion

        #region Constructors
        /// <summary>
        /// Leaves every nullable ID null and every string empty; callers then set properties
        /// directly or call Read.
        /// </summary>
        public Classified()
        {
        }
        #endregion

        #region IIdentity Members

        public int? ActionUserId
        {
            get { return mintActionUserId; }
            set { mintActionUserId = value; }
        }

        /// <summary>
        /// Read sets this to its argument before querying, then again from the row's ID column. A
        /// Read that finds nothing still leaves Id equal to the requested value.
        /// </summary>
        public int? Id
        {
            get { return mintClassifiedID; }
            set { mintClassifiedID = value; }
        }

        #endregion

        #region Properties
        /// <summary>
        /// Must be non-null for both Create and Update. Both methods cast it with (int), and only
        /// the Validate check keeps that cast from throwing.
        /// </summary>
        public int? TypeId
        {
            get { return mintTypeID; }
            set { mintTypeID = value; }
        }

        /// <summary>
        /// Holds a full BoatType object; the data-layer calls here take TypeId instead.
        /// </summary>
        public BoatType BoatTypeDetail
        {
            get { return mTypeDetail; }
            set { mTypeDetail = value; }
        }

        public int? MakeId
        {
            get { return mintMakeID; }
            set { mintMakeID = value; }
        }

        public Make BoatMakeDetail
        {
            get { return mMakeDetail; }
            set { mMakeDetail = value; }
        }

        /// <summary>
        /// Required only in Update mode. Create neither validates it nor passes it to the data
        /// layer.
        /// </summary>
        public int? ContactID
        {
            get { return mintContactID; }
            set { mintContactID = value; }
        }

        public string DealerName
        {
            get { return mstrDealerName; }
            set { mstrDealerName = value; }
        }
        public string ContactFirstName
        {
            get { return mstrContactFirstName; }
            set { mstrContactFirstName = value; }
        }
        public string ContactLastName
        {
            get { return mstrContactLastName; }
            set { mstrContactLastName = value; }
        }
        public string Address
        {
            get { return mstrAddress; }
            set { mstrAddress = value; }
        }
        public string City
        {
            get { return mstrCity; }
            set { mstrCity = value; }
        }
        public string State
        {
            get { return mstrState; }
            set { mstrState = value; }
        }
        public string ZIPCode
        {
            get { return mstrZIPCode; }
            set { mstrZIPCode = value; }
        }
        public string Telephone1
        {
            get { return mstrTelephone1; }
            set { mstrTelephone1 = value; }
        }
        public string Telephone2
        {
            get { return mstrTelephone2; }
            set { mstrTelephone2 = value; }
        }
        public string Email
        {
            get { return mstrEmail; }
            set { mstrEmail = value; }
        }
        public string Url
        {
            get { return mstrUrl; }
            set { mstrUrl = value; }
        }
        public string Year
        {
            get { return mstrYear; }
            set { mstrYear = value; }
        }
        public string Length
        {
            get { return mstrLength; }
            set { mstrLength = value; }
        }
        public string BeamFt
        {
            get { return mstrBeamFt; }
            set { mstrBeamFt = value; }
        }
        public string BeamIn
        {
            get { return mstrBeamIn; }
            set { mstrBeamIn = value; }
        }
        public string Price
        {
            get { return mstrPrice; }
            set { mstrPrice = value; }
        }
        public string BoatDescription
        {
            get { return mstrBoatDescription; }
            set { mstrBoatDescription = value; }
        }
        /// <summary>
        /// Compared with == and switched on in Validate; only the Service and Application values
        /// lead anywhere.
        /// </summary>
        public Actioneer Actioneer
        {
            get { return mActioneer; }
            set { mActioneer = value; }
        }
        /// <summary>
        /// Passed whole to the data layer by Create and Update, so photos added here travel with
        /// the listing.
        /// </summary>
        public IList<Photo> PhotoList
        {
            get { return mPhotoList; }
            set { mPhotoList = value; }
        }
        /// <summary>
        /// Filled only by the static ReturnList on its own holder instance; instance methods never
        /// add to it.
        /// </summary>
        public IList<Classified> ClassifiedList
        {
            get { return mClassifiedList; }
            set { mClassifiedList = value; }
        }

        public string OtherType
        {
            get { return mstrOtherType; }
            set { mstrOtherType = value; }
        }
        
        public DateTime DatePosted
        {
            get
            {
                return mdteDatePosted;
            }

            set
            {
                mdteDatePosted = value;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Returns a single classified
        /// </summary>
        public Response Read(int intClassifiedId, int intActionUserId)
        {
            // Returns Success only when the data layer yields at least one row and copying it
            // raises nothing. An empty result and an exception both return Failure, but only the
            // exception is logged.
            DalGardeTro rDalGardeTro = new DalGardeTro();
            // Set before the query so the catch block's (int)ActionUserId cast has a value, and so
            // Id reflects the request even when no row comes back.
            Id = intClassifiedId;
            ActionUserId = intActionUserId;

            try
            {
                // Only row 0 is used below; any further rows the data layer returns are ignored.
                mdtblResponse = rDalGardeTro.ClassifiedRead(intClassifiedId, intActionUserId);

                // No Records Found - Just Return
                if (mdtblResponse.Rows.Count == 0)
                {
                    return Response.Failure;
                }

                // The photo lookup runs only when the row carries an ID, and it uses that stored
                // ID rather than the argument.
                if (mdtblResponse.Rows[0]["ID"] != DBNull.Value)
                {
                    // A direct (int) unbox, so the ID column must arrive as Int32. Any other
                    // numeric type throws InvalidCastException here, and the method returns
                    // Failure.
                    Id = (int)mdtblResponse.Rows[0]["ID"];

                    Photo rPhoto = new Photo();
                    // Replaces the whole PhotoList, discarding any photos the caller had already
                    // added to this instance.
                    PhotoList = rPhoto.ClassifiedReturnList(intActionUserId, Convert.ToInt32(Id));
                }

                // Each column is copied only when it is not DBNull, so a null column leaves this
                // instance's earlier value instead of clearing it. Reading listing 7 into an
                // object that held listing 5 keeps listing 5's Url if listing 7's Url is null.
                // Convert.ToInt32 here accepts any numeric column type, unlike the (int) casts.
                if (mdtblResponse.Rows[0]["ContactID"] != DBNull.Value) ContactID = Convert.ToInt32(mdtblResponse.Rows[0]["ContactID"]);
                if (mdtblResponse.Rows[0]["DealerName"] != DBNull.Value) DealerName = (string)mdtblResponse.Rows[0]["DealerName"];
                if (mdtblResponse.Rows[0]["ContactFirstName"] != DBNull.Value) ContactFirstName = (string)mdtblResponse.Rows[0]["ContactFirstName"];
                if (mdtblResponse.Rows[0]["ContactLastName"] != DBNull.Value) ContactLastName = (string)mdtblResponse.Rows[0]["ContactLastName"];
                if (mdtblResponse.Rows[0]["ContactFirstName"] != DBNull.Value) ContactFirstName = (string)mdtblResponse.Rows[0]["ContactFirstName"];
                if (mdtblResponse.Rows[0]["Address"] != DBNull.Value) Address = (string)mdtblResponse.Rows[0]["Address"];
                if (mdtblResponse.Rows[0]["City"] != DBNull.Value) City = (string)mdtblResponse.Rows[0]["City"];
                if (mdtblResponse.Rows[0]["State"] != DBNull.Value) State = (string)mdtblResponse.Rows[0]["State"];
                if (mdtblResponse.Rows[0]["ZIPCode"] != DBNull.Value) ZIPCode = (string)mdtblResponse.Rows[0]["ZIPCode"];
                if (mdtblResponse.Rows[0]["Telephone1"] != DBNull.Value) Telephone1 = (string)mdtblResponse.Rows[0]["Telephone1"];
                if (mdtblResponse.Rows[0]["Telephone2"] != DBNull.Value) Telephone2 = (string)mdtblResponse.Rows[0]["Telephone2"];
                if (mdtblResponse.Rows[0]["Email"] != DBNull.Value) Email = (string)mdtblResponse.Rows[0]["Email"];
                if (mdtblResponse.Rows[0]["Url"] != DBNull.Value) Url = (string)mdtblResponse.Rows[0]["Url"];
                // IDType and IDMake use direct casts, so both columns must be Int32. Read is the
                // only loader here that fills TypeId and MakeId.
                if (mdtblResponse.Rows[0]["IDType"] != DBNull.Value) TypeId = (int)mdtblResponse.Rows[0]["IDType"];
                if (mdtblResponse.Rows[0]["IDMake"] != DBNull.Value) MakeId = (int)mdtblResponse.Rows[0]["IDMake"];
                if (mdtblResponse.Rows[0]["Year"] != DBNull.Value) Year = (string)mdtblResponse.Rows[0]["Year"];
                if (mdtblResponse.Rows[0]["Length"] != DBNull.Value) Length = (string)mdtblResponse.Rows[0]["Length"];
                if (mdtblResponse.Rows[0]["BeamFt"] != DBNull.Value) BeamFt = (string)mdtblResponse.Rows[0]["BeamFt"];
                if (mdtblResponse.Rows[0]["BeamIn"] != DBNull.Value) BeamIn = (string)mdtblResponse.Rows[0]["BeamIn"];
                if (mdtblResponse.Rows[0]["Price"] != DBNull.Value) Price = (string)mdtblResponse.Rows[0]["Price"];
                if (mdtblResponse.Rows[0]["Description"] != DBNull.Value) BoatDescription = (string)mdtblResponse.Rows[0]["Description"];
                if (mdtblResponse.Rows[0]["OtherType"] != DBNull.Value) OtherType = (string)mdtblResponse.Rows[0]["OtherType"];

                // Reached only after every present column has been copied, so a cast failure
                // partway through leaves a partly updated object behind while the method returns
                // Failure.
                return Response.Success;
            }
            catch (Exception ex)
            {
                LogItem log = new LogItem();
                // ActionUserId was assigned from the argument before the try, so this cast cannot
                // meet null.
                log.Create("Error: Classified.Read(string, int). " + ex.Message, (int)ActionUserId, LogType.Errors);
                log = null;

                // Exceptions become Failure instead of propagating. Create's existence check
                // therefore treats a failed read the same way as a missing record.
                return Response.Failure;
            }
            finally
            {
                rDalGardeTro = null;
            }
        }

        /// <summary>
        /// Builds a new Classified for each row and runs one photo lookup for each row that has an
        /// ID, so N rows cost 1 + N data-layer calls; three listings mean four calls. Unlike Read,
        /// it leaves TypeId and MakeId null on every item. On any exception it logs and throws
        /// instead of returning a partial list.
        /// </summary>
        public static IList<Classified> ReturnList(int intActionUserId)
        {
            DalGardeTro rDalGardeTro = new DalGardeTro();
            DataTable rDataTable;
            // This instance exists only to hold the result list and the user ID for the catch
            // block's log call.
            Classified rClassified = new Classified();
            rClassified.ActionUserId = intActionUserId;

            try
            {
                // The data layer receives only the acting user ID; this method applies no filter
                // of its own.
                rDataTable = rDalGardeTro.ClassifiedReturnList(intActionUserId);

                // No Records Found - Just Return
                if (rDataTable.Rows.Count == 0)
                {
                    // An empty result returns the empty list, never null.
                    return rClassified.ClassifiedList;
                }

                foreach (DataRow row in rDataTable.Rows)
                {
                    // A fresh instance per row means DBNull columns keep constructor defaults
                    // (empty strings, null IDs), so values never carry over from one row to the
                    // next.
                    Classified tmpData = new Classified();

                    if (row["ID"] != DBNull.Value)
                    {
                        // Same Int32 unbox rule as in Read; a mismatched type aborts the whole
                        // list.
                        tmpData.Id = (int)row["ID"];

                        Photo rPhoto = new Photo();
                        tmpData.PhotoList = rPhoto.ClassifiedReturnList(intActionUserId, Convert.ToInt32(tmpData.Id));
                    }

                    // Convert.ToInt32 accepts any numeric ContactID column type; the string
                    // columns below use direct casts and need real strings.
                    if (row["ContactID"] != DBNull.Value) tmpData.ContactID = Convert.ToInt32(row["ContactID"]);
                    if (row["DealerName"] != DBNull.Value) tmpData.DealerName = (string)row["DealerName"];
                    if (row["ContactFirstName"] != DBNull.Value) tmpData.ContactFirstName = (string)row["ContactFirstName"];
                    if (row["ContactLastName"] != DBNull.Value) tmpData.ContactLastName = (string)row["ContactLastName"];
                    if (row["ContactFirstName"] != DBNull.Value) tmpData.ContactFirstName = (string)row["ContactFirstName"];
                    if (row["Address"] != DBNull.Value) tmpData.Address = (string)row["Address"];
                    if (row["City"] != DBNull.Value) tmpData.City = (string)row["City"];
                    if (row["State"] != DBNull.Value) tmpData.State = (string)row["State"];
                    if (row["ZIPCode"] != DBNull.Value) tmpData.ZIPCode = (string)row["ZIPCode"];
                    if (row["Telephone1"] != DBNull.Value) tmpData.Telephone1 = (string)row["Telephone1"];
                    if (row["Telephone2"] != DBNull.Value) tmpData.Telephone2 = (string)row["Telephone2"];
                    if (row["Email"] != DBNull.Value) tmpData.Email = (string)row["Email"];
                    if (row["Url"] != DBNull.Value) tmpData.Url = (string)row["Url"];
                    if (row["Year"] != DBNull.Value) tmpData.Year = (string)row["Year"];
                    if (row["Length"] != DBNull.Value) tmpData.Length = (string)row["Length"];
                    if (row["BeamFt"] != DBNull.Value) tmpData.BeamFt = (string)row["BeamFt"];
                    if (row["BeamIn"] != DBNull.Value) tmpData.BeamIn = (string)row["BeamIn"];
                    if (row["Price"] != DBNull.Value) tmpData.Price = (string)row["Price"];
                    if (row["Description"] != DBNull.Value) tmpData.BoatDescription = (string)row["Description"];
                    if (row["OtherType"] != DBNull.Value) tmpData.OtherType = (string)row["OtherType"];

                    rClassified.ClassifiedList.Add(tmpData);
                }

                // Items come back in the data layer's row order.
                return rClassified.ClassifiedList;
            }
            catch (Exception ex)
            {
                LogItem log = new LogItem();
                log.Create("Error: Classified.ReturnList(int). " + ex.Message, (int)rClassified.ActionUserId, LogType.Errors);
                log = null;

                // The thrown exception carries a fixed message and no inner exception, so the
                // cause survives only in the log entry.
                throw new ApplicationException("Error Returning Classified List.");
            }
            finally
            {
                rDalGardeTro = null;
            }
        }

        /// <summary>
        /// The filter arguments go to the data layer unchanged. The price bounds and length stay
        /// strings and are neither parsed nor checked here. The result is a flat DataTable with a
        /// fixed set of 25 columns rather than Classified objects, and no photo lookups are made.
        /// </summary>
        public virtual DataTable ReturnSearchByParameters(int intActionUserID, int intMakeID, string strPriceFrom, string strPriceTo, string strLength)
        {
            DalGardeTro rDalGardeTro = new DalGardeTro();
            // The result table starts with no columns; its columns are added only after the query
            // returns rows.
            DataTable rDataTable = new DataTable();
            DataColumn rDataColumn = new DataColumn();

            // Set before the try so the catch block's (int)ActionUserId cast has a value.
            ActionUserId = intActionUserID;

            try
            {
                mdtblResponse = rDalGardeTro.ClassifiedReturnSearchByParameters(intActionUserID, intMakeID, strPriceFrom, strPriceTo, strLength);

                if (mdtblResponse.Rows.Count == 0)
                {
                    // An empty search returns a DataTable with zero columns as well as zero rows,
                    // so callers that read columns by name must check the row count first.
                    return rDataTable;
                }

                // These Add calls fix the output schema. The loop below writes by column name, so
                // every name used there must be declared here with the same spelling.
                rDataColumn = new DataColumn("ID", typeof(int));
                rDataTable.Columns.Add(rDataColumn);
                rDataColumn = new DataColumn("IDContact", typeof(string));
                rDataTable.Columns.Add(rDataColumn);
                rDataColumn = new DataColumn("IDType", typeof(string));
                rDataTable.Columns.Add(rDataColumn);
                rDataColumn = new DataColumn("BoatType", typeof(string));
                rDataTable.Columns.Add(rDataColumn);
                rDataColumn = new DataColumn("IDMake", typeof(string));
                rDataTable.Columns.Add(rDataColumn);
                rDataColumn = new DataColumn("BoatMake", typeof(string));
                rDataTable.Columns.Add(rDataColumn);
                rDataColumn = new DataColumn("Year", typeof(string));
                rDataTable.Columns.Add(rDataColumn);
                rDataColumn = new DataColumn("Length", typeof(string));
                rDataTable.Columns.Add(rDataColumn);
                rDataColumn = new DataColumn("BeamFt", typeof(string));
                rDataTable.Columns.Add(rDataColumn);
                rDataColumn = new DataColumn("BeamIn", typeof(string));
                rDataTable.Columns.Add(rDataColumn);
                rDataColumn = new DataColumn("Price", typeof(string));
                rDataTable.Columns.Add(rDataColumn);
                rDataColumn = new DataColumn("Description", typeof(string));
                rDataTable.Columns.Add(rDataColumn);
                rDataColumn = new DataColumn("ContactFirstName", typeof(string));
                rDataTable.Columns.Add(rDataColumn);
                rDataColumn = new DataColumn("ContactLastName", typeof(string));
                rDataTable.Columns.Add(rDataColumn);
                rDataColumn = new DataColumn("DealerName", typeof(string));
                rDataTable.Columns.Add(rDataColumn);
                rDataColumn = new DataColumn("Address", typeof(string));
                rDataTable.Columns.Add(rDataColumn);
                rDataColumn = new DataColumn("City", typeof(string));
                rDataTable.Columns.Add(rDataColumn);
                rDataColumn = new DataColumn("State", typeof(string));
                rDataTable.Columns.Add(rDataColumn);
                rDataColumn = new DataColumn("ZIPCode", typeof(string));
                rDataTable.Columns.Add(rDataColumn);
                rDataColumn = new DataColumn("Telephone1", typeof(string));
                rDataTable.Columns.Add(rDataColumn);
                rDataColumn = new DataColumn("Telephone2", typeof(string));
                rDataTable.Columns.Add(rDataColumn);
                rDataColumn = new DataColumn("Email", typeof(string));
                rDataTable.Columns.Add(rDataColumn);
                rDataColumn = new DataColumn("Url", typeof(string));
                rDataTable.Columns.Add(rDataColumn);
                rDataColumn = new DataColumn("OtherType", typeof(string));
                rDataTable.Columns.Add(rDataColumn);
                // DatePosted is the only DateTime column and is copied with a direct cast, so the
                // source column must hold DateTime values.
                rDataColumn = new DataColumn("DatePosted", typeof(DateTime));
                rDataTable.Columns.Add(rDataColumn);

                // Produces one output row per source row, in the data layer's order. Source
                // columns that are DBNull stay unset here, so they hold the column default,
                // DBNull.
                foreach (DataRow row in mdtblResponse.Rows)
                {
                    DataRow tmpRow = rDataTable.NewRow();

                    // ID is copied with no DBNull check. A null ID throws, and the catch turns
                    // that into ApplicationException, losing the whole result.
                    tmpRow["ID"] = Convert.ToInt32(row["ID"]);
                    if (row["IDContact"] != DBNull.Value) tmpRow["IDContact"] = Convert.ToInt32(row["IDContact"]);
                    if (row["IDType"] != DBNull.Value) tmpRow["IDType"] = Convert.ToInt32(row["IDType"]);
                    if (row["BoatType"] != DBNull.Value) tmpRow["BoatType"] = (string)row["BoatType"];
                    if (row["IDMake"] != DBNull.Value) tmpRow["IDMake"] = Convert.ToInt32(row["IDMake"]);
                    if (row["BoatMake"] != DBNull.Value) tmpRow["BoatMake"] = (string)row["BoatMake"];
                    if (row["Year"] != DBNull.Value) tmpRow["Year"] = (string)row["Year"];
                    if (row["Length"] != DBNull.Value) tmpRow["Length"] = (string)row["Length"];
                    if (row["BeamFt"] != DBNull.Value) tmpRow["BeamFt"] = (string)row["BeamFt"];
                    if (row["BeamIn"] != DBNull.Value) tmpRow["BeamIn"] = (string)row["BeamIn"];
                    if (row["Price"] != DBNull.Value) tmpRow["Price"] = (string)row["Price"];
                    if (row["Description"] != DBNull.Value) tmpRow["Description"] = (string)row["Description"];
                    if (row["ContactFirstName"] != DBNull.Value) tmpRow["ContactFirstName"] = (string)row["ContactFirstName"];
                    if (row["ContactLastName"] != DBNull.Value) tmpRow["ContactLastName"] = (string)row["ContactLastName"];
                    if (row["DealerName"] != DBNull.Value) tmpRow["DealerName"] = (string)row["DealerName"];
                    if (row["Address"] != DBNull.Value) tmpRow["Address"] = (string)row["Address"];
                    if (row["City"] != DBNull.Value) tmpRow["City"] = (string)row["City"];
                    if (row["State"] != DBNull.Value) tmpRow["State"] = (string)row["State"];
                    if (row["ZIPCode"] != DBNull.Value) tmpRow["ZIPCode"] = (string)row["ZIPCode"];
                    if (row["Telephone1"] != DBNull.Value) tmpRow["Telephone1"] = (string)row["Telephone1"];
                    if (row["Telephone2"] != DBNull.Value) tmpRow["Telephone2"] = (string)row["Telephone2"];
                    if (row["Email"] != DBNull.Value) tmpRow["Email"] = (string)row["Email"];
                    if (row["Url"] != DBNull.Value) tmpRow["Url"] = (string)row["Url"];
                    if (row["Telephone1"] != DBNull.Value) tmpRow["Telephone1"] = (string)row["Telephone1"];
                    if (row["Telephone2"] != DBNull.Value) tmpRow["Telephone2"] = (string)row["Telephone2"];
                    if (row["OtherType"] != DBNull.Value) tmpRow["OtherType"] = (string)row["OtherType"];
                    // A direct cast: the source DatePosted must be a DateTime, not a string.
                    if (row["DatePosted"] != DBNull.Value) tmpRow["DatePosted"] = (DateTime)row["DatePosted"];

                    // NewRow only creates a detached row; it joins the table here, after all
                    // fields are set.
                    rDataTable.Rows.Add(tmpRow);
                }

                // Every row added above is returned in one table; there is no paging or row limit
                // here.
                return rDataTable;
            }
            catch (Exception ex)
            {
                LogItem log = new LogItem();
                log.Create("Error: Classified.ReturnSearch(int, string, string). " + ex.Message, (int)ActionUserId, LogType.Errors);
                log = null;

                // The original message is kept only here and in the log entry before a bare
                // ApplicationException is thrown.
                mstrResponseMessage = mstrResponseMessage + ex.Message;
                throw new ApplicationException();
            }
            finally
            {
                rDalGardeTro = null;
            }
        }
        
        /// <summary>
        /// Looks up listings by the boat ID and contact strings, which go unchanged to the data
        /// layer. It returns a narrower seven-column table: ID, contact ID, description, dealer
        /// name, contact names and first telephone.
        /// </summary>
        public virtual DataTable ReturnSearch(int intActionUserID, string strBoatID, string strContact)
        {
            DalGardeTro rDalGardeTro = new DalGardeTro();
            DataTable rDataTable = new DataTable();
            DataColumn rDataColumn = new DataColumn();

            ActionUserId = intActionUserID;

            try
            {
                mdtblResponse = rDalGardeTro.ClassifiedReturnSearch(intActionUserID, strBoatID, strContact);
                
                // An empty result throws here, and the catch below logs it and throws a fresh
                // ApplicationException. Callers therefore get an exception, not an empty table,
                // when nothing matches.
                if (mdtblResponse.Rows.Count == 0)
                {
                    throw new ApplicationException();
                }

                // Only these seven columns are built, so callers cannot read address, price or
                // boat details from this result.
                rDataColumn = new DataColumn("ID", typeof(int));
                rDataTable.Columns.Add(rDataColumn);
                rDataColumn = new DataColumn("IDContact", typeof(string));
                rDataTable.Columns.Add(rDataColumn);
                rDataColumn = new DataColumn("Description", typeof(string));
                rDataTable.Columns.Add(rDataColumn);
                rDataColumn = new DataColumn("DealerName", typeof(string));
                rDataTable.Columns.Add(rDataColumn);
                rDataColumn = new DataColumn("ContactFirstName", typeof(string));
                rDataTable.Columns.Add(rDataColumn);
                rDataColumn = new DataColumn("ContactLastName", typeof(string));
                rDataTable.Columns.Add(rDataColumn);
                rDataColumn = new DataColumn("Telephone1", typeof(string));
                rDataTable.Columns.Add(rDataColumn);

                foreach (DataRow row in mdtblResponse.Rows)
                {
                    DataRow tmpRow = rDataTable.NewRow();

                    // As in the other search, a DBNull ID throws and ends in ApplicationException.
                    tmpRow["ID"] = Convert.ToInt32(row["ID"]);
                    if (row["IDContact"] != DBNull.Value) tmpRow["IDContact"] = Convert.ToInt32(row["IDContact"]);
                    if (row["Description"] != DBNull.Value) tmpRow["Description"] = (string)row["Description"];
                    if (row["DealerName"] != DBNull.Value) tmpRow["DealerName"] = (string)row["DealerName"];
                    if (row["ContactFirstName"] != DBNull.Value) tmpRow["ContactFirstName"] = (string)row["ContactFirstName"];
                    if (row["ContactLastName"] != DBNull.Value) tmpRow["ContactLastName"] = (string)row["ContactLastName"];
                    if (row["Telephone1"] != DBNull.Value) tmpRow["Telephone1"] = (string)row["Telephone1"];

                    rDataTable.Rows.Add(tmpRow);
                }

                return rDataTable;
            }
            catch (Exception ex)
            {
                LogItem log = new LogItem();
                log.Create("Error: Classified.ReturnSearch(int, string, string). " + ex.Message, (int)ActionUserId, LogType.Errors);
                log = null;

                mstrResponseMessage = mstrResponseMessage + ex.Message;
                // Callers receive an ApplicationException with no message or inner exception,
                // whether the cause was an empty result or a data-layer error.
                throw new ApplicationException();
            }
            finally
            {
                rDalGardeTro = null;
            }
        }
        #endregion

        #region Delete, Create, Update and Validate
        /// <summary>
        /// Delete Operations
        /// </summary>
        public Response Delete(int intBoatId, int intActionUserID)
        {
            // The boat to delete comes from the argument; this instance's Id and other properties
            // are not consulted.
            DalGardeTro rDalGardeTro = new DalGardeTro();
            try
            {
                // The data layer's Response is handed straight back; only an exception is turned
                // into Failure here.
                return rDalGardeTro.ClassifiedDelete(intBoatId, intActionUserID);
            }
            catch (Exception ex)
            {
                LogItem log = new LogItem();
                // Logs with the argument rather than ActionUserId, so this path works on an
                // instance whose properties were never set.
                log.Create("Error: Classified.Delete(int, int). " + ex.Message, intActionUserID, LogType.Errors);
                log = null;

                mstrResponseMessage = mstrResponseMessage + ex.Message;
                return Response.Failure;
            }
            finally
            {
                rDalGardeTro = null;
            }
        }

        /// <summary>
        /// Create Operations
        /// </summary>
        public Response Create()
        {
            // Validate in Create mode gates everything, and on failure the method returns
            // InsufficientData. The Service path checks for an existing record before inserting,
            // while the Application path inserts directly. Both send the same arguments; Id,
            // ContactID, Telephone2 and Url are not passed to ClassifiedCreate.
            DalGardeTro rDalGardeTro = new DalGardeTro();

            if (Validate(Validations.Create) == Response.Success)
            {
                try
                {
                    // Checks for an existing record prior to calling DAL
                    if (this.Actioneer == Actioneer.Service)
                    {
                        // Convert.ToInt32 on a null nullable yields 0, so an object with no Id
                        // asks Read for ID 0. Read writes into this same instance: it sets Id
                        // (null becomes 0) and, when a row is found, overwrites the fields being
                        // created with stored values before this method returns Failure.
                        mResponse = Read(Convert.ToInt32(this.Id), Convert.ToInt32(this.ActionUserId));

                        // Read returns only Success or Failure, so anything else here is the found
                        // case. A failed read, including an exception inside Read, lets creation
                        // proceed.
                        if (mResponse != Response.Failure)
                        {
                            mstrResponseMessage = mstrResponseMessage + "Classified Already in Database. ";
                            return Response.Failure;
                        }

                        // TypeId and MakeId were checked non-null by Validate, so these (int)
                        // casts cannot throw.
                        mResponse = rDalGardeTro.ClassifiedCreate(
                            (int)TypeId, OtherType, (int)MakeId, Year, Length, BeamFt, BeamIn, Price, BoatDescription, ContactFirstName, ContactLastName, 
                            DealerName, Address, City, State, ZIPCode, Telephone1, Email, PhotoList);

                        // Only Failure is treated as an error; any other Response from the data
                        // layer is reported as Success.
                        if (mResponse == Response.Failure)
                        {
                            mstrResponseMessage = mstrResponseMessage + "GardeTro.ClassifiedCreate(string, string, string, string, string, string, string, string, string, string, string, string, string, List<Municipalities>, int) Failed. ";
                            return Response.Failure;
                        }

                        return Response.Success;
                    }

                    // Makes the same data-layer call as the Service path, without the existence
                    // check.
                    if (this.Actioneer == Actioneer.Application)
                    {
                        mResponse = rDalGardeTro.ClassifiedCreate(
                            (int)TypeId, OtherType, (int)MakeId, Year, Length, BeamFt, BeamIn, Price, BoatDescription, ContactFirstName, ContactLastName, 
                            DealerName, Address, City, State, ZIPCode, Telephone1, Email, PhotoList);

                        if (mResponse == Response.Failure)
                        {
                            mstrResponseMessage = mstrResponseMessage + "GardeTro.ProductCreate(string, string, string, string, string, string, string, string, string, string, string, string, string, List<Municipalities>, int) Failed. ";
                            return Response.Failure;
                        }

                        return Response.Success;
                    }

                    mstrResponseMessage = mstrResponseMessage + "Failed to set one or more of the following Properties: ActionUserId, Vin, Year, ManufacturerId, ModelId, SubModelId, Color, Doors. ";

                    // Clean Up for Failures
                    return Response.Failure;
                }
                catch (Exception ex)
                {
                    LogItem log = new LogItem();
                    // Convert.ToInt32 rather than a cast, so a null ActionUserId is logged as 0
                    // instead of throwing inside the catch.
                    log.Create("Error: Product.Create(). " + ex.Message, Convert.ToInt32(ActionUserId), LogType.Errors);
                    log = null;

                    mstrResponseMessage = mstrResponseMessage + ex.Message;
                    // Exceptions from the data layer or from Read become Failure; they are never
                    // rethrown to the caller.
                    return Response.Failure;
                }
                finally
                {
                    rDalGardeTro = null;
                }
            }

            // Reached only when Validate fails. InsufficientData is distinct from the Failure used
            // for write errors, so callers can tell missing input from a failed insert.
            mstrResponseMessage = mstrResponseMessage + "Failed to set one or more of the following Properties: ActionUserId, Vin, Year, ManufacturerId, ModelId, SubModelId, Color, Doors. ";

            return Response.InsufficientData;
        }

        /// <summary>
        /// Update Operations
        /// </summary>
        public Response Update()
        {
            // Validate in Update mode adds Id and ContactID to the Create requirements. Both
            // Actioneer branches make the same ClassifiedUpdate call. For example, with Actioneer
            // set to Application and ContactID null, Validate appends its message and returns
            // Failure, and Update returns InsufficientData without touching the data layer.
            DalGardeTro rDalGardeTro = new DalGardeTro();

            if (Validate(Validations.Update) == Response.Success)
            {
                try
                {
                    if (this.Actioneer == Actioneer.Service)
                    {
                        // Id, ContactID, TypeId and MakeId were all checked non-null by Validate,
                        // so these casts cannot throw. Telephone2 and Url are validated but not
                        // sent.
                        mResponse = rDalGardeTro.ClassifiedUpdate(
                            (int)Id, (int)ContactID, (int)TypeId, (int)MakeId, 
                            Year, Length, BeamFt, BeamIn, Price, BoatDescription, ContactFirstName, ContactLastName, 
                            DealerName, Address, City, State, ZIPCode, Telephone1, Email, 
                            OtherType,
                            PhotoList);

                        // As in Create, any response other than Failure counts as a successful
                        // update.
                        if (mResponse == Response.Failure)
                        {
                            mstrResponseMessage = mstrResponseMessage + "GardeTro.ClassifiedUpdate(int, string, string, string, string, string, int, int) Failed. ";
                            return Response.Failure;
                        }

                        return Response.Success;
                    }

                    // Same update call as the Service branch; the branch value only matters
                    // because Validate rejects any other Actioneer.
                    if (this.Actioneer == Actioneer.Application)
                    {
                        mResponse = rDalGardeTro.ClassifiedUpdate(
                            (int)Id, (int)ContactID, (int)TypeId, (int)MakeId,
                            Year, Length, BeamFt, BeamIn, Price, BoatDescription, ContactFirstName, ContactLastName,
                            DealerName, Address, City, State, ZIPCode, Telephone1, Email,
                            OtherType,
                            PhotoList);

                        if (mResponse == Response.Failure)
                        {
                            mstrResponseMessage = mstrResponseMessage + "GardeTro.ClassifiedUpdate(int, string, string, string, string, string, int, int) Failed. ";
                            return Response.Failure;
                        }
                        return Response.Success;
                    }

                    return Response.Failure;
                }
                catch (Exception ex)
                {
                    LogItem log = new LogItem();
                    log.Create("Error: Classified.Update(). " + ex.Message, (int)ActionUserId, LogType.Errors);
                    log = null;

                    mstrResponseMessage = mstrResponseMessage + ex.Message;
                    // The exception's message is appended to the error text, and the caller sees
                    // only Failure.
                    return Response.Failure;
                }
                finally
                {
                    rDalGardeTro = null;
                }
            }

            // Returned whenever Validate fails, before any data-layer object is used.
            return Response.InsufficientData;
        }

        /// <summary>
        /// Validating presence of property values
        /// </summary>
        public virtual Response Validate(Validations Validation)
        {
            // Checks only that values are non-null, not their content, format or range, so an
            // empty Price string passes. Because the strings start as string.Empty, only an
            // explicit null assignment fails the check. On failure it appends fixed text to the
            // message field and returns Failure.
            switch (Validation)
            {
                case Validations.Create:
                    // Service and Application check the same property set. Any other Actioneer
                    // value falls to default and returns Failure with no message appended.
                    switch (Actioneer)
                    {
                        case Actioneer.Service:
                            // Create mode requires TypeId, MakeId and these strings. BeamIn, Url,
                            // OtherType, Id and ContactID are not required.
                            if (TypeId != null &&
                                MakeId != null && 
                                Year != null &&
                                Length != null &&
                                BeamFt != null &&
                                Price != null &&
                                BoatDescription != null &&
                                ContactFirstName != null &&
                                ContactLastName != null &&
                                DealerName != null &&
                                Address != null &&
                                City != null &&
                                State != null &&
                                ZIPCode != null &&
                                Telephone1 != null &&
                                Telephone2 != null &&
                                Email != null
                                )
                            {
                                return Response.Success;
                            }

                            // The appended text is fixed and the same whichever property was null,
                            // so it does not identify the failing field.
                            mstrResponseMessage = mstrResponseMessage + "Failed to set one or more of the following Properties: ";
                            mstrResponseMessage = mstrResponseMessage + "Name, Code, PhysicalAddress, PhysicalZIPCode, PostalAddress, PostalZIPCode, Telephone1, ";
                            mstrResponseMessage = mstrResponseMessage + "Telephone2, Fax,Email,Url,ActualPresident,Description,Municipality,ActionUserId, ";
                            return Response.Failure;
                        // Identical checks to the Service case, so switching Actioneer between
                        // these two values never changes the validation result.
                        case Actioneer.Application:
                            if (TypeId != null &&
                                MakeId != null &&
                                Year != null &&
                                Length != null &&
                                BeamFt != null &&
                                Price != null &&
                                BoatDescription != null &&
                                ContactFirstName != null &&
                                ContactLastName != null &&
                                DealerName != null &&
                                Address != null &&
                                City != null &&
                                State != null &&
                                ZIPCode != null &&
                                Telephone1 != null &&
                                Telephone2 != null &&
                                Email != null
                                )
                            {
                                return Response.Success;
                            }

                            mstrResponseMessage = mstrResponseMessage + "Failed to set one or more of the following Properties: ";
                            mstrResponseMessage = mstrResponseMessage + "Name, Code, PhysicalAddress, PhysicalZIPCode, PostalAddress, PostalZIPCode, Telephone1, ";
                            mstrResponseMessage = mstrResponseMessage + "Telephone2, Fax,Email,Url,ActualPresident,Description,Municipality,ActionUserId, ";
                            return Response.Failure;
                        default:
                            return Response.Failure;
                    }
                // Update mode adds Id and ContactID to the Create list; both are cast to int in
                // Update.
                case Validations.Update:
                    switch (Actioneer)
                    {
                        case Actioneer.Service:
                            // All nineteen conditions must hold. A single null, such as ContactID,
                            // fails the whole check.
                            if (Id != null &&
                                ContactID != null &&
                                TypeId != null &&
                                MakeId != null && 
                                Year != null &&
                                Length != null &&
                                BeamFt != null &&
                                Price != null &&
                                BoatDescription != null &&
                                ContactFirstName != null &&
                                ContactLastName != null &&
                                DealerName != null &&
                                Address != null &&
                                City != null &&
                                State != null &&
                                ZIPCode != null &&
                                Telephone1 != null &&
                                Telephone2 != null &&
                                Email != null
                                )
                            {
                                return Response.Success;
                            }

                            // Fixed text, appended in three parts, the same whichever check
                            // failed.
                            mstrResponseMessage = mstrResponseMessage + "Failed to set one or more of the following Properties: ";
                            mstrResponseMessage = mstrResponseMessage + "Id, Name, Code, PhysicalAddress, PhysicalZIPCode, PostalAddress, PostalZIPCode, Telephone1, ";
                            mstrResponseMessage = mstrResponseMessage + "Telephone2, Fax,Email,Url,ActualPresident,Description,Municipality,ActionUserId, ";
                            return Response.Failure;
                        case Actioneer.Application:
                            if (Id != null &&
                                ContactID != null &&
                                TypeId != null &&
                                MakeId != null && 
                                Year != null &&
                                Length != null &&
                                BeamFt != null &&
                                Price != null &&
                                BoatDescription != null &&
                                ContactFirstName != null &&
                                ContactLastName != null &&
                                DealerName != null &&
                                Address != null &&
                                City != null &&
                                State != null &&
                                ZIPCode != null &&
                                Telephone1 != null &&
                                Telephone2 != null &&
                                Email != null
                                )
                            {
                                return Response.Success;
                            }

                            mstrResponseMessage = mstrResponseMessage + "Failed to set one or more of the following Properties: ";
                            mstrResponseMessage = mstrResponseMessage + "Id, Name, Code, PhysicalAddress, PhysicalZIPCode, PostalAddress, PostalZIPCode, Telephone1, ";
                            mstrResponseMessage = mstrResponseMessage + "Telephone2, Fax,Email,Url,ActualPresident,Description,Municipality,ActionUserId, ";
                            return Response.Failure;
                        // An unrecognised Actioneer in Update mode fails silently, with nothing
                        // appended to the message field.
                        default:
                            return Response.Failure;
                    }
                default:
                    // Any Validations value other than Create or Update returns Failure, also with
                    // no message.
                    return Response.Failure;
            }
        }
        #endregion
    }
}
