/*
 * Represents a service listing with company, contact and address fields, a category and an
 * optional banner id, and moves it between callers and the data layer through a new DalGardeTro
 * per call. Read and the static ReturnList fill Service objects column by column and load a
 * Category for any row with a CategoryId. ReturnServiceByCategory instead copies rows into a
 * DataTable it builds itself. Create, Update and Delete return Response values and log exceptions
 * through LogItem, while the two list methods log and throw ApplicationException. Create calls
 * Read first when Id is set, so Read's side effects on this instance apply there.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using GardeTro.Common;
using GardeTro.Log;
using GardeTro.DAL;
using GardeTro.Services;
using System.Collections.Generic;

namespace GardeTro.Services
{
    /// <summary>
    /// Serializable, so every field below, including the nested Category and the cached DataTable,
    /// is part of the serialized state.
    /// </summary>
    [Serializable()]
    public class Service : GardeTro.Common.IIdentity
    {
        #region "Properties"

        /// <summary>
        /// Null until a caller or Read sets it. Create checks HasValue to decide whether to look
        /// for an existing row, and Update casts it to int.
        /// </summary>
        private int? mintServiceID;

        public int? Id
        {
            get { return mintServiceID; }
            set { mintServiceID = value; }
        }

        /// <summary>
        /// Read logs with .Value after setting this from its argument, while Create and Update pass
        /// it through Convert.ToInt32, which turns null into 0.
        /// </summary>
        private int? mintActionUserId;

        public int? ActionUserId
        {
            get { return mintActionUserId; }
            set { mintActionUserId = value; }
        }
        private string mstrCompanyName = string.Empty;

        public string CompanyName
        {
            get { return mstrCompanyName; }
            set { mstrCompanyName = value; }
        }


        /// <summary>
        /// Create and Update cast this to int, so a null value throws there and ends as Failure
        /// through their catch.
        /// </summary>
        private int? mintCategoryID;

        public int? CategoryId
        {
            get { return mintCategoryID; }
            set { mintCategoryID = value; }
        }

        /// <summary>
        /// Read and ReturnList set this from a Category.Read on CategoryId; it stays null when the
        /// row has no category.
        /// </summary>
        private Category mCategoryDetail;

        public Category CategoryDetail
        {
            get { return mCategoryDetail; }
            set { mCategoryDetail = value; }
        }


        /// <summary>
        /// String fields start empty, not null. An unset field is therefore sent to the data layer
        /// as an empty string, and a DBNull column in Read leaves that empty value in place.
        /// </summary>
        private string mstrContactFirstName = string.Empty;

        public string ContactFirstName
        {
            get { return mstrContactFirstName; }
            set { mstrContactFirstName = value; }
        }

        private string mstrContactLastName = string.Empty;

        public string ContactLastName
        {
            get { return mstrContactLastName; }
            set { mstrContactLastName = value; }
        }

        private string mstrAddress = string.Empty;

        public string Address
        {
            get { return mstrAddress; }
            set { mstrAddress = value; }
        }

        private string mstrCity = string.Empty;

        public string City
        {
            get { return mstrCity; }
            set { mstrCity = value; }
        }

        private string mstrState = string.Empty;

        public string State
        {
            get { return mstrState; }
            set { mstrState = value; }
        }

        private string mstrZIPCode = string.Empty;

        public string ZIPCode
        {
            get { return mstrZIPCode; }
            set { mstrZIPCode = value; }
        }

        private string mstrTelephone1 = string.Empty;

        public string Telephone1
        {
            get { return mstrTelephone1; }
            set { mstrTelephone1 = value; }
        }

        private string mstrTelephone2 = string.Empty;

        public string Telephone2
        {
            get { return mstrTelephone2; }
            set { mstrTelephone2 = value; }
        }

        private string mstrEmail = string.Empty;

        public string Email
        {
            get { return mstrEmail; }
            set { mstrEmail = value; }
        }

        private string mstrUrl = string.Empty;

        public string Url
        {
            get { return mstrUrl; }
            set { mstrUrl = value; }
        }

        private string mstrCompanyDescription = string.Empty;

        public string CompanyDescription
        {
            get { return mstrCompanyDescription; }
            set { mstrCompanyDescription = value; }
        }

        /// <summary>
        /// Create and Update cast this to int and pass it to the data layer; nothing in this class
        /// validates its value.
        /// </summary>
        private GardeTro.Common.Actioneer mActioneer;

        public GardeTro.Common.Actioneer Actioneer
        {
            get { return mActioneer; }
            set { mActioneer = value; }
        }

        /// <summary>
        /// Optional; Create and Update send 0 when it is null.
        /// </summary>
        private int? mintBannerID;

        public int? BannerID
        {
            get { return mintBannerID; }
            set { mintBannerID = value; }
        }

        /// <summary>
        /// Result list for ReturnList, filled through a throwaway Service. Each new instance starts
        /// with an empty list.
        /// </summary>
        private IList<Service> mServices = new List<Service>();
        public IList<Service> ServiceList
        {
            get { return mServices; }
            set { mServices = value; }
        }

        /// <summary>
        /// Appended to with += and never cleared in this class, so messages from several calls on
        /// one instance accumulate.
        /// </summary>
        private string mstrResponseMessage = string.Empty;

        /// <summary>
        /// Last Response from Category.Read or the data layer. Read, Create and Update share it
        /// between their steps.
        /// </summary>
        private GardeTro.Common.Response mResponse;

        /// <summary>
        /// DataTable from the most recent Read or ReturnServiceByCategory call; each call
        /// overwrites it.
        /// </summary>
        private DataTable mdtblResponse;

        #endregion "Properties"
        #region "Methods"

        #region "Inherited Methods"

        #region "Read"
        /// <summary>
        /// Loads one service into this instance. Id and ActionUserId are assigned before the query,
        /// so they hold the arguments even on Failure. Only the first row is used, and a DBNull
        /// column leaves that property as it was. When CategoryId is present, the category is
        /// loaded with a second read. If that read fails, Failure is returned with Id, CompanyName
        /// and CategoryId already set and the later fields untouched. Exceptions are logged and
        /// become Failure.
        /// </summary>
        public GardeTro.Common.Response Read(int intServiceId, int intActionUserId)
        {
            DalGardeTro objDalGardeTro = new DalGardeTro();

            this.Id = intServiceId;
            this.ActionUserId = intActionUserId;
            try
            {
                mdtblResponse = objDalGardeTro.ServiceRead(intServiceId, intActionUserId);
                if (mdtblResponse.Rows.Count == 0)
                {
                    //Service was not found. Return Failure.
                    return GardeTro.Common.Response.Failure;
                }
                else
                {
                    //Service was found. 
                    if (Convert.IsDBNull(mdtblResponse.Rows[0]["ID"]) == false)
                    {
                        this.Id = (int)mdtblResponse.Rows[0]["ID"];
                    }
                    if (Convert.IsDBNull(mdtblResponse.Rows[0]["CompanyName"]) == false)
                    {
                        this.CompanyName = (string)mdtblResponse.Rows[0]["CompanyName"];
                    }
                    if (Convert.IsDBNull(mdtblResponse.Rows[0]["CategoryId"]) == false)
                    {
                        Category objCategory = new Category();
                        // CategoryId is set before the category read, so it keeps the row's value
                        // even when that read fails and CategoryDetail stays unchanged.
                        this.CategoryId = (int)mdtblResponse.Rows[0]["CategoryId"];
                        mResponse = objCategory.Read(System.Convert.ToInt32(mdtblResponse.Rows[0]["CategoryId"]), intActionUserId);
                        if (mResponse == Response.Failure)
                        {
                            mstrResponseMessage += "Category.Read(int, int) Failed. ";
                            return GardeTro.Common.Response.Failure;
                        }
                        // CategoryDetail is replaced only after a successful category read.
                        this.CategoryDetail = objCategory;
                    }
                    if (Convert.IsDBNull(mdtblResponse.Rows[0]["ContactFirstName"]) == false)
                    {
                        this.ContactFirstName = (string)mdtblResponse.Rows[0]["ContactFirstName"];
                    }
                    if (Convert.IsDBNull(mdtblResponse.Rows[0]["ContactLastName"]) == false)
                    {
                        this.ContactLastName = (string)mdtblResponse.Rows[0]["ContactLastName"];
                    }
                    if (Convert.IsDBNull(mdtblResponse.Rows[0]["Address"]) == false)
                    {
                        this.Address = (string)mdtblResponse.Rows[0]["Address"];
                    }
                    if (Convert.IsDBNull(mdtblResponse.Rows[0]["City"]) == false)
                    {
                        this.City = (string)mdtblResponse.Rows[0]["City"];
                    }
                    if (Convert.IsDBNull(mdtblResponse.Rows[0]["State"]) == false)
                    {
                        this.State = (string)mdtblResponse.Rows[0]["State"];
                    }
                    if (Convert.IsDBNull(mdtblResponse.Rows[0]["ZIPCode"]) == false)
                    {
                        this.ZIPCode = (string)mdtblResponse.Rows[0]["ZIPCode"];
                    }
                    if (Convert.IsDBNull(mdtblResponse.Rows[0]["Telephone1"]) == false)
                    {
                        this.Telephone1 = (string)mdtblResponse.Rows[0]["Telephone1"];
                    }
                    if (Convert.IsDBNull(mdtblResponse.Rows[0]["Telephone2"]) == false)
                    {
                        this.Telephone2 = (string)mdtblResponse.Rows[0]["Telephone2"];
                    }
                    if (Convert.IsDBNull(mdtblResponse.Rows[0]["Email"]) == false)
                    {
                        this.Email = (string)mdtblResponse.Rows[0]["Email"];
                    }
                    if (Convert.IsDBNull(mdtblResponse.Rows[0]["Url"]) == false)
                    {
                        this.Url = (string)mdtblResponse.Rows[0]["Url"];
                    }
                    if (Convert.IsDBNull(mdtblResponse.Rows[0]["CompanyDescription"]) == false)
                    {
                        this.CompanyDescription = (string)mdtblResponse.Rows[0]["CompanyDescription"];
                    }
                    if (Convert.IsDBNull(mdtblResponse.Rows[0]["BannerID"]) == false)
                    {
                        this.BannerID = (int)mdtblResponse.Rows[0]["BannerID"];
                    }
                    return GardeTro.Common.Response.Success;
                }
            }
            catch (Exception ex)
            {
                LogItem objLogItemError = new LogItem();
                // ActionUserId.Value cannot be null here, because it was assigned from the int
                // argument before the try.
                objLogItemError.Create("Error: Service.Read(string, int). " +
                    ex.Message,
                    this.ActionUserId.Value, LogType.Errors);
                objLogItemError = null;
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
        /// Maps each row from ServiceReturnList into a new Service with the same fields Read fills.
        /// A temporary Service carries ActionUserId for the log and provides the result list. Zero
        /// rows returns an empty list. An exception is logged and replaced by an
        /// ApplicationException whose message omits the original one.
        /// </summary>
        public static IList<Service> ReturnList(int intActionUserId)
        {
            DalGardeTro objDalGardeTro = new DalGardeTro();
            DataTable dtblResponse;
            Service objService = new Service();
            objService.ActionUserId = intActionUserId;

            #region "Try"

            try
            {
                dtblResponse = objDalGardeTro.ServiceReturnList(intActionUserId);
                if (dtblResponse.Rows.Count == 0)
                {
                    //Services were not found. Return empty List.
                    return objService.ServiceList;
                }
                else
                {
                    //Services were found.
                    foreach (DataRow dr in dtblResponse.Rows)
                    {
                        Service objServiceTemp = new Service();
                        if (Convert.IsDBNull(dr["ID"]) == false)
                        {
                            objServiceTemp.Id = (int)dr["ID"];
                        }
                        if (Convert.IsDBNull(dr["CompanyName"]) == false)
                        {
                            objServiceTemp.CompanyName = (string)dr["CompanyName"];
                        }
                        if (Convert.IsDBNull(dr["CategoryId"]) == false)
                        {
                            Category objCategory = new Category();
                            objServiceTemp.CategoryId = (int)dr["CategoryId"];
                            // Each row with a category costs one more Category.Read. For example,
                            // 50 rows that all have categories make 50 such calls after the single
                            // list query.
                            objCategory.Read(System.Convert.ToInt32(dr["CategoryId"]), intActionUserId);
                            objServiceTemp.CategoryDetail = objCategory;
                        }
                        if (Convert.IsDBNull(dr["ContactFirstName"]) == false)
                        {
                            objServiceTemp.ContactFirstName = (string)dr["ContactFirstName"];
                        }
                        if (Convert.IsDBNull(dr["ContactLastName"]) == false)
                        {
                            objServiceTemp.ContactLastName = (string)dr["ContactLastName"];
                        }
                        if (Convert.IsDBNull(dr["Address"]) == false)
                        {
                            objServiceTemp.Address = (string)dr["Address"];
                        }
                        if (Convert.IsDBNull(dr["City"]) == false)
                        {
                            objServiceTemp.City = (string)dr["City"];
                        }
                        if (Convert.IsDBNull(dr["State"]) == false)
                        {
                            objServiceTemp.State = (string)dr["State"];
                        }
                        if (Convert.IsDBNull(dr["ZIPCode"]) == false)
                        {
                            objServiceTemp.ZIPCode = (string)dr["ZIPCode"];
                        }
                        if (Convert.IsDBNull(dr["Telephone1"]) == false)
                        {
                            objServiceTemp.Telephone1 = (string)dr["Telephone1"];
                        }
                        if (Convert.IsDBNull(dr["Telephone2"]) == false)
                        {
                            objServiceTemp.Telephone2 = (string)dr["Telephone2"];
                        }
                        if (Convert.IsDBNull(dr["Email"]) == false)
                        {
                            objServiceTemp.Email = (string)dr["Email"];
                        }
                        if (Convert.IsDBNull(dr["Url"]) == false)
                        {
                            objServiceTemp.Url = (string)dr["Url"];
                        }
                        if (Convert.IsDBNull(dr["CompanyDescription"]) == false)
                        {
                            objServiceTemp.CompanyDescription = (string)dr["CompanyDescription"];
                        }
                        if (Convert.IsDBNull(dr["BannerID"]) == false)
                        {
                            objServiceTemp.BannerID = (int)dr["BannerID"];
                        }
                        // Rows are appended in data-layer order, with no sorting or
                        // de-duplication.
                        objService.ServiceList.Add(objServiceTemp);
                    }
                    return objService.ServiceList;
                }
            }
            catch (Exception ex)
            {
                LogItem objLogItemError = new LogItem();
                objLogItemError.Create("Error: Services.ReturnList(int). " +
                    ex.Message,
                    objService.ActionUserId.Value, LogType.Errors);
                objLogItemError = null;
                // Callers must catch ApplicationException; the original error is kept only in the
                // log.
                throw new ApplicationException("Error Returning Services List.");
            }
            finally
            {
                objDalGardeTro = null;
            }

            #endregion "Try"
        }

        /// <summary>
        /// Returns the services of one category as a new DataTable rather than as Service objects.
        /// The table's columns are created only when rows come back, so an empty result is a table
        /// with no columns and no rows. Callers that read columns by name must check Rows.Count
        /// first. Each source row is copied field by field, and DBNull cells stay empty. No
        /// Category is loaded here. An exception is logged, its message is appended to the response
        /// text, and an ApplicationException with no message is thrown.
        /// </summary>
        public virtual System.Data.DataTable ReturnServiceByCategory(int intCategoryId, int intActionUserID)
        {
            DalGardeTro objDalGardeTro = new DalGardeTro();
            DataTable dtblServiceByCategory = new DataTable();
            DataColumn clmNewColumn = new DataColumn();
            this.ActionUserId = intActionUserID;

            #region "Try"

            try
            {
                mdtblResponse = objDalGardeTro.ServiceByCategoryRead(intCategoryId, intActionUserID);
                if (mdtblResponse.Rows.Count == 0)
                {
                    return dtblServiceByCategory;
                }
                else
                {
                    // The order of the Columns.Add calls below sets the column order of the
                    // returned table, with ID first and BannerID last.
                    clmNewColumn = new DataColumn("ID", typeof(System.Int32));
                    dtblServiceByCategory.Columns.Add(clmNewColumn);

                    clmNewColumn = new DataColumn("CompanyName", typeof(System.String));
                    dtblServiceByCategory.Columns.Add(clmNewColumn);

                    clmNewColumn = new DataColumn("CategoryId", typeof(System.String));
                    dtblServiceByCategory.Columns.Add(clmNewColumn);

                    clmNewColumn = new DataColumn("ContactFirstName", typeof(System.String));
                    dtblServiceByCategory.Columns.Add(clmNewColumn);

                    clmNewColumn = new DataColumn("ContactLastName", typeof(System.String));
                    dtblServiceByCategory.Columns.Add(clmNewColumn);

                    clmNewColumn = new DataColumn("Address", typeof(System.String));
                    dtblServiceByCategory.Columns.Add(clmNewColumn);

                    clmNewColumn = new DataColumn("City", typeof(System.String));
                    dtblServiceByCategory.Columns.Add(clmNewColumn);

                    clmNewColumn = new DataColumn("State", typeof(System.String));
                    dtblServiceByCategory.Columns.Add(clmNewColumn);

                    clmNewColumn = new DataColumn("ZIPCode", typeof(System.String));
                    dtblServiceByCategory.Columns.Add(clmNewColumn);

                    clmNewColumn = new DataColumn("Telephone1", typeof(System.String));
                    dtblServiceByCategory.Columns.Add(clmNewColumn);

                    clmNewColumn = new DataColumn("Telephone2", typeof(System.String));
                    dtblServiceByCategory.Columns.Add(clmNewColumn);

                    clmNewColumn = new DataColumn("Email", typeof(System.String));
                    dtblServiceByCategory.Columns.Add(clmNewColumn);

                    clmNewColumn = new DataColumn("Url", typeof(System.String));
                    dtblServiceByCategory.Columns.Add(clmNewColumn);

                    clmNewColumn = new DataColumn("CompanyDescription", typeof(System.String));
                    dtblServiceByCategory.Columns.Add(clmNewColumn);

                    clmNewColumn = new DataColumn("BannerID", typeof(System.Int32));
                    dtblServiceByCategory.Columns.Add(clmNewColumn);


                    // Each source row yields exactly one output row, in source order.
                    foreach (DataRow objDataRow in mdtblResponse.Rows)
                    {
                        DataRow objNewRow = dtblServiceByCategory.NewRow();
                        // ID is copied without a DBNull check. Convert.ToInt32 throws on DBNull,
                        // and the catch then turns that into an ApplicationException.
                        objNewRow["ID"] = System.Convert.ToInt32(objDataRow["ID"]);
                        if (Convert.IsDBNull(objDataRow["CompanyName"]) == false)
                        {
                            objNewRow["CompanyName"] = (System.String)objDataRow["CompanyName"];
                        }
                        if (Convert.IsDBNull(objDataRow["CategoryId"]) == false)
                        {
                            objNewRow["CategoryId"] = (System.Int32)objDataRow["CategoryId"];
                        }
                        if (Convert.IsDBNull(objDataRow["ContactFirstName"]) == false)
                        {
                            objNewRow["ContactFirstName"] = (System.String)objDataRow["ContactFirstName"];
                        }
                        if (Convert.IsDBNull(objDataRow["ContactLastName"]) == false)
                        {
                            objNewRow["ContactLastName"] = (System.String)objDataRow["ContactLastName"];
                        }
                        if (Convert.IsDBNull(objDataRow["Address"]) == false)
                        {
                            objNewRow["Address"] = (System.String)objDataRow["Address"];
                        }
                        if (Convert.IsDBNull(objDataRow["City"]) == false)
                        {
                            objNewRow["City"] = (System.String)objDataRow["City"];
                        }
                        if (Convert.IsDBNull(objDataRow["State"]) == false)
                        {
                            objNewRow["State"] = (System.String)objDataRow["State"];
                        }
                        if (Convert.IsDBNull(objDataRow["ZIPCode"]) == false)
                        {
                            objNewRow["ZIPCode"] = (System.String)objDataRow["ZIPCode"];
                        }
                        if (Convert.IsDBNull(objDataRow["Telephone1"]) == false)
                        {
                            objNewRow["Telephone1"] = (System.String)objDataRow["Telephone1"];
                        }
                        if (Convert.IsDBNull(objDataRow["Telephone2"]) == false)
                        {
                            objNewRow["Telephone2"] = (System.String)objDataRow["Telephone2"];
                        }
                        if (Convert.IsDBNull(objDataRow["Email"]) == false)
                        {
                            objNewRow["Email"] = (System.String)objDataRow["Email"];
                        }
                        if (Convert.IsDBNull(objDataRow["Url"]) == false)
                        {
                            objNewRow["Url"] = (System.String)objDataRow["Url"];
                        }
                        if (Convert.IsDBNull(objDataRow["CompanyDescription"]) == false)
                        {
                            objNewRow["CompanyDescription"] = (System.String)objDataRow["CompanyDescription"];
                        }
                        if (Convert.IsDBNull(objDataRow["BannerID"]) == false)
                        {
                            objNewRow["BannerID"] = (System.Int32)objDataRow["BannerID"];
                        }
                        // NewRow only creates a row with this table's schema; the row joins the
                        // table here, after all fields are set.
                        dtblServiceByCategory.Rows.Add(objNewRow);
                    }
                    return dtblServiceByCategory;
                }
            }
            catch (Exception ex)
            {
                LogItem objLogItemError = new LogItem();
                objLogItemError.Create("Error: News.ReturnSearch(int, string, string). " +
                    ex.Message,
                    this.ActionUserId.Value, LogType.Errors);
                objLogItemError = null;
                mstrResponseMessage += ex.Message;
                // The thrown exception carries no message; the detail lives only in the log and
                // the response message.
                throw new ApplicationException();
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
        /// Hands the delete straight to ServiceDelete and returns its Response, with no existence
        /// check or validation. This instance's Id is not used. Exceptions are logged under the
        /// given user id, appended to the response message and returned as Failure.
        /// </summary>
        public GardeTro.Common.Response Delete(int intServiceId, int intActionUserID)
        {
            DalGardeTro objDalGardeTro = new DalGardeTro();

            #region "Try"

            try
            {
                return objDalGardeTro.ServiceDelete(intServiceId, intActionUserID);
            }
            catch (Exception ex)
            {
                LogItem objLogItemError = new LogItem();
                objLogItemError.Create("Error: Service.Delete(int, int). " +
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
        /// Inserts this instance through ServiceCreate without a Validate step. When Id is set,
        /// Read runs first as a duplicate check; otherwise the insert goes ahead directly.
        /// CategoryId must be set because it is cast to int. A null value throws and is caught,
        /// returning Failure with its message appended.
        /// </summary>
        public GardeTro.Common.Response Create()
        {
            DalGardeTro objDalGardeTro = new DalGardeTro();

            #region "Try"

            try
            {
                if (this.Id.HasValue)
                {
                    // When a row exists, Read overwrites this instance's fields from it. Read also
                    // sets ActionUserId to 0 when it was null, because Convert.ToInt32 maps null
                    // to 0.
                    mResponse = Read(System.Convert.ToInt32(this.Id), System.Convert.ToInt32(this.ActionUserId));
                    // Read returns Failure not only for a missing row but also when the category
                    // lookup fails or an exception occurs. In those cases the insert proceeds.
                    if (mResponse != Response.Failure)
                    {
                        mstrResponseMessage += "Service Already in Database. ";
                        return GardeTro.Common.Response.Failure;
                    }
                }

                // BannerID ?? 0 sends 0 for an unset banner, and Actioneer goes as its int value.
                // Id is not among the arguments passed to ServiceCreate.
                mResponse = objDalGardeTro.ServiceCreate(this.CompanyName, (int)this.CategoryId, this.ContactFirstName,
                    this.ContactLastName, this.Address, this.City, this.State, this.ZIPCode, this.Telephone1,
                    this.Telephone2, this.Email, this.Url, this.CompanyDescription, this.BannerID ?? 0, (int)this.Actioneer);
                if (mResponse == Response.Failure)
                {
                    mstrResponseMessage += "GardeTro.ServiceCreate(string, string, string, string, string, string, string, " +
                                            "string, string, string, string, string, string, List<Municipalities>, int) Failed. ";
                    return GardeTro.Common.Response.Failure;
                }
                else
                {
                    return GardeTro.Common.Response.Success;
                }
            }
            catch (Exception ex)
            {
                LogItem objLogItemError = new LogItem();
                // Convert.ToInt32 logs a null ActionUserId as 0 rather than throwing.
                objLogItemError.Create("Error: Service.Create(). " +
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

            #endregion "Try"
        }
        #endregion "Create"
        #region "Update"
        /// <summary>
        /// Writes every field of this instance to the row with this Id through ServiceUpdate.
        /// Nothing is validated first: a null Id or CategoryId makes the int casts throw, and the
        /// catch logs that, appends the message and returns Failure. Empty strings are sent as they
        /// are, and a null BannerID is sent as 0.
        /// </summary>
        public GardeTro.Common.Response Update()
        {
            DalGardeTro objDalGardeTro = new DalGardeTro();

            #region "Try"

            try
            {
                mResponse = objDalGardeTro.ServiceUpdate((int)this.Id, this.CompanyName, (int)this.CategoryId,
                    this.ContactFirstName, this.ContactLastName, this.Address, this.City, this.State,
                    this.ZIPCode, this.Telephone1, this.Telephone2, this.Email, this.Url, this.CompanyDescription,
                    this.BannerID ?? 0, (int)this.Actioneer);
                // Only Failure counts as an error; any other Response from the data layer is
                // reported as Success.
                if (mResponse == Response.Failure)
                {
                    mstrResponseMessage += "GardeTro.ServiceUpdate(int, string, string, string, string, string, string, " +
                                            "string, string, string, string, string, string, string, Municipalities, int) Failed. ";
                    return GardeTro.Common.Response.Failure;
                }
                else
                {
                    return GardeTro.Common.Response.Success;
                }
            }
            catch (Exception ex)
            {
                LogItem objLogItemError = new LogItem();
                objLogItemError.Create("Error: Service.Update(). " +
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

            #endregion "Try"
        }
        #endregion "Update"

        #endregion "Inherited Methods"

        #endregion "Methods"
    }
}
