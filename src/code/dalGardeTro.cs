/*
 * Builds T-SQL text for the site's tables and runs it through DbSQLFunctions. The tables cover
 * services and their categories, municipalities, news, events, banners, boat classifieds with
 * their makes, types and photos, products and their bullets, and bulletins. Most methods create a
 * fresh DbSQLFunctions, call StartConnection, build the statement in a shared field, and then
 * either read a DataTable through ExecuteSQLStatement or write through ExecuteTransaction, whose
 * false result is raised as an exception. Their catch usually logs through LogItem and returns an
 * empty table or Response.Failure, and their finally calls FinalizeConnection. Text values are
 * embedded after SqlText doubles their quotes, while ints and dates are formatted straight into
 * the text. Image bytes instead go through SqlCommand parameters on a connection built from the
 * connOne connection string, which ClassifiedCreate and ClassifiedUpdate reach through
 * PhotoDataUpload after finalizing their own connection.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Configuration;
using System.Text;
using GardeTro.Log;
using GardeTro.DAL.Connection;
using GardeTro.Common;
using System.Data.SqlClient;

namespace GardeTro.DAL
{
    /// <summary>
    /// dalGardeTro provides BACK_END functionality for GardeTro classes.
    /// Contains functions for various activities
    /// </summary>
    public class DalGardeTro
    {
        /// <summary>
        /// local copy of sql statement string
        /// </summary>
        private string mstrSqlStatement;
        /// <summary>
        /// local copy of sql statement
        /// </summary>
        private StringBuilder msbSQLStatement;
        /// <summary>
        /// local copy of boolean response
        /// </summary>
        private Boolean mblnResponse;
        /// <summary>
        /// local copy of response of returned datatable from a query
        /// </summary>
        private DataTable mdtblReturnTable = new DataTable();  

        /// <summary>
        /// doubles single quotes so a value can be placed inside a sql string literal
        /// </summary>
        /// <param name="strValue"></param>
        /// <returns></returns>
        private static string SqlText(string strValue)
        {
            // Doubling a quote is how T-SQL writes one inside a '...' literal: it's becomes it''s,
            // which the server stores as it's. Null passes through unchanged, and because callers
            // concatenate the result between two quote characters, a null field turns into '' and
            // is stored as an empty string rather than as NULL. Only the single quote is altered;
            // every other character, including the % and _ that LIKE treats as wildcards, reaches
            // the SQL text unchanged.
            return strValue == null ? null : strValue.Replace("'", "''");
        }

        #region Service Methods

        /// <summary>
        /// ServiceReturnList - returns a list of Services
        /// </summary>
        /// <returns></returns>
        public DataTable ServiceReturnList(int intActionUserId)
        {
            // Returns every column of every Services row, sorted by company name. The table comes
            // back through the mdtblReturnTable field, which each query method on this instance
            // reassigns, so the field only ever holds the latest result. On any exception the
            // message is logged against intActionUserId and a new empty DataTable is returned, so
            // a caller sees zero rows instead of an exception and cannot tell a failure from an
            // empty table.
            DbSQLFunctions dbSQL = new DbSQLFunctions();

            try
            {
                // StartConnection is called before any statement is built; the finally block below
                // pairs it with FinalizeConnection on both the success and the failure path.
                dbSQL.StartConnection();

                mstrSqlStatement = "SELECT * FROM Services ORDER BY [CompanyName]";
                mdtblReturnTable = dbSQL.ExecuteSQLStatement(mstrSqlStatement);

                return mdtblReturnTable;
            }
            catch (Exception ex)
            {
                LogItem log = new LogItem();
                log.Create("Error: DalGardeTro.ServiceReturnList(int). " + ex.Message, intActionUserId, LogType.Errors);
                log = null;

                return new DataTable();
            }
            finally
            {
                // Runs after the return value has been chosen, whether the query returned or
                // threw, so the connection opened above is closed on every exit from the method.
                dbSQL.FinalizeConnection();
                dbSQL = null;
            }
        } //End of ServiceReturnList method
        /// <summary>
        /// function reading service
        /// </summary>
        /// <param name="intServiceId"></param>
        /// <returns></returns>
        public DataTable ServiceRead(int intServiceId, int intActionUserId)
        {
            // Reads the service with the given ID. The columns are listed explicitly, so the
            // result holds exactly these sixteen columns in this order whatever else the table
            // contains. The ID is an int and is written into the text without quotes; an ID with
            // no matching row produces an empty table, which looks the same to the caller as a
            // logged failure.
            DbSQLFunctions dbSQL = new DbSQLFunctions();
            // A new builder is assigned at the start of each call, so text from a statement built
            // by an earlier call on this instance never carries over into this one.
            msbSQLStatement = new StringBuilder();

            try
            {
                dbSQL.StartConnection();

                msbSQLStatement.Append("SELECT [ID] ");
                msbSQLStatement.Append(",[CompanyName]");
                msbSQLStatement.Append(",[CategoryId]");
                msbSQLStatement.Append(",[ContactFirstName]");
                msbSQLStatement.Append(",[ContactLastName]");
                msbSQLStatement.Append(",[Address]");
                msbSQLStatement.Append(",[City]");
                msbSQLStatement.Append(",[Municipality]");
                msbSQLStatement.Append(",[State]");
                msbSQLStatement.Append(",[ZIPCode]");
                msbSQLStatement.Append(",[Telephone1]");
                msbSQLStatement.Append(",[Telephone2]");
                msbSQLStatement.Append(",[Email]");
                msbSQLStatement.Append(",[Url]");
                msbSQLStatement.Append(",[CompanyDescription]");
                msbSQLStatement.Append(",[BannerID]");
                msbSQLStatement.Append("FROM Services ");
                msbSQLStatement.Append("WHERE ");
                msbSQLStatement.Append("[ID] = " + intServiceId + " ");

                mdtblReturnTable = dbSQL.ExecuteSQLStatement(msbSQLStatement.ToString());

                return mdtblReturnTable;
            }
            catch (Exception ex)
            {
                LogItem log = new LogItem();
                log.Create("Error: DalGardeTro.ServiceRead(int, int). " + ex.Message, intActionUserId, LogType.Errors);
                log = null;

                return new DataTable();
            }
            finally
            {
                dbSQL.FinalizeConnection();
                dbSQL = null;
            }
        } //End of ServiceRead function
        /// <summary>
        /// function reading services by category
        /// </summary>
        /// <param name="intCategoryId"></param>
        /// <returns></returns>
        public DataTable ServiceByCategoryRead(int intCategoryId, int intActionUserId)
        {
            // Reads services for one category, or for all categories, always ordered by company
            // name, with the same sixteen columns as ServiceRead.
            DbSQLFunctions dbSQL = new DbSQLFunctions();
            msbSQLStatement = new StringBuilder();

            try
            {
                dbSQL.StartConnection();

                msbSQLStatement.Append("SELECT [ID] ");
                msbSQLStatement.Append(",[CompanyName]");
                msbSQLStatement.Append(",[CategoryId]");
                msbSQLStatement.Append(",[ContactFirstName]");
                msbSQLStatement.Append(",[ContactLastName]");
                msbSQLStatement.Append(",[Address]");
                msbSQLStatement.Append(",[City]");
                msbSQLStatement.Append(",[Municipality]");
                msbSQLStatement.Append(",[State]");
                msbSQLStatement.Append(",[ZIPCode]");
                msbSQLStatement.Append(",[Telephone1]");
                msbSQLStatement.Append(",[Telephone2]");
                msbSQLStatement.Append(",[Email]");
                msbSQLStatement.Append(",[Url]");
                msbSQLStatement.Append(",[CompanyDescription]");
                msbSQLStatement.Append(",[BannerID]");
                msbSQLStatement.Append("FROM Services ");
                // Zero means no category filter: with intCategoryId 0 no WHERE clause is added and
                // every service is returned, while with 4 the text gains WHERE [CategoryId] = 4
                // before the ORDER BY.
                if (intCategoryId != 0)
                {
                    msbSQLStatement.Append("WHERE ");
                    msbSQLStatement.Append("[CategoryId] = " + intCategoryId + " ");
                }
                msbSQLStatement.Append("ORDER BY [CompanyName] ");
                

                mdtblReturnTable = dbSQL.ExecuteSQLStatement(msbSQLStatement.ToString());

                return mdtblReturnTable;
            }
            catch (Exception ex)
            {
                LogItem log = new LogItem();
                log.Create("Error: DalGardeTro.ServiceByCategoryRead(int, int). " + ex.Message, intActionUserId, LogType.Errors);
                log = null;

                return new DataTable();
            }
            finally
            {
                dbSQL.FinalizeConnection();
                dbSQL = null;
            }
        } //End of ServiceByCategoryRead function
        /// <summary>
        /// function  inserting a service
        /// </summary>
        /// <param name="strEmail"></param>
        /// <returns></returns>
        public Response ServiceCreate(string strName, int intCategoryId, string strContactFirstName, string strContactLastName,
                                       string strAddress, string strCity, string strState, string strZIPCode, string strTelephone1,
                                       string strTelephone2, string strEmail, string strUrl, string strDescription, int intBannerID, int intActionUserID)
        {
            // Inserts one Services row from the given fields and reports only Success or Failure;
            // the new row's ID is not read back. The statement is sent as a one-item list to
            // ExecuteTransaction.
            DbSQLFunctions dbSQL = new DbSQLFunctions();
            LogItem log = new LogItem();
            msbSQLStatement = new StringBuilder();

            IList<string> SqlStatements = new List<string>();

            try
            {
                dbSQL.StartConnection();

                // The column list and the value list below must stay in the same order, since SQL
                // pairs them by position; Municipality is not in the list, so that column takes
                // whatever the table supplies when it is omitted.
                msbSQLStatement.Append("INSERT INTO Services");
                msbSQLStatement.Append("([CompanyName]");
                msbSQLStatement.Append(",[CategoryId]");
                msbSQLStatement.Append(",[ContactFirstName]");
                msbSQLStatement.Append(",[ContactLastName]");
                msbSQLStatement.Append(",[Address]");
                msbSQLStatement.Append(",[City]");
                msbSQLStatement.Append(",[State]");
                msbSQLStatement.Append(",[ZIPCode]");
                msbSQLStatement.Append(",[Telephone1]");
                msbSQLStatement.Append(",[Telephone2]");
                msbSQLStatement.Append(",[Email]");
                msbSQLStatement.Append(",[Url]");
                msbSQLStatement.Append(",[CompanyDescription]");
                msbSQLStatement.Append(",[BannerID])");
                msbSQLStatement.Append("VALUES");
                // Every text value is wrapped in quotes after SqlText; the category ID is an int
                // and goes in unquoted, so a value of 3 appears as  3, between the name and the
                // first contact name.
                msbSQLStatement.Append("( '" + SqlText(strName) + "', ");
                msbSQLStatement.Append(" " + intCategoryId + ", ");
                msbSQLStatement.Append("'" + SqlText(strContactFirstName) + "', ");
                msbSQLStatement.Append("'" + SqlText(strContactLastName) + "', ");
                msbSQLStatement.Append("'" + SqlText(strAddress) + "', ");
                msbSQLStatement.Append("'" + SqlText(strCity) + "', ");
                msbSQLStatement.Append("'" + SqlText(strState) + "', ");
                msbSQLStatement.Append("'" + SqlText(strZIPCode) + "', ");
                msbSQLStatement.Append("'" + SqlText(strTelephone1) + "', ");
                msbSQLStatement.Append("'" + SqlText(strTelephone2) + "', ");
                msbSQLStatement.Append("'" + SqlText(strEmail) + "', ");
                msbSQLStatement.Append("'" + SqlText(strUrl) + "', ");
                msbSQLStatement.Append("'" + SqlText(strDescription) + "', ");
                // A banner ID of 0 stands for no banner and is stored as NULL; any other value is
                // written as is, so 12 ends the value list with  12 ) .
                if (intBannerID == 0)
                {
                    msbSQLStatement.Append(" NULL ) ");
                }
                else
                {
                    msbSQLStatement.Append(" " + intBannerID + " ) ");
                }

                SqlStatements.Add(msbSQLStatement.ToString());

                mblnResponse = dbSQL.ExecuteTransaction(SqlStatements);

                // A false result from ExecuteTransaction is raised as an ApplicationException so
                // that it follows the same catch path as a thrown error: logged with its message
                // and turned into Response.Failure.
                if (!mblnResponse)
                    //Throw application error
                    throw new ApplicationException();

                return Response.Success;
            }
            catch (Exception ex)
            {
                log.Create("Error: DalGardeTro.ServiceCreate(string, int, string, string, string, string, int, int, string, string, string, string, string, string). " + ex.Message, intActionUserID, LogType.Errors);
                return Response.Failure;
            }
            finally
            {
                dbSQL.FinalizeConnection();
                dbSQL = null;
                log = null;
            }
        } //End of ServiceCreate function
        /// <summary>
        /// function for updating services
        /// </summary>
        /// <returns></returns>
        public Response ServiceUpdate(int intServiceID, string strName, int intCategoryId, string strContactFirstName, 
                                       string strContactLastName,
                                       string strAddress, string strCity, string strState, string strZIPCode, string strTelephone1,
                                       string strTelephone2, string strEmail, string strUrl, string strDescription, int intBannerID, int intActionUserID)
        {
            // Overwrites every editable column of the service whose ID is intServiceID with the
            // given values. Null text arguments are written as empty strings, as in ServiceCreate,
            // so a caller must pass the current values of fields it wants to keep. An ID that
            // matches no row changes nothing; the result then depends only on what
            // ExecuteTransaction reports.
            DbSQLFunctions dbSQL = new DbSQLFunctions();
            LogItem log = new LogItem();
            msbSQLStatement = new StringBuilder();

            IList<string> SqlStatements = new List<string>();

            try
            {
                dbSQL.StartConnection();

                msbSQLStatement.Append("UPDATE Services ");
                // Each SET item starts with a comma except the first, so the order of these
                // appends must keep [CompanyName] first for the text to stay valid SQL.
                msbSQLStatement.Append("SET [CompanyName] = '" + SqlText(strName) + "' ");
                msbSQLStatement.Append(",[CategoryId] = " + intCategoryId + " ");
                msbSQLStatement.Append(",[ContactFirstName] = '" + SqlText(strContactFirstName) + "' ");
                msbSQLStatement.Append(",[ContactLastName] = '" + SqlText(strContactLastName) + "' ");
                msbSQLStatement.Append(",[Address] = '" + SqlText(strAddress) + "' ");
                msbSQLStatement.Append(",[City] = '" + SqlText(strCity) + "' ");
                msbSQLStatement.Append(",[State] = '" + SqlText(strState) + "' ");
                msbSQLStatement.Append(",[ZIPCode] = '" + SqlText(strZIPCode) + "' ");
                msbSQLStatement.Append(",[Telephone1] = '" + SqlText(strTelephone1) + "' ");
                msbSQLStatement.Append(",[Telephone2] = '" + SqlText(strTelephone2) + "' ");
                msbSQLStatement.Append(",[Email] = '" + SqlText(strEmail) + "' ");
                msbSQLStatement.Append(",[Url] = '" + SqlText(strUrl) + "' ");
                msbSQLStatement.Append(",[CompanyDescription] = '" + SqlText(strDescription) + "' ");
                // As on insert, 0 clears the banner link by writing NULL, and any other value is
                // stored as given; the banner row itself is not touched here.
                if (intBannerID == 0)
                {
                    msbSQLStatement.Append(",[BannerID] = NULL ");
                }
                else
                {
                    msbSQLStatement.Append(",[BannerID] = " + intBannerID + " ");
                }
                msbSQLStatement.Append("WHERE ");
                msbSQLStatement.Append("ID = " + intServiceID + " ");

                SqlStatements.Add(msbSQLStatement.ToString());

                mblnResponse = dbSQL.ExecuteTransaction(SqlStatements);

                if (!mblnResponse)
                    //Throw application error
                    throw new ApplicationException();

                return Response.Success;
            }
            catch (Exception ex)
            {
                log.Create("Error: DalGardeTro.ServiceUpdate(int, string, string, string, string, string, string, string, string, string, string, string, string, string, List<Municipalities>, int). " + ex.Message, intActionUserID, LogType.Errors);
                return Response.Failure;
            }
            finally
            {
                dbSQL.FinalizeConnection();
                dbSQL = null;
                log = null;
            }
        } //End of ServiceUpdate function
        /// <summary>
        /// Function for deleting services
        /// </summary>
        /// <param name="intServiceID"></param>
        /// <param name="intActionUserId"></param>
        /// <returns></returns>
        public Response ServiceDelete(int intServiceID, int intActionUserId)
        {
            // Deletes a service together with the banner it points to. The declaration, the read,
            // and both deletes are sent as one batch in a single list item to ExecuteTransaction.
            DbSQLFunctions dbSQL = new DbSQLFunctions();
            LogItem log = new LogItem();
            msbSQLStatement = new StringBuilder();

            IList<string> SqlStatements = new List<string>();

            try
            {
                dbSQL.StartConnection();

                // The banner ID is captured into @BannerId before the service is deleted, because
                // once the Services row is gone there is nothing left to read it from.
                msbSQLStatement.Append(" DECLARE @BannerId AS int ");
                msbSQLStatement.Append(" SET @BannerId = (SELECT [BannerID] FROM Services WHERE Services.ID = " + intServiceID + "); ");
                msbSQLStatement.Append("DELETE FROM Services ");
                msbSQLStatement.Append("WHERE ");
                msbSQLStatement.Append("ID = " + intServiceID + " ");
                // If the service had no banner, @BannerId is NULL and Banners.ID = NULL matches no
                // row under standard NULL comparison, so only the service row is removed.
                msbSQLStatement.Append("DELETE FROM Banners ");
                msbSQLStatement.Append("WHERE ");
                msbSQLStatement.Append("Banners.ID = @BannerId ");

                
                SqlStatements.Add(msbSQLStatement.ToString());

                mblnResponse = dbSQL.ExecuteTransaction(SqlStatements);

                if (!mblnResponse)
                    //Throw application error
                    throw new ApplicationException();

                return Response.Success;
            }
            catch (Exception ex)
            {
                log.Create("Error: DalGardeTro.ServiceDelete(int, int). " + ex.Message, intActionUserId, LogType.Errors);
                return Response.Failure;
            }
            finally
            {
                dbSQL.FinalizeConnection();
                dbSQL = null;
                log = null;
            }
        }

        /// <summary>
        /// Returns all rows of ServicesCategories ordered by Description; an exception is logged
        /// and yields an empty table.
        /// </summary>
        public DataTable ServiceCategoriesReturnList(int intActionUserId)
        {
            DbSQLFunctions dbSQL = new DbSQLFunctions();

            try
            {
                dbSQL.StartConnection();

                mstrSqlStatement = "SELECT * FROM ServicesCategories ORDER BY [Description]";
                mdtblReturnTable = dbSQL.ExecuteSQLStatement(mstrSqlStatement);

                return mdtblReturnTable;
            }
            catch (Exception ex)
            {
                LogItem log = new LogItem();
                log.Create("Error: DalGardeTro.ServiceCategoriesReturnList(int). " + ex.Message, intActionUserId, LogType.Errors);
                log = null;

                return new DataTable();
            }
            finally
            {
                dbSQL.FinalizeConnection();
                dbSQL = null;
            }
        }
        /// <summary>
        /// Reads the ID and Description of a single category; an ID with no row gives an empty
        /// table.
        /// </summary>
        public DataTable ServiceCategoriesRead(int intCategoryId, int intActionUserId)
        {
            DbSQLFunctions dbSQL = new DbSQLFunctions();
            msbSQLStatement = new StringBuilder();

            try
            {
                dbSQL.StartConnection();

                msbSQLStatement.Append("SELECT ");
                msbSQLStatement.Append("ID ");
                msbSQLStatement.Append(",Description ");
                msbSQLStatement.Append("FROM ServicesCategories ");
                msbSQLStatement.Append("WHERE ");
                msbSQLStatement.Append("ID = " + intCategoryId + " ");

                mdtblReturnTable = dbSQL.ExecuteSQLStatement(msbSQLStatement.ToString());

                return mdtblReturnTable;
            }
            catch (Exception ex)
            {
                LogItem log = new LogItem();
                log.Create("Error: DalGardeTro.ServiceCategoriesRead(int, int). " + ex.Message, intActionUserId, LogType.Errors);
                log = null;

                return new DataTable();
            }
            finally
            {
                dbSQL.FinalizeConnection();
                dbSQL = null;
            }
        }
        /// <summary>
        /// Inserts one category with its quote-doubled description. This method takes no user ID
        /// and its catch discards the exception without logging, so a failure reaches the caller
        /// only as Response.Failure.
        /// </summary>
        public Response ServiceCategoriesCreate(string strDescription)
        {
            DbSQLFunctions dbSQL = new DbSQLFunctions();
            LogItem log = new LogItem();
            msbSQLStatement = new StringBuilder();

            IList<string> SqlStatements = new List<string>();

            try
            {
                dbSQL.StartConnection();

                msbSQLStatement.Append("INSERT INTO ServicesCategories ");
                msbSQLStatement.Append("( Description ) ");
                msbSQLStatement.Append("VALUES ");
                msbSQLStatement.Append("( '" + SqlText(strDescription) + "' ) ");

                SqlStatements.Add(msbSQLStatement.ToString());

                mblnResponse = dbSQL.ExecuteTransaction(SqlStatements);

                if (!mblnResponse)
                    //Throw application error
                    throw new ApplicationException();

                return Response.Success;
            }
            catch (Exception)
            {
                return Response.Failure;
            }
            finally
            {
                dbSQL.FinalizeConnection();
                dbSQL = null;
            }
        }
        /// <summary>
        /// Renames the category with the given ID. As with the create method, failures are not
        /// logged and surface only as Response.Failure.
        /// </summary>
        public Response ServiceCategoryUpdate(int intCategoryID, string strDescription)
        {
            DbSQLFunctions dbSQL = new DbSQLFunctions();
            LogItem log = new LogItem();
            msbSQLStatement = new StringBuilder();

            IList<string> SqlStatements = new List<string>();

            try
            {
                dbSQL.StartConnection();

                msbSQLStatement.Append("UPDATE ServicesCategories ");
                msbSQLStatement.Append("SET ");
                msbSQLStatement.Append("Description = '" + SqlText(strDescription) + "' ");
                msbSQLStatement.Append("WHERE ");
                msbSQLStatement.Append("ID = " + intCategoryID + " ");

                SqlStatements.Add(msbSQLStatement.ToString());

                mblnResponse = dbSQL.ExecuteTransaction(SqlStatements);

                if (!mblnResponse)
                    //Throw application error
                    throw new ApplicationException();

                return Response.Success;
            }
            catch (Exception)
            {
                return Response.Failure;
            }
            finally
            {
                dbSQL.FinalizeConnection();
                dbSQL = null;
            }
        }
        /// <summary>
        /// Deletes the category row by ID without looking for services that still reference it.
        /// ServiceCategoryDeleteCheck is the separate method that looks for such services, so a
        /// caller that wants them to block the delete has to call that first.
        /// </summary>
        public Response ServiceCategoryDelete(int intCategoryID, int intActionUserId)
        {
            DbSQLFunctions dbSQL = new DbSQLFunctions();
            LogItem log = new LogItem();
            msbSQLStatement = new StringBuilder();

            IList<string> SqlStatements = new List<string>();

            try
            {
                dbSQL.StartConnection();

                msbSQLStatement.Append(" DELETE FROM ServicesCategories ");
                msbSQLStatement.Append("WHERE ");
                msbSQLStatement.Append("ID = " + intCategoryID + " ");

                SqlStatements.Add(msbSQLStatement.ToString());

                mblnResponse = dbSQL.ExecuteTransaction(SqlStatements);

                if (!mblnResponse)
                    //Throw application error
                    throw new ApplicationException();

                return Response.Success;
            }
            catch (Exception ex)
            {
                log.Create("Error: DalGardeTro.ServicesCategoryDelete(int, int). " + ex.Message, intActionUserId, LogType.Errors);
                return Response.Failure;
            }
            finally
            {
                dbSQL.FinalizeConnection();
                dbSQL = null;
                log = null;
            }
        }
        /// <summary>
        /// Tells whether a category is unused: Success when no Services row has this CategoryId,
        /// Failure when at least one does. Failure is also returned when the query throws, so
        /// Failure alone does not prove that services exist.
        /// </summary>
        public Response ServiceCategoryDeleteCheck(int intCategoryID, int intActionUserId)
        {
            DbSQLFunctions dbSQL = new DbSQLFunctions();
            LogItem log = new LogItem();
            msbSQLStatement = new StringBuilder();

            DataTable dtblReturnTable = new DataTable();

            try
            {
                dbSQL.StartConnection();

                msbSQLStatement.Append(" SELECT * ");
                msbSQLStatement.Append("FROM Services ");
                msbSQLStatement.Append("WHERE CategoryId = " + intCategoryID + " ");

                // Every column of every matching service is fetched only so that the rows can be
                // counted; with 3 services in the category, Rows.Count is 3 and the answer is
                // Failure.
                dtblReturnTable = dbSQL.ExecuteSQLStatement(msbSQLStatement.ToString()); 

                if (dtblReturnTable.Rows.Count == 0)
                {
                    return Response.Success;
                }
                else
                {
                    return Response.Failure;
                }
            }
            catch (Exception ex)
            {
                log.Create("Error: DalGardeTro.ServiceCategoryDeleteCheck(int, int). " + ex.Message, intActionUserId, LogType.Errors);
                return Response.Failure;
            }
            finally
            {
                dbSQL.FinalizeConnection();
                dbSQL = null;
                log = null;
            }
        }
        #endregion

        #region Municipalities

        /// <summary>
        /// function for reading a municipality
        /// </summary>
        /// <param name="intMunicipalityId"></param>
        /// <param name="intActionUserId"></param>
        /// <returns></returns>
        public DataTable MunicipalitiesRead(int intMunicipalityId, int intActionUserId)
        {
            // Reads one municipality with all its columns. The int is converted with ToString,
            // which yields the same digits that plain string concatenation gives in the other
            // methods.
            DbSQLFunctions dbSQL = new DbSQLFunctions();
            msbSQLStatement = new StringBuilder();

            try
            {
                dbSQL.StartConnection();

                msbSQLStatement.Append("SELECT * FROM Municipalities WHERE Id = " + intMunicipalityId.ToString() + " ");

                mdtblReturnTable = dbSQL.ExecuteSQLStatement(msbSQLStatement.ToString());

                return mdtblReturnTable;
            }
            catch (Exception ex)
            {
                LogItem log = new LogItem();
                log.Create("Error: DalGardeTro.MunicipalitiesRead(int, int). " + ex.Message, intActionUserId, LogType.Errors);
                log = null;

                return new DataTable();
            }
            finally
            {
                dbSQL.FinalizeConnection();
                dbSQL = null;
            }
        }

        /// <summary>
        /// MunicipalitiesReturnList - returns a list of Municipalities
        /// </summary>
        /// <returns></returns>
        public DataTable MunicipalitiesReturnList(int intActionUserId)
        {
            // Returns every municipality sorted by Name, logging any exception and falling back to
            // an empty table.
            DbSQLFunctions dbSQL = new DbSQLFunctions();

            try
            {
                dbSQL.StartConnection();

                mstrSqlStatement = "SELECT * FROM Municipalities ORDER BY Name";
                mdtblReturnTable = dbSQL.ExecuteSQLStatement(mstrSqlStatement);

                return mdtblReturnTable;
            }
            catch (Exception ex)
            {
                LogItem log = new LogItem();
                log.Create("Error: DalGardeTro.MunicipalitiesReturnList(int). " + ex.Message, intActionUserId, LogType.Errors);
                log = null;

                return new DataTable();
            }
            finally
            {
                dbSQL.FinalizeConnection();
                dbSQL = null;
            }
        } //End of MunicipalitiesReturnList method
        /// <summary>
        /// function for calling a list of Municipalities of a coop
        /// </summary>
        /// <param name="intCoopId"></param>
        /// <param name="intActionUserId"></param>
        /// <returns></returns>
        public DataTable MunicipalitiesByCoopRead(int intCoopId, int intActionUserId)
        {
            // Lists the municipalities linked to one coop through the Coops_Municipalities link
            // table, one row per link.
            DbSQLFunctions dbSQL = new DbSQLFunctions();
            msbSQLStatement = new StringBuilder();

            try
            {
                dbSQL.StartConnection();

                msbSQLStatement.Append("SELECT ");
                // IDCoops_Municipalities is an alias of the same IDMunicipality value that the
                // next line selects again, so both columns carry the municipality ID.
                msbSQLStatement.Append("Coops_Municipalities.IDMunicipality as \"IDCoops_Municipalities\" ");
                msbSQLStatement.Append(",Coops_Municipalities.IDMunicipality  ");
                msbSQLStatement.Append(",Coops_Municipalities.IDCoop ");
                msbSQLStatement.Append(",Municipalities.ID as \"MunicipalityID\" ");
                msbSQLStatement.Append(",Municipalities.Name as \"MunicipalityName\" ");
                msbSQLStatement.Append("FROM Coops_Municipalities ");
                // The LEFT OUTER JOIN keeps a link row even when no Municipalities row has that
                // ID; such rows come back with MunicipalityID and MunicipalityName null.
                msbSQLStatement.Append("LEFT OUTER JOIN Municipalities ON Municipalities.ID = Coops_Municipalities.IDMunicipality ");
                msbSQLStatement.Append("WHERE ");
                msbSQLStatement.Append("Coops_Municipalities.IDCoop = " + intCoopId + " ");


                mdtblReturnTable = dbSQL.ExecuteSQLStatement(msbSQLStatement.ToString());

                return mdtblReturnTable;
            }
            catch (Exception ex)
            {
                LogItem log = new LogItem();
                log.Create("Error: DalGardeTro.MunicipalitiesRead(int, int). " + ex.Message, intActionUserId, LogType.Errors);
                log = null;

                return new DataTable();
            }
            finally
            {
                dbSQL.FinalizeConnection();
                dbSQL = null;
            }
        }

        #endregion

        #region News Methods

        /// <summary>
        /// NewsReturnList - returns a list of News
        /// </summary>
        /// <returns></returns>
        public DataTable NewsReturnList(int intActionUserId)
        {
            // Returns all news items with the latest NewsDate first; items that share a date come
            // back in no guaranteed order, since NewsDate is the only sort key.
            DbSQLFunctions dbSQL = new DbSQLFunctions();

            try
            {
                dbSQL.StartConnection();

                mstrSqlStatement = "SELECT * FROM News ORDER BY [NewsDate] DESC";
                mdtblReturnTable = dbSQL.ExecuteSQLStatement(mstrSqlStatement);

                return mdtblReturnTable;
            }
            catch (Exception ex)
            {
                LogItem log = new LogItem();
                log.Create("Error: DalGardeTro.NewsReturnList(int). " + ex.Message, intActionUserId, LogType.Errors);
                log = null;

                return new DataTable();
            }
            finally
            {
                dbSQL.FinalizeConnection();
                dbSQL = null;
            }
        } //End of NewsReturnList method

        /// <summary>
        /// NewsReturnTop1 - returns the latest News item
        /// </summary>
        /// <returns></returns>
        public DataTable NewsReturnTop1(int intActionUserId)
        {
            // Returns a table with at most one row, the item with the greatest NewsDate. Unlike
            // NewsSearchByDate there is no filter on today's date, so an item dated ahead of today
            // can be the one returned; with no news at all the table is empty.
            DbSQLFunctions dbSQL = new DbSQLFunctions();

            try
            {
                dbSQL.StartConnection();

                mstrSqlStatement = "SELECT TOP 1 * FROM News ORDER BY [NewsDate] DESC";
                mdtblReturnTable = dbSQL.ExecuteSQLStatement(mstrSqlStatement);

                return mdtblReturnTable;
            }
            catch (Exception ex)
            {
                LogItem log = new LogItem();
                log.Create("Error: DalGardeTro.NewsReturnTop1(int). " + ex.Message, intActionUserId, LogType.Errors);
                log = null;

                return new DataTable();
            }
            finally
            {
                dbSQL.FinalizeConnection();
                dbSQL = null;
            }
        } //End of NewsReturnTop1 method

        /// <summary>
        /// function reading news
        /// </summary>
        /// <param name="intNewsId"></param>
        /// <returns></returns>
        public DataTable NewsRead(int intNewsId, int intActionUserId)
        {
            // Reads the news row or rows with the given ID, with these six columns in this order.
            DbSQLFunctions dbSQL = new DbSQLFunctions();
            msbSQLStatement = new StringBuilder();

            try
            {
                dbSQL.StartConnection();

                msbSQLStatement.Append("SELECT ");
                msbSQLStatement.Append("[ID] ");
                msbSQLStatement.Append(",[Title] ");
                msbSQLStatement.Append(",[Author] ");
                msbSQLStatement.Append(",[NewsDate] ");
                msbSQLStatement.Append(",[NewsTime] ");
                msbSQLStatement.Append(",[Content] ");
                msbSQLStatement.Append("FROM News ");
                msbSQLStatement.Append("WHERE ");
                msbSQLStatement.Append("[ID] = " + intNewsId + " ");
                msbSQLStatement.Append("ORDER BY [NewsDate] DESC");

                mdtblReturnTable = dbSQL.ExecuteSQLStatement(msbSQLStatement.ToString());

                return mdtblReturnTable;
            }
            catch (Exception ex)
            {
                LogItem log = new LogItem();
                log.Create("Error: DalGardeTro.NewsRead(int, int). " + ex.Message, intActionUserId, LogType.Errors);
                log = null;

                return new DataTable();
            }
            finally
            {
                dbSQL.FinalizeConnection();
                dbSQL = null;
            }
        } //End of NewsRead function

        /// <summary>
        /// function for searching for news dated up to today, optionally limited to one news id
        /// </summary>
        /// <param name="intNewsID"></param>
        /// <returns></returns>
        public DataTable NewsSearchByDate(int intNewsID, int intActionUserId)
        {
            // Returns news whose NewsDate is not after today, newest first, so items dated ahead
            // of today stay hidden until their date arrives.
            DbSQLFunctions dbSQL = new DbSQLFunctions();
            msbSQLStatement = new StringBuilder();

            try
            {
                dbSQL.StartConnection();

                msbSQLStatement.Append("SELECT ");
                msbSQLStatement.Append("[ID] ");
                msbSQLStatement.Append(",[Title] ");
                msbSQLStatement.Append(",[Author] ");
                msbSQLStatement.Append(",[NewsDate] ");
                msbSQLStatement.Append(",[NewsTime] ");
                msbSQLStatement.Append(",[Content] ");
                msbSQLStatement.Append("FROM News ");
                msbSQLStatement.Append("WHERE ");
                // DateTime.Today is local midnight on the web server, written with the sortable
                // pattern yyyy-MM-ddTHH:mm:ss, so the bound always ends in T00:00:00. If NewsDate
                // holds a time of day, a value later than midnight today compares greater and is
                // left out until the next day.
                msbSQLStatement.Append("[NewsDate] <= '" + DateTime.Today.ToString("s") + "' ");
                // An ID of 0 keeps every item that passes the date test; any other value narrows
                // the result to that one item, which is still omitted if its date lies ahead of
                // today.
                if (intNewsID != 0)
                {
                    msbSQLStatement.Append("AND ");
                    msbSQLStatement.Append("News.[ID] = " + intNewsID + " ");
                }
                msbSQLStatement.Append("ORDER BY [NewsDate] DESC");


                mdtblReturnTable = dbSQL.ExecuteSQLStatement(msbSQLStatement.ToString());

                return mdtblReturnTable;
            }
            catch (Exception ex)
            {
                LogItem log = new LogItem();
                log.Create("Error: DalGardeTro.NewsSearchByDate(DateTime, int). " + ex.Message, intActionUserId, LogType.Errors);
                log = null;

                return new DataTable();
            }
            finally
            {
                dbSQL.FinalizeConnection();
                dbSQL = null;
            }
        } //End of NewsSearchByDate function
        /// <summary>
        /// function for inserting news
        /// </summary>
        /// <returns></returns>
        public Response NewsCreate(string strTitle, string strAuthor, DateTime dteDate, DateTime dteTime, string strContent, int intActionUserId)
        {
            // Inserts one news item and reports Success or Failure; the new ID is not returned.
            DbSQLFunctions dbSQL = new DbSQLFunctions();
            LogItem log = new LogItem();
            msbSQLStatement = new StringBuilder();

            IList<string> SqlStatements = new List<string>();

            try
            {
                dbSQL.StartConnection();

                msbSQLStatement.Append("INSERT INTO News ");
                msbSQLStatement.Append("([Title] ");
                msbSQLStatement.Append(",[Author] ");
                msbSQLStatement.Append(",[NewsDate] ");
                msbSQLStatement.Append(",[NewsTime] ");
                msbSQLStatement.Append(",[Content]) ");
                msbSQLStatement.Append("VALUES ");
                // Title, author and content pass through SqlText; the two DateTime values are
                // formatted with the culture-independent 's' pattern, which SQL Server reads as
                // ISO 8601 whatever its language settings.
                msbSQLStatement.Append("( '" + SqlText(strTitle) + "', ");
                msbSQLStatement.Append("'" + SqlText(strAuthor) + "', ");
                // Both dteDate and dteTime are written as full date-time text, so NewsDate also
                // receives the time part of dteDate and NewsTime the date part of dteTime; what
                // each column keeps depends on its SQL type.
                msbSQLStatement.Append("'" + dteDate.ToString("s") + "', ");
                msbSQLStatement.Append("'" + dteTime.ToString("s") + "', ");
                msbSQLStatement.Append("'" + SqlText(strContent) + "' ) ");

                SqlStatements.Add(msbSQLStatement.ToString());

                mblnResponse = dbSQL.ExecuteTransaction(SqlStatements);

                if (!mblnResponse)
                    //Throw application error
                    throw new ApplicationException();

                return Response.Success;
            }
            catch (Exception ex)
            {
                log.Create("Error: DalGardeTro.NewsCreate(string, string, DateTime, string). " + ex.Message, intActionUserId, LogType.Errors);
                return Response.Failure;
            }
            finally
            {
                dbSQL.FinalizeConnection();
                dbSQL = null;
                log = null;
            }
        } //End of NewsCreate function
        /// <summary>
        /// function for updating news
        /// </summary>
        /// <returns></returns>
        public Response NewsUpdate(int intNewsID, string strTitle, string strAuthor, DateTime dteDate, DateTime dteTime, string strContent, int intActionUserId)
        {
            // Overwrites title, author, both date columns and content of the item with intNewsID,
            // using the same quoting and 's' formatting as NewsCreate; an ID with no row changes
            // nothing.
            DbSQLFunctions dbSQL = new DbSQLFunctions();
            LogItem log = new LogItem();
            msbSQLStatement = new StringBuilder();

            IList<string> SqlStatements = new List<string>();

            try
            {
                dbSQL.StartConnection();

                msbSQLStatement.Append("UPDATE News ");
                msbSQLStatement.Append("SET ");
                msbSQLStatement.Append("[Title] = '" + SqlText(strTitle) + "' ");
                msbSQLStatement.Append(",[Author] ='" + SqlText(strAuthor) + "' ");
                msbSQLStatement.Append(",[NewsDate] = '" + dteDate.ToString("s") + "' ");
                msbSQLStatement.Append(",[NewsTime] = '" + dteTime.ToString("s") + "' ");
                msbSQLStatement.Append(",[Content] = '" + SqlText(strContent) + "' ");
                msbSQLStatement.Append("WHERE ");
                msbSQLStatement.Append("ID = " + intNewsID + " ");

                SqlStatements.Add(msbSQLStatement.ToString());

                mblnResponse = dbSQL.ExecuteTransaction(SqlStatements);

                if (!mblnResponse)
                    //Throw application error
                    throw new ApplicationException();

                return Response.Success;
            }
            catch (Exception ex)
            {
                log.Create("Error: DalGardeTro.NewsUpdate(int, string, string, DateTime, string, string). " + ex.Message, intActionUserId, LogType.Errors);
                return Response.Failure;
            }
            finally
            {
                dbSQL.FinalizeConnection();
                dbSQL = null;
                log = null;
            }
        } //End of NewsUpdate function
        /// <summary>
        /// function for deleting news
        /// </summary>
        /// <returns></returns>
        public Response NewsDelete(int intNewsID, int intActionUserId)
        {
            // Removes the news row with the given ID; a missing ID leaves the table unchanged and
            // the outcome rests on what ExecuteTransaction reports.
            DbSQLFunctions dbSQL = new DbSQLFunctions();
            LogItem log = new LogItem();
            msbSQLStatement = new StringBuilder();

            IList<string> SqlStatements = new List<string>();

            try
            {
                dbSQL.StartConnection();

                msbSQLStatement.Append(" DELETE FROM News ");
                msbSQLStatement.Append("WHERE ");
                msbSQLStatement.Append("ID = " + intNewsID + " ");

                SqlStatements.Add(msbSQLStatement.ToString());

                mblnResponse = dbSQL.ExecuteTransaction(SqlStatements);

                if (!mblnResponse)
                    //Throw application error
                    throw new ApplicationException();

                return Response.Success;
            }
            catch (Exception ex)
            {
                log.Create("Error: DalGardeTro.NewsDelete(int, int). " + ex.Message, intActionUserId, LogType.Errors);
                return Response.Failure;
            }
            finally
            {
                dbSQL.FinalizeConnection();
                dbSQL = null;
                log = null;
            }
        } //End of NewsDelete function



        #endregion

        # region Event Methods

        /// <summary>
        /// EventReturnList - returns a list of Events
        /// </summary>
        /// <returns></returns>
        public DataTable EventReturnList(int intActionUserId)
        {
            // Returns every event, the one with the latest EndDate first, including events that
            // have already ended.
            DbSQLFunctions dbSQL = new DbSQLFunctions();

            try
            {
                dbSQL.StartConnection();

                mstrSqlStatement = "SELECT * FROM Events ORDER BY [EndDate] DESC";
                mdtblReturnTable = dbSQL.ExecuteSQLStatement(mstrSqlStatement);

                return mdtblReturnTable;
            }
            catch (Exception ex)
            {
                LogItem log = new LogItem();
                log.Create("Error: DalGardeTro.EventReturnList(int). " + ex.Message, intActionUserId, LogType.Errors);
                log = null;

                return new DataTable();
            }
            finally
            {
                dbSQL.FinalizeConnection();
                dbSQL = null;
            }
        } //End of EventReturnList method
        /// <summary>
        /// EventReturnTop1 - returns the latest Event
        /// </summary>
        /// <returns></returns>
        public DataTable EventReturnTop1(int intActionUserId)
        {
            // Returns at most one row, the event with the greatest EndDate. No date filter is
            // applied, so if every event has already ended the result is the one that ended last.
            DbSQLFunctions dbSQL = new DbSQLFunctions();

            try
            {
                dbSQL.StartConnection();

                mstrSqlStatement = "SELECT TOP 1 * FROM Events ORDER BY [EndDate] DESC";
                mdtblReturnTable = dbSQL.ExecuteSQLStatement(mstrSqlStatement);

                return mdtblReturnTable;
            }
            catch (Exception ex)
            {
                LogItem log = new LogItem();
                log.Create("Error: DalGardeTro.EventReturnList(int). " + ex.Message, intActionUserId, LogType.Errors);
                log = null;

                return new DataTable();
            }
            finally
            {
                dbSQL.FinalizeConnection();
                dbSQL = null;
            }
        } //End of EventReturnTop1 method
        /// <summary>
        /// function reading events
        /// </summary>
        /// <param name="intEventId"></param>
        /// <returns></returns>
        public DataTable EventRead(int intEventId, int intActionUserId)
        {
            // Reads the event row or rows with the given ID, with these nine columns in this
            // order.
            DbSQLFunctions dbSQL = new DbSQLFunctions();
            msbSQLStatement = new StringBuilder();

            try
            {
                dbSQL.StartConnection();

                msbSQLStatement.Append("SELECT ");
                msbSQLStatement.Append("[ID] ");
                msbSQLStatement.Append(",[Title] ");
                msbSQLStatement.Append(",[Location] ");
                msbSQLStatement.Append(",[BeginDate] ");
                msbSQLStatement.Append(",[BeginTime] ");
                msbSQLStatement.Append(",[EndDate] ");
                msbSQLStatement.Append(",[EndTime] ");
                msbSQLStatement.Append(",[MoreInfo] ");
                msbSQLStatement.Append(",[Content] ");
                msbSQLStatement.Append("FROM Events ");
                msbSQLStatement.Append("WHERE ");
                msbSQLStatement.Append("[ID] = " + intEventId + " ");
                msbSQLStatement.Append("ORDER BY [EndDate] DESC");

                mdtblReturnTable = dbSQL.ExecuteSQLStatement(msbSQLStatement.ToString());

                return mdtblReturnTable;
            }
            catch (Exception ex)
            {
                LogItem log = new LogItem();
                log.Create("Error: DalGardeTro.EventRead(int, int). " + ex.Message, intActionUserId, LogType.Errors);
                log = null;

                return new DataTable();
            }
            finally
            {
                dbSQL.FinalizeConnection();
                dbSQL = null;
            }
        } //End of EventRead function

        /// <summary>
        /// function for searching for events beginning from today or ending within the next 7 days
        /// </summary>
        /// <returns></returns>
        public DataTable EventsSearchByDate(int intActionUserId)
        {
            // Returns events that start today or later, plus events already running that end
            // within the coming week, with the soonest BeginDate first.
            DbSQLFunctions dbSQL = new DbSQLFunctions();
            msbSQLStatement = new StringBuilder();
            // Seven days, zero hours, minutes and seconds: Today plus this span is midnight seven
            // days after today's midnight, the upper bound for the EndDate test below.
            TimeSpan objTimeSpan = new TimeSpan(7, 0, 0, 0);

            try
            {
                dbSQL.StartConnection();

                msbSQLStatement.Append("SELECT ");
                msbSQLStatement.Append("[ID] ");
                msbSQLStatement.Append(",[Title] ");
                msbSQLStatement.Append(",[Location] ");
                msbSQLStatement.Append(",[BeginDate] ");
                msbSQLStatement.Append(",[BeginTime] ");
                msbSQLStatement.Append(",[EndDate] ");
                msbSQLStatement.Append(",[EndTime] ");
                msbSQLStatement.Append(",[MoreInfo] ");
                msbSQLStatement.Append(",[Content] ");
                msbSQLStatement.Append("FROM Events ");
                msbSQLStatement.Append("WHERE ");
                // The first test keeps any event that begins today or later, however far ahead.
                // The bracketed pair adds events that began earlier but end between today and
                // seven days on: one that began three days ago and ends in five days is returned,
                // while one that began three days ago and ends in ten days matches neither test.
                msbSQLStatement.Append("[BeginDate] >= '" + DateTime.Today.ToString("s") + "' ");
                msbSQLStatement.Append("OR ");
                msbSQLStatement.Append("([EndDate] >= '" + DateTime.Today.ToString("s") + "' AND ");
                msbSQLStatement.Append("[EndDate] <= '" + DateTime.Today.Add(objTimeSpan).ToString("s") + "') "); 
                msbSQLStatement.Append("ORDER BY [BeginDate] ASC");


                mdtblReturnTable = dbSQL.ExecuteSQLStatement(msbSQLStatement.ToString());

                return mdtblReturnTable;
            }
            catch (Exception ex)
            {
                LogItem log = new LogItem();
                log.Create("Error: DalGardeTro.EventSearchByDate(int). " + ex.Message, intActionUserId, LogType.Errors);
                log = null;

                return new DataTable();
            }
            finally
            {
                dbSQL.FinalizeConnection();
                dbSQL = null;
            }
        } //End of EventsSearchByDate function
        /// <summary>
        /// function for inserting events
        /// </summary>
        /// <returns></returns>
        public Response EventCreate(string strTitle, string strLocation, DateTime dteStartDate, DateTime dteStartTime,
                                    DateTime dteEndDate, DateTime dteEndTime, string strMoreInfo, string strContent, int intActionUserId)
        {
            // Inserts one event and reports Success or Failure without returning the new ID.
            DbSQLFunctions dbSQL = new DbSQLFunctions();
            LogItem log = new LogItem();
            msbSQLStatement = new StringBuilder();

            IList<string> SqlStatements = new List<string>();

            try
            {
                dbSQL.StartConnection();

                msbSQLStatement.Append("INSERT INTO Events ");
                msbSQLStatement.Append("( [Title] ");
                msbSQLStatement.Append(",[Location] ");
                msbSQLStatement.Append(",[BeginDate] ");
                msbSQLStatement.Append(",[BeginTime] ");
                msbSQLStatement.Append(",[EndDate] ");
                msbSQLStatement.Append(",[EndTime] ");
                msbSQLStatement.Append(",[MoreInfo] ");
                msbSQLStatement.Append(",[Content] ) ");
                msbSQLStatement.Append(" VALUES ");
                msbSQLStatement.Append("( '" + SqlText(strTitle) + "', ");
                msbSQLStatement.Append("'" + SqlText(strLocation) + "', ");
                // Each of the four DateTime values is written as complete 's' date-time text, so
                // every Begin and End date and time column receives both a date and a time; what
                // each column keeps depends on its SQL type.
                msbSQLStatement.Append("'" + dteStartDate.ToString("s") + "', ");
                msbSQLStatement.Append("'" + dteStartTime.ToString("s") + "', ");
                msbSQLStatement.Append("'" + dteEndDate.ToString("s") + "', ");
                msbSQLStatement.Append("'" + dteEndTime.ToString("s") + "', ");
                msbSQLStatement.Append("'" + SqlText(strMoreInfo) + "', ");
                msbSQLStatement.Append("'" + SqlText(strContent) + "' ) ");
               

                SqlStatements.Add(msbSQLStatement.ToString());

                mblnResponse = dbSQL.ExecuteTransaction(SqlStatements);

                if (!mblnResponse)
                    //Throw application error
                    throw new ApplicationException();

                return Response.Success;
            }
            catch (Exception ex)
            {
                log.Create("Error: DalGardeTro.EventCreate(string, string, DateTime, DateTime, string). " + ex.Message, intActionUserId, LogType.Errors);
                return Response.Failure;
            }
            finally
            {
                dbSQL.FinalizeConnection();
                dbSQL = null;
                log = null;
            }
        } //End of EventCreate function
        /// <summary>
        /// function for updating events
        /// </summary>
        /// <returns></returns>
        public Response EventUpdate(int intEventID, string strTitle, string strLocation, DateTime dteStartDate, DateTime dteStartTime,
                                    DateTime dteEndDate, DateTime dteEndTime, string strMoreInfo, string strContent, int intActionUserId)
        {
            // Overwrites all eight editable columns of the event with intEventID, with the same
            // quoting and date formatting as EventCreate; null text arguments become empty
            // strings.
            DbSQLFunctions dbSQL = new DbSQLFunctions();
            LogItem log = new LogItem();
            msbSQLStatement = new StringBuilder();

            IList<string> SqlStatements = new List<string>();

            try
            {
                dbSQL.StartConnection();

                msbSQLStatement.Append("UPDATE Events ");
                msbSQLStatement.Append("SET ");
                msbSQLStatement.Append("[Title] = '" + SqlText(strTitle) + "' ");
                msbSQLStatement.Append(",[Location] ='" + SqlText(strLocation) + "' ");
                msbSQLStatement.Append(",[BeginDate] = '" + dteStartDate.ToString("s") + "' ");
                msbSQLStatement.Append(",[BeginTime] = '" + dteStartTime.ToString("s") + "' ");
                msbSQLStatement.Append(",[EndDate] = '" + dteEndDate.ToString("s") + "' ");
                msbSQLStatement.Append(",[EndTime] = '" + dteEndTime.ToString("s") + "' ");
                msbSQLStatement.Append(",[MoreInfo] = '" + SqlText(strMoreInfo) + "' ");
                msbSQLStatement.Append(",[Content] = '" + SqlText(strContent) + "' ");
                msbSQLStatement.Append("WHERE ");
                msbSQLStatement.Append("ID = " + intEventID + " ");


                SqlStatements.Add(msbSQLStatement.ToString());

                mblnResponse = dbSQL.ExecuteTransaction(SqlStatements);

                if (!mblnResponse)
                    //Throw application error
                    throw new ApplicationException();

                return Response.Success;
            }
            catch (Exception ex)
            {
                log.Create("Error: DalGardeTro.EventUpdate(int, string, string, DateTime, DateTime, string). " + ex.Message, intActionUserId, LogType.Errors);
                return Response.Failure;
            }
            finally
            {
                dbSQL.FinalizeConnection();
                dbSQL = null;
                log = null;
            }
        } //End of EventUpdate function
        /// <summary>
        /// function for deleting events
        /// </summary>
        /// <returns></returns>
        public Response EventDelete(int intEventID, int intActionUserId)
        {
            // Removes the event row with the given ID; a missing ID leaves the table unchanged.
            DbSQLFunctions dbSQL = new DbSQLFunctions();
            LogItem log = new LogItem();
            msbSQLStatement = new StringBuilder();

            IList<string> SqlStatements = new List<string>();

            try
            {
                dbSQL.StartConnection();

                msbSQLStatement.Append(" DELETE FROM Events ");
                msbSQLStatement.Append("WHERE ");
                msbSQLStatement.Append("ID = " + intEventID + " ");

                SqlStatements.Add(msbSQLStatement.ToString());

                mblnResponse = dbSQL.ExecuteTransaction(SqlStatements);

                if (!mblnResponse)
                    //Throw application error
                    throw new ApplicationException();

                return Response.Success;
            }
            catch (Exception ex)
            {
                log.Create("Error: DalGardeTro.EventDelete(int, int). " + ex.Message, intActionUserId, LogType.Errors);
                return Response.Failure;
            }
            finally
            {
                dbSQL.FinalizeConnection();
                dbSQL = null;
                log = null;
            }
        } //End of EventDelete function

        #endregion

        #region Banners Methods

        /// <summary>
        /// BannersReturnList - returns a list of banners of area 2
        /// </summary>
        /// <returns></returns>
        public DataTable BannersReturnList(int intActionUserId)
        {
            // Returns only banners whose IDArea is 2, in ID order. Banners of any other area never
            // appear in this list; BannersAreaRead is the method that takes the area as an
            // argument.
            DbSQLFunctions dbSQL = new DbSQLFunctions();

            try
            {
                dbSQL.StartConnection();

                mstrSqlStatement = "SELECT * FROM Banners WHERE IDArea = 2 ORDER BY ID";
                mdtblReturnTable = dbSQL.ExecuteSQLStatement(mstrSqlStatement);

                return mdtblReturnTable;
            }
            catch (Exception ex)
            {
                LogItem log = new LogItem();
                log.Create("Error: DalGardeTro.NewsReturnList(int). " + ex.Message, intActionUserId, LogType.Errors);
                log = null;

                return new DataTable();
            }
            finally
            {
                dbSQL.FinalizeConnection();
                dbSQL = null;
            }
        } //End of BannersReturnList method

        /// <summary>
        /// function reading a banner
        /// </summary>
        /// <param name="intBannersId"></param>
        /// <returns></returns>
        public DataTable BannersRead(int intBannersId, int intActionUserId)
        {
            // Reads one banner including its ImageData column, which BannerDataUpload fills with
            // the image bytes; BannersCreate and BannerUpdate do not write that column.
            DbSQLFunctions dbSQL = new DbSQLFunctions();
            msbSQLStatement = new StringBuilder();

            try
            {
                dbSQL.StartConnection();

                msbSQLStatement.Append("SELECT ");
                msbSQLStatement.Append("[ID] ");
                msbSQLStatement.Append(",[IDArea] ");
                msbSQLStatement.Append(",[ImageUrl] ");
                msbSQLStatement.Append(",[ImageData] ");
                msbSQLStatement.Append("FROM Banners ");
                msbSQLStatement.Append("WHERE ");
                msbSQLStatement.Append("Banners.[ID] = " + intBannersId + " ");

                mdtblReturnTable = dbSQL.ExecuteSQLStatement(msbSQLStatement.ToString());

                return mdtblReturnTable;
            }
            catch (Exception ex)
            {
                LogItem log = new LogItem();
                log.Create("Error: DalGardeTro.BannersRead(int, int). " + ex.Message, intActionUserId, LogType.Errors);
                log = null;

                return new DataTable();
            }
            finally
            {
                dbSQL.FinalizeConnection();
                dbSQL = null;
            }
        } //End of BannersRead function


        /// <summary>
        /// function reading a random banner of an area
        /// </summary>
        /// <param name="intAreaId"></param>
        /// <returns></returns>
        public DataTable BannersAreaRead(int intAreaId, int intActionUserId)
        {
            // Picks one banner of the given area at random. ORDER BY NewID() gives each row a
            // fresh GUID sort key on every execution and TOP 1 keeps the first, so repeated calls
            // can return different banners. An area with no banners yields an empty table, and
            // ImageData is not part of the result.
            DbSQLFunctions dbSQL = new DbSQLFunctions();
            msbSQLStatement = new StringBuilder();

            try
            {
                dbSQL.StartConnection();

                msbSQLStatement.Append("SELECT TOP 1 ");
                msbSQLStatement.Append("[ID] ");
                msbSQLStatement.Append(",[IDArea] ");
                msbSQLStatement.Append(",[ImageUrl] ");
                msbSQLStatement.Append("FROM Banners ");
                msbSQLStatement.Append("WHERE ");
                msbSQLStatement.Append("Banners.[IDArea] = " + intAreaId + " ");
                msbSQLStatement.Append("ORDER BY NewID()");

                mdtblReturnTable = dbSQL.ExecuteSQLStatement(msbSQLStatement.ToString());

                return mdtblReturnTable;
            }
            catch (Exception ex)
            {
                LogItem log = new LogItem();
                log.Create("Error: DalGardeTro.BannersRead(int, int). " + ex.Message, intActionUserId, LogType.Errors);
                log = null;

                return new DataTable();
            }
            finally
            {
                dbSQL.FinalizeConnection();
                dbSQL = null;
            }
        } //End of BannersAreaRead function

        /// <summary>
        /// function for inserting banners
        /// </summary>
        /// <returns></returns>
        public Response BannersCreate(int intAreaID, string strImageUrl)
        {
            // Inserts a banner with only its area and image URL; no image bytes are stored and the
            // new ID is not returned. Exceptions are discarded without logging and surface only as
            // Response.Failure.
            DbSQLFunctions dbSQL = new DbSQLFunctions();
            LogItem log = new LogItem();
            msbSQLStatement = new StringBuilder();

            IList<string> SqlStatements = new List<string>();

            try
            {
                dbSQL.StartConnection();

                msbSQLStatement.Append("INSERT INTO Banners ");
                msbSQLStatement.Append("( IDArea ");
                msbSQLStatement.Append(",ImageUrl ) ");
                msbSQLStatement.Append("VALUES ");
                msbSQLStatement.Append("( " + intAreaID + ", ");
                msbSQLStatement.Append("'" + SqlText(strImageUrl) + "' ) ");
                

                SqlStatements.Add(msbSQLStatement.ToString());

                mblnResponse = dbSQL.ExecuteTransaction(SqlStatements);

                if (!mblnResponse)
                    //Throw application error
                    throw new ApplicationException();

                return Response.Success;
            }
            catch (Exception)
            {
                return Response.Failure;
            }
            finally
            {
                dbSQL.FinalizeConnection();
                dbSQL = null;
            }
        } //End of BannersCreate function

        /// <summary>
        /// function for updating banners
        /// </summary>
        /// <returns></returns>
        public Response BannerUpdate(int intBannerID, int intAreaID, string strImageUrl)
        {
            // Changes the area and image URL of banner intBannerID, leaving ImageData as it was;
            // failures are not logged.
            DbSQLFunctions dbSQL = new DbSQLFunctions();
            LogItem log = new LogItem();
            msbSQLStatement = new StringBuilder();

            IList<string> SqlStatements = new List<string>();

            try
            {
                dbSQL.StartConnection();

                msbSQLStatement.Append("UPDATE Banners ");
                msbSQLStatement.Append("SET ");
                msbSQLStatement.Append("IDArea = " + intAreaID + " ");
                msbSQLStatement.Append(",ImageUrl ='" + SqlText(strImageUrl) + "' ");
                msbSQLStatement.Append("WHERE ");
                msbSQLStatement.Append("ID = " + intBannerID + " ");

                SqlStatements.Add(msbSQLStatement.ToString());

                mblnResponse = dbSQL.ExecuteTransaction(SqlStatements);

                if (!mblnResponse)
                    //Throw application error
                    throw new ApplicationException();

                return Response.Success;
            }
            catch (Exception)
            {
                return Response.Failure;
            }
            finally
            {
                dbSQL.FinalizeConnection();
                dbSQL = null;
            }
        } //End of BannerUpdate function

        /// <summary>
        /// function for inserting banner data
        /// </summary>
        /// <param name="BannerItem"></param>
        /// <returns></returns>
        public Response BannerDataUpload(GardeTro.Banners.Banner BannerItem)
        {          

            //create and try to open a connection
            SqlConnection conSQL = new SqlConnection(ConfigurationManager.ConnectionStrings["connOne"].ConnectionString);
            // Inserts a banner together with its image bytes on a plain SqlConnection built from
            // the connOne connection string, bypassing DbSQLFunctions. The values travel as typed
            // parameters rather than in the SQL text, so no quote doubling is needed. On success
            // the new ID is written back into BannerItem.Id; on any exception the method returns
            // Failure without logging, and Id keeps its previous value because the assignment is
            // never reached.
            try
            {
                conSQL.Open();

                //The sql query we want to execute
                SqlCommand cmdSQL = new SqlCommand(@"INSERT INTO Banners
                                                           (
                                                            [IDArea]
                                                           ,[ImageUrl]
                                                           ,[ImageData]
                                                            )
                                                        VALUES
                                                           (
                                                            @areaID
                                                           ,@ImageUrl
                                                           ,@ImageData
                                                           )
                                                            
                                                        SELECT @@IDENTITY;", conSQL);

                // Each parameter name must match its placeholder in the command text; the area is
                // typed as Int and the URL as NVarChar.
                SqlParameter paramAreaId = new SqlParameter("@areaID", SqlDbType.Int);
                paramAreaId.Value = BannerItem.AreaId;
                cmdSQL.Parameters.Add(paramAreaId);

                SqlParameter paramImageUrl = new SqlParameter("@ImageUrl", SqlDbType.NVarChar);
                paramImageUrl.Value = BannerItem.BannerImageUrl;
                cmdSQL.Parameters.Add(paramImageUrl);

                // The bytes go as an Image parameter. The batch ends with SELECT @@IDENTITY, whose
                // single value ExecuteScalar returns as the new banner ID; @@IDENTITY is the last
                // identity value created on this connection in any scope.
                SqlParameter paramImageData = new SqlParameter("@ImageData", SqlDbType.Image);
                paramImageData.Value = BannerItem.ImageData;
                cmdSQL.Parameters.Add(paramImageData);

                // Newly inserted Id from Identity column
                BannerItem.Id = Convert.ToInt32(cmdSQL.ExecuteScalar());
            }
            catch (Exception)
            {
                return Response.Failure;

            }
            finally
            {
                // Close is called only when the connection is actually open, so the finally does
                // not fail when Open itself threw. The Success return below is reached only when
                // the try block completed without returning.
                if (conSQL != null)
                    if (conSQL.State == ConnectionState.Open)
                        conSQL.Close();
            }

            return Response.Success;
        } //End of BannerDataUpload function
        /// <summary>
        /// function for deleting banners
        /// </summary>
        /// <returns></returns>
        public Response BannerDelete(int intBannerID, int intActionUserId)
        {
            // Deletes the banner row by ID without touching any Services row that still holds its
            // ID; ServiceBannerDelete is the variant that clears that link first.
            DbSQLFunctions dbSQL = new DbSQLFunctions();
            LogItem log = new LogItem();
            msbSQLStatement = new StringBuilder();

            IList<string> SqlStatements = new List<string>();

            try
            {
                dbSQL.StartConnection();

                msbSQLStatement.Append(" DELETE FROM Banners ");
                msbSQLStatement.Append("WHERE ");
                msbSQLStatement.Append("ID = " + intBannerID + " ");

                SqlStatements.Add(msbSQLStatement.ToString());

                mblnResponse = dbSQL.ExecuteTransaction(SqlStatements);

                if (!mblnResponse)
                    //Throw application error
                    throw new ApplicationException();

                return Response.Success;
            }
            catch (Exception ex)
            {
                log.Create("Error: DalGardeTro.BannerDelete(int, int). " + ex.Message, intActionUserId, LogType.Errors);
                return Response.Failure;
            }
            finally
            {
                dbSQL.FinalizeConnection();
                dbSQL = null;
                log = null;
            }
        } //End of BannerDelete function
        /// <summary>
        /// Function for removing the banner of a service
        /// </summary>
        /// <param name="intBannerID"></param>
        /// <param name="intServiceID"></param>
        /// <param name="intActionUserId"></param>
        /// <returns></returns>
        public Response ServiceBannerDelete(int intBannerID, int intServiceID, int intActionUserId)
        {
            // Detaches a banner from one service and deletes the banner, handing both statements
            // to ExecuteTransaction as a single list item.
            DbSQLFunctions dbSQL = new DbSQLFunctions();
            LogItem log = new LogItem();
            msbSQLStatement = new StringBuilder();

            IList<string> SqlStatements = new List<string>();

            try
            {
                dbSQL.StartConnection();

                // The UPDATE comes first so that the Services row no longer refers to the banner
                // by the time the banner row is removed by the DELETE that follows.
                msbSQLStatement.Append("UPDATE Services ");
                msbSQLStatement.Append("SET [BannerID] = NULL ");
                msbSQLStatement.Append("WHERE ");
                msbSQLStatement.Append("ID = " + intServiceID + " ");
                msbSQLStatement.Append(" DELETE FROM Banners ");
                msbSQLStatement.Append("WHERE ");
                msbSQLStatement.Append("ID = " + intBannerID + " ");


                SqlStatements.Add(msbSQLStatement.ToString());

                mblnResponse = dbSQL.ExecuteTransaction(SqlStatements);

                if (!mblnResponse)
                    //Throw application error
                    throw new ApplicationException();

                return Response.Success;
            }
            catch (Exception ex)
            {
                log.Create("Error: DalGardeTro.BannerDelete(int, int). " + ex.Message, intActionUserId, LogType.Errors);
                return Response.Failure;
            }
            finally
            {
                dbSQL.FinalizeConnection();
                dbSQL = null;
                log = null;
            }
        } //End of ServiceBannerDelete function


        #endregion

        #region Boats Methods

        /// <summary>
        /// ClassifiedReturnList - returns a list of Boats
        /// </summary>
        /// <returns></returns>
        public DataTable ClassifiedReturnList(int intActionUserId)
        {
            // Lists every boat with its contact's details, ordered by boat ID. The LEFT OUTER JOIN
            // keeps boats whose IDContact matches no contact, with the contact columns null.
            // Contacts.ID is returned as ContactID, so the result does not hold two columns named
            // ID alongside the ID from Boats.*.
            DbSQLFunctions dbSQL = new DbSQLFunctions();

            try
            {
                dbSQL.StartConnection();

                mstrSqlStatement = "SELECT Boats.*, Contacts.[ID] AS 'ContactID', Contacts.[ContactFirstName], Contacts.[ContactLastName], Contacts.[DealerName], ";
                mstrSqlStatement += "Contacts.[Address], Contacts.[City], Contacts.[State], Contacts.[ZIPCode], Contacts.[Telephone1], Contacts.[Telephone2], Contacts.[Email], Contacts.[Url] ";
                mstrSqlStatement += "FROM Boats LEFT OUTER JOIN Contacts ON Contacts.ID = Boats.IDContact ORDER BY Boats.ID";
                mdtblReturnTable = dbSQL.ExecuteSQLStatement(mstrSqlStatement);

                return mdtblReturnTable;
            }
            catch (Exception ex)
            {
                LogItem log = new LogItem();
                log.Create("Error: DalGardeTro.ClassifiedReturnList(int). " + ex.Message, intActionUserId, LogType.Errors);
                log = null;

                return new DataTable();
            }
            finally
            {
                dbSQL.FinalizeConnection();
                dbSQL = null;
            }
        } //End of ClassifiedReturnList method

        /// <summary>
        /// ClassifiedReturnSearchByParameters - returns a list of Classifieds
        /// </summary>
        /// <returns></returns>
        public DataTable ClassifiedReturnSearchByParameters(int intActionUserId, int intMakeID, string strPriceFrom, string strPriceTo, string strLength)
        {
            // Searches boats by make, price range and length, newest ID first, and joins type and
            // make descriptions and the contact's details for display. Each filter is skipped when
            // its argument holds the value that means no filter: 0 for the make, null for either
            // price bound, and null or "0" for the length.
            DbSQLFunctions dbSQL = new DbSQLFunctions();
            msbSQLStatement = new StringBuilder();

            try
            {
                dbSQL.StartConnection();

                msbSQLStatement.Append("SELECT Boats.[ID]");
                msbSQLStatement.Append(",Boats.[IDContact] ");
                msbSQLStatement.Append(",Boats.[IDType] ");
                msbSQLStatement.Append(",Types.[Description] AS 'BoatType' ");
                msbSQLStatement.Append(",Boats.[IDMake] ");
                msbSQLStatement.Append(",Makes.[Description] AS 'BoatMake' ");
                msbSQLStatement.Append(",Boats.[Year] ");
                msbSQLStatement.Append(",Boats.[Length] ");
                msbSQLStatement.Append(",Boats.[BeamFt] ");
                msbSQLStatement.Append(",Boats.[BeamIn] ");
                msbSQLStatement.Append(",Boats.[Price] ");
                msbSQLStatement.Append(",Boats.[Description] ");
                msbSQLStatement.Append(",Boats.[OtherType] ");
                msbSQLStatement.Append(",Boats.[DatePosted] ");
                msbSQLStatement.Append(",Contacts.[ContactFirstName] ");
                msbSQLStatement.Append(",Contacts.[ContactLastName] ");
                msbSQLStatement.Append(",Contacts.[DealerName] ");
                msbSQLStatement.Append(",Contacts.[Address] ");
                msbSQLStatement.Append(",Contacts.[City] ");
                msbSQLStatement.Append(",Contacts.[State] ");
                msbSQLStatement.Append(",Contacts.[ZIPCode] ");
                msbSQLStatement.Append(",Contacts.[Telephone1] ");
                msbSQLStatement.Append(",Contacts.[Telephone2] ");
                msbSQLStatement.Append(",Contacts.[Email] ");
                msbSQLStatement.Append(",Contacts.[Url] ");
                msbSQLStatement.Append(" FROM Boats ");
                msbSQLStatement.Append("LEFT OUTER JOIN Types ON Types.ID = Boats.IDType ");
                msbSQLStatement.Append("LEFT OUTER JOIN Makes ON Makes.ID = Boats.IDMake ");
                msbSQLStatement.Append("LEFT OUTER JOIN Contacts ON Contacts.ID = Boats.IDContact ");
                // WHERE 1=1 is always true, so each optional filter below can start with AND no
                // matter which of them are present; with no filters the query returns every boat.
                msbSQLStatement.Append("WHERE 1=1 ");
                if (intMakeID != 0)
                {
                    msbSQLStatement.Append("AND ");
                    msbSQLStatement.Append("Boats.[IDMake] = " + intMakeID + " ");
                }
                if (strPriceFrom != null)
                {
                    msbSQLStatement.Append("AND ");
                    // Price is cast to money before comparing, and the quoted bound is converted
                    // by SQL Server for the comparison, so strPriceFrom "5000" keeps boats priced
                    // at 5000 or more. A stored Price text that cannot be cast to money raises a
                    // conversion error, which the catch turns into an empty table.
                    msbSQLStatement.Append("CAST (Boats.[Price] AS money) >= '" + SqlText(strPriceFrom) + "' ");
                }
                if (strPriceTo != null)
                {
                    msbSQLStatement.Append("AND ");
                    msbSQLStatement.Append("CAST (Boats.[Price] AS money) <= '" + SqlText(strPriceTo) + "' ");
                }
                // Length takes either a range or a minimum: "20-30" keeps boats whose length is
                // from 20 to 30 inclusive, while "25" keeps boats of length 25 or more.
                if (strLength != null && strLength != "0")
                {
                    if (strLength.Contains("-"))
                    {
                        // A count of 2 makes Split stop at the first hyphen, so "20-30" gives "20"
                        // and "30", and any further hyphen stays inside the second piece.
                        String[] numbers = strLength.Split(new Char[] { '-' }, 2);

                        msbSQLStatement.Append("AND ");
                        msbSQLStatement.Append("CAST (Boats.[Length] AS int) >= '" + SqlText(numbers[0]) + "' ");
                        msbSQLStatement.Append("AND ");
                        msbSQLStatement.Append("CAST (Boats.[Length] AS int) <= '" + SqlText(numbers[1]) + "' ");
                    }
                    else
                    {
                        msbSQLStatement.Append("AND ");
                        msbSQLStatement.Append("CAST (Boats.[Length] AS int) >= '" + SqlText(strLength) + "' ");
                    }
                }

                msbSQLStatement.Append("ORDER BY Boats.[ID] DESC ");

                mdtblReturnTable = dbSQL.ExecuteSQLStatement(msbSQLStatement.ToString());

                return mdtblReturnTable;
            }
            catch (Exception ex)
            {
                LogItem log = new LogItem();
                log.Create("Error: DalGardeTro.ClassifiedReturnList(int, string, string). " + ex.Message, intActionUserId, LogType.Errors);
                log = null;

                return new DataTable();
            }
            finally
            {
                dbSQL.FinalizeConnection();
                dbSQL = null;
            }
        } //End of ClassifiedReturnSearchByParameters

        /// <summary>
        /// ClassifiedReturnSearch - returns a list of Classifieds
        /// </summary>
        /// <returns></returns>
        public DataTable ClassifiedReturnSearch(int intActionUserId, string strBoatID, string strContact)
        {
            // Searches boats by exact ID, by a fragment of the contact's first name, or by both,
            // returning a short column set with the boat description and contact name, dealer and
            // phone. Null means the argument is not used; with both null no WHERE clause is added
            // and every boat is returned.
            DbSQLFunctions dbSQL = new DbSQLFunctions();
            msbSQLStatement = new StringBuilder();

            try
            {
                dbSQL.StartConnection();

                msbSQLStatement.Append("SELECT Boats.[ID]");
                msbSQLStatement.Append(",Boats.[IDContact] ");
                msbSQLStatement.Append(",Boats.[Description] ");
                msbSQLStatement.Append(",Contacts.[ContactFirstName] ");
                msbSQLStatement.Append(",Contacts.[ContactLastName] ");
                msbSQLStatement.Append(",Contacts.[DealerName] ");
                msbSQLStatement.Append(",Contacts.[Telephone1] ");
                msbSQLStatement.Append(" FROM Boats ");
                msbSQLStatement.Append("LEFT OUTER JOIN Contacts ON Contacts.ID = Boats.IDContact ");
                // The WHERE and AND keywords are added in three steps so each combination forms
                // valid SQL. ID 7 alone gives WHERE Boats.[ID] = '7'. Both arguments give that
                // clause followed by AND and the name test. A name alone gives WHERE and the name
                // test.
                if (strBoatID != null)
                {
                    msbSQLStatement.Append("WHERE ");
                    msbSQLStatement.Append("Boats.[ID] = '" + SqlText(strBoatID) + "' ");
                }
                if (strBoatID != null && strContact != null)
                {
                    msbSQLStatement.Append("AND ");
                }
                if (strContact != null)
                {
                    if (strBoatID == null)
                    {
                        msbSQLStatement.Append("WHERE ");
                    }
                    // With % on both sides, LIKE matches the text anywhere in the first name, so
                    // "an" finds any name containing those two letters in sequence; case handling
                    // follows the column's collation.
                    msbSQLStatement.Append("Contacts.[ContactFirstName] LIKE '%" + SqlText(strContact) + "%' ");
                }


                mdtblReturnTable = dbSQL.ExecuteSQLStatement(msbSQLStatement.ToString());

                return mdtblReturnTable;
            }
            catch (Exception ex)
            {
                LogItem log = new LogItem();
                log.Create("Error: DalGardeTro.ClassifiedReturnList(int, string, string). " + ex.Message, intActionUserId, LogType.Errors);
                log = null;

                return new DataTable();
            }
            finally
            {
                dbSQL.FinalizeConnection();
                dbSQL = null;
            }
        } //End of ClassifiedReturnSearch method
        /// <summary>
        /// function  reading classified
        /// </summary>
        /// <param name="intBoatId"></param>
        /// <returns></returns>
        public DataTable ClassifiedRead(int intBoatId, int intActionUserId)
        {
            // Reads one boat with its type and make descriptions and every contact column; the
            // LEFT OUTER JOINs leave type, make or contact columns null when the referenced row is
            // missing instead of dropping the boat.
            DbSQLFunctions dbSQL = new DbSQLFunctions();
            msbSQLStatement = new StringBuilder();

            try
            {
                dbSQL.StartConnection();

                msbSQLStatement.Append("SELECT Boats.[ID] ");
                msbSQLStatement.Append(",Boats.[IDContact] ");
                msbSQLStatement.Append(",Boats.[IDType] ");
                msbSQLStatement.Append(",Types.[Description] AS 'BoatType' ");
                msbSQLStatement.Append(",Boats.[IDMake] ");
                msbSQLStatement.Append(",Makes.[Description] AS 'BoatMake' ");
                msbSQLStatement.Append(",Boats.[Year] ");
                msbSQLStatement.Append(",Boats.[Length] ");
                msbSQLStatement.Append(",Boats.[BeamFt] ");
                msbSQLStatement.Append(",Boats.[BeamIn] ");
                msbSQLStatement.Append(",Boats.[Price] ");
                msbSQLStatement.Append(",Boats.[Description] ");
                msbSQLStatement.Append(",Boats.[OtherType] ");
                msbSQLStatement.Append(",Contacts.[ID] AS 'ContactID' ");
                msbSQLStatement.Append(",Contacts.[ContactFirstName] ");
                msbSQLStatement.Append(",Contacts.[ContactLastName] ");
                msbSQLStatement.Append(",Contacts.[DealerName] ");
                msbSQLStatement.Append(",Contacts.[Address] ");
                msbSQLStatement.Append(",Contacts.[City] ");
                msbSQLStatement.Append(",Contacts.[State] ");
                msbSQLStatement.Append(",Contacts.[ZIPCode] ");
                msbSQLStatement.Append(",Contacts.[Telephone1] ");
                msbSQLStatement.Append(",Contacts.[Telephone2] ");
                msbSQLStatement.Append(",Contacts.[Email] ");
                msbSQLStatement.Append(",Contacts.[Url] ");
                msbSQLStatement.Append("FROM Boats ");
                msbSQLStatement.Append("LEFT OUTER JOIN Types ON Types.ID = Boats.IDType ");
                msbSQLStatement.Append("LEFT OUTER JOIN Makes ON Makes.ID = Boats.IDMake ");
                msbSQLStatement.Append("LEFT OUTER JOIN Contacts ON Contacts.ID = Boats.IDContact ");
                msbSQLStatement.Append("LEFT OUTER JOIN Photos ON Photos.[IDProperty] = Boats.ID ");
                msbSQLStatement.Append("WHERE ");
                msbSQLStatement.Append("Boats.[ID] = " + intBoatId + " ");

                mdtblReturnTable = dbSQL.ExecuteSQLStatement(msbSQLStatement.ToString());

                return mdtblReturnTable;
            }
            catch (Exception ex)
            {
                LogItem log = new LogItem();
                log.Create("Error: DalGardeTro.ClassifiedRead(int, int). " + ex.Message, intActionUserId, LogType.Errors);
                log = null;

                return new DataTable();
            }
            finally
            {
                dbSQL.FinalizeConnection();
                dbSQL = null;
            }
        } //End of ClassifiedRead function
        /// <summary>
        /// function  inserting a classified
        /// </summary>
        /// <param name="strEmail"></param>
        /// <returns></returns>
        public Response ClassifiedCreate(int intTypeID, string strOtherType, int intMakeID, string strYear, string strLength, string strBeamFt, string strBeamIn, 
                                        string strPrice, string strDescription, string strContactFirstName, string strContactLastName,
                                        string strDealerName, string strAddress, string strCity, string strState, string strZIPCode,                                        
                                        string strTelephone1, string strEmail, IList<GardeTro.Classifieds.Photo> PhotoList)
        {
            // Creates a contact, then a boat linked to it, then the boat's photos. It returns
            // Success only when the boat received a nonzero ID and every photo upload succeeded.
            DbSQLFunctions dbSQL = new DbSQLFunctions();
            LogItem log = new LogItem();
            msbSQLStatement = new StringBuilder();

            IList<string> SqlStatements = new List<string>();

            // Holds the new boat's ID from the scalar query; 0 is treated below as meaning that no
            // boat was created.
            Int32 intLastBoatID;

            try
            {
                dbSQL.StartConnection();

                msbSQLStatement.Append("INSERT INTO Contacts");
                msbSQLStatement.Append("(");
                msbSQLStatement.Append("[ContactFirstName]");
                msbSQLStatement.Append(",[ContactLastName]");
                msbSQLStatement.Append(",[DealerName]");
                msbSQLStatement.Append(",[Address]");
                msbSQLStatement.Append(",[City]");
                msbSQLStatement.Append(",[State]");
                msbSQLStatement.Append(",[ZIPCode]");
                msbSQLStatement.Append(",[Telephone1]");
                msbSQLStatement.Append(",[Email]");
                msbSQLStatement.Append(")");
                msbSQLStatement.Append("VALUES");
                msbSQLStatement.Append("(");
                msbSQLStatement.Append("'" + SqlText(strContactFirstName) + "'");
                msbSQLStatement.Append(", '" + SqlText(strContactLastName) + "'");
                msbSQLStatement.Append(", '" + SqlText(strDealerName) + "'");
                msbSQLStatement.Append(", '" + SqlText(strAddress) + "'");
                msbSQLStatement.Append(", '" + SqlText(strCity) + "'");
                msbSQLStatement.Append(", '" + SqlText(strState) + "'");
                msbSQLStatement.Append(", '" + SqlText(strZIPCode) + "'");
                msbSQLStatement.Append(", '" + SqlText(strTelephone1) + "'");
                msbSQLStatement.Append(", '" + SqlText(strEmail) + "'");
                msbSQLStatement.Append(")");
                // SCOPE_IDENTITY, read right after the Contacts insert in the same batch, yields
                // the new contact's ID; it is kept in @NewContactId and becomes the boat's
                // IDContact below.
                msbSQLStatement.Append(" DECLARE @NewContactId AS int ");
                msbSQLStatement.Append(" SET @NewContactId = (SELECT SCOPE_IDENTITY()); ");
                msbSQLStatement.Append("INSERT INTO Boats ");
                msbSQLStatement.Append("(");
                msbSQLStatement.Append("[IDContact]");
                msbSQLStatement.Append(",[IDType]");
                msbSQLStatement.Append(",[IDMake]");
                msbSQLStatement.Append(",[Year]");
                msbSQLStatement.Append(",[Length]");
                msbSQLStatement.Append(",[BeamFt]");
                msbSQLStatement.Append(",[BeamIn]");
                msbSQLStatement.Append(",[Price]");
                msbSQLStatement.Append(",[Description]");
                msbSQLStatement.Append(",[DatePosted]");
                msbSQLStatement.Append(",[OtherType]");
                msbSQLStatement.Append(")");
                msbSQLStatement.Append("VALUES");
                msbSQLStatement.Append("(");
                msbSQLStatement.Append(" @NewContactId");
                // The type and make IDs are ints and go in unquoted, while year, length, beam,
                // price and description are quoted strings, so the Boats columns receive them as
                // text for SQL Server to convert to each column's type.
                msbSQLStatement.Append(", " + intTypeID);
                msbSQLStatement.Append(", " + intMakeID);
                msbSQLStatement.Append(", '" + SqlText(strYear) + "'");
                msbSQLStatement.Append(", '" + SqlText(strLength) + "'");
                msbSQLStatement.Append(", '" + SqlText(strBeamFt) + "'");
                msbSQLStatement.Append(", '" + SqlText(strBeamIn) + "'");
                msbSQLStatement.Append(", '" + SqlText(strPrice) + "'");
                msbSQLStatement.Append(", '" + SqlText(strDescription) + "'");
                // DatePosted comes from the web server's local clock at the moment the text is
                // built, in the 's' pattern, not from an argument.
                msbSQLStatement.Append(", '" + DateTime.Now.ToString("s") + "'");
                msbSQLStatement.Append(", '" + SqlText(strOtherType) + "'");
                msbSQLStatement.Append(")");
                // SELECT @@IDENTITY after the Boats insert makes the boat's new ID the batch's
                // scalar result. The whole batch goes through ExecuteScalar instead of
                // ExecuteTransaction.
                msbSQLStatement.Append(" SELECT @@IDENTITY; ");

                intLastBoatID = Convert.ToInt32(dbSQL.ExecuteScalar(msbSQLStatement.ToString()));

                // The DbSQLFunctions connection is finalized before the photo loop, so it is no
                // longer held while PhotoDataUpload opens its own SqlConnection for each photo;
                // the finally block calls FinalizeConnection again on the way out.
                dbSQL.FinalizeConnection();


                // Photos are uploaded one at a time in list order, and the first failure returns
                // Failure at once. The contact, the boat and any photos already uploaded stay in
                // place, so with 3 photos where the second fails the boat keeps 1 photo.
                if (intLastBoatID != 0 && PhotoList.Count > 0)
                {
                    foreach (GardeTro.Classifieds.Photo photoItem in PhotoList)
                    {
                        if (PhotoDataUpload(intLastBoatID, photoItem) == Response.Failure)
                            return Response.Failure;
                    }
                }

                // A nonzero ID reaches this point only when every upload succeeded or the list was
                // empty, so Success here means the boat and all of its photos were written.
                if (intLastBoatID == 0)
                {
                    return Response.Failure;
                }
                else
                {
                    return Response.Success;
                }
            }
            catch (Exception)
            {
                return Response.Failure;
            }
            finally
            {
                dbSQL.FinalizeConnection();
                dbSQL = null;
            }
        } //End of ClassifiedCreate function
        /// <summary>
        /// function for updating classifieds
        /// </summary>
        /// <returns></returns>
        public Response ClassifiedUpdate(int intBoatID, int intContactID, int intTypeID, int intMakeID, string strYear, string strLength, string strBeamFt, string strBeamIn,
                                        string strPrice, string strDescription, string strContactFirstName, string strContactLastName,
                                        string strDealerName, string strAddress, string strCity, string strState, string strZIPCode, string strTelephone1,
                                        string strEmail, string strOtherType, IList<GardeTro.Classifieds.Photo> PhotoList)
        {
            // Updates a boat and its contact, then replaces the boat's photos when new ones are
            // supplied. The contact row changed is the one with intContactID; the code does not
            // compare it with the boat's IDContact.
            DbSQLFunctions dbSQL = new DbSQLFunctions();
            LogItem log = new LogItem();
            msbSQLStatement = new StringBuilder();
            
            IList<string> SqlStatements = new List<string>();
            
            try
            {
                dbSQL.StartConnection();

                // Existing photos are deleted only when PhotoList has items, so an empty list
                // keeps the current photos. A list of 2 removes every old photo in the same batch
                // and uploads those 2 afterwards.
                if (PhotoList.Count > 0)
                {
                    msbSQLStatement.Append("DELETE FROM Photos ");
                    msbSQLStatement.Append("WHERE ");
                    msbSQLStatement.Append("IDProperty = " + intBoatID + " ");
                }

                msbSQLStatement.Append("UPDATE Boats ");
                msbSQLStatement.Append("SET ");
                // Type and make are unquoted ints, while the remaining boat fields are
                // quote-doubled text; the contact update that follows uses the same quoting.
                msbSQLStatement.Append("[IDType] = " + intTypeID);
                msbSQLStatement.Append(",[IDMake] = " + intMakeID);
                msbSQLStatement.Append(",[Year] = '" + SqlText(strYear) + "'");
               msbSQLStatement.Append(",[Length] = '" + SqlText(strLength) + "'");
               msbSQLStatement.Append(",[BeamFt] = '" + SqlText(strBeamFt) + "'");
                msbSQLStatement.Append(",[BeamIn] = '" + SqlText(strBeamIn) + "'");
                msbSQLStatement.Append(",[Price] = '" + SqlText(strPrice) + "'");
                msbSQLStatement.Append(",[Description] = '" + SqlText(strDescription) + "'");
                msbSQLStatement.Append(",[OtherType] = '" + SqlText(strOtherType) + "'");
                msbSQLStatement.Append(" WHERE ");
                msbSQLStatement.Append("[ID] = " + intBoatID);

                msbSQLStatement.Append("UPDATE Contacts ");
                msbSQLStatement.Append("SET [ContactFirstName] = '" + SqlText(strContactFirstName) + "'");
                msbSQLStatement.Append(",[ContactLastName] = '" + SqlText(strContactLastName) + "'");
                msbSQLStatement.Append(",[DealerName] = '" + SqlText(strDealerName) + "'");
                msbSQLStatement.Append(",[Address] = '" + SqlText(strAddress) + "'");
                msbSQLStatement.Append(",[City] = '" + SqlText(strCity) + "'");
                msbSQLStatement.Append(",[State] = '" + SqlText(strState) + "'");
                msbSQLStatement.Append(",[ZIPCode] = '" + SqlText(strZIPCode) + "'");
                msbSQLStatement.Append(",[Telephone1] = '" + SqlText(strTelephone1) + "'");
                msbSQLStatement.Append(",[Email] = '" + SqlText(strEmail) + "'");
                msbSQLStatement.Append(" WHERE ");
                msbSQLStatement.Append("[ID] = " + intContactID);


                SqlStatements.Add(msbSQLStatement.ToString());

                mblnResponse = dbSQL.ExecuteTransaction(SqlStatements);

                // As in ClassifiedCreate, the connection is finalized before PhotoDataUpload opens
                // connections of its own for each photo.
                dbSQL.FinalizeConnection();


                // New photos are uploaded only after the update batch succeeded. The old photos
                // were already removed in that batch, so a failed upload leaves the boat with only
                // the photos uploaded before it.
                if (mblnResponse && PhotoList.Count > 0)
                {
                    foreach (GardeTro.Classifieds.Photo photoItem in PhotoList)
                    {
                        if (PhotoDataUpload(intBoatID, photoItem) == Response.Failure)
                            return Response.Failure;
                    }
                }

                if (!mblnResponse)
                {
                    //Throw application error
                    throw new ApplicationException();
                }

                return Response.Success;
            }
            catch (Exception)
            {
                return Response.Failure;
            }
            finally
            {
                dbSQL.FinalizeConnection();
                dbSQL = null;
            }

        } //End of ClassifiedUpdate function
        /// <summary>
        /// function for deleting classifieds
        /// </summary>
        /// <returns></returns>
        public Response ClassifiedDelete(int intBoatID, int intActionUserId)
        {
            // Removes a boat's photos and then the boat, passing the statements to
            // ExecuteTransaction as separate list items. The photo delete is queued before the
            // boat delete, and the boat's contact row is not deleted.
            DbSQLFunctions dbSQL = new DbSQLFunctions();
            LogItem log = new LogItem();
            msbSQLStatement = new StringBuilder();

            IList<string> SqlStatements = new List<string>();

            try
            {
                dbSQL.StartConnection();

                msbSQLStatement.Append("DELETE FROM Photos ");
                msbSQLStatement.Append("WHERE ");
                msbSQLStatement.Append("IDProperty = " + intBoatID + " ");

                SqlStatements.Add(msbSQLStatement.ToString());

                msbSQLStatement.Append("DELETE FROM Boats ");
                msbSQLStatement.Append("WHERE ");
                msbSQLStatement.Append("ID = " + intBoatID + " ");

                SqlStatements.Add(msbSQLStatement.ToString());

                mblnResponse = dbSQL.ExecuteTransaction(SqlStatements);

                if (!mblnResponse)
                    //Throw application error
                    throw new ApplicationException();

                return Response.Success;
            }
            catch (Exception ex)
            {
                log.Create("Error: DalGardeTro.ProductDelete(int, int). " + ex.Message, intActionUserId, LogType.Errors);
                return Response.Failure;
            }
            finally
            {
                dbSQL.FinalizeConnection();
                dbSQL = null;
                log = null;
            }
        }



        #endregion

        #region Boats Makes Methods

        /// <summary>
        /// MakeReturnList - returns a list of Makes
        /// </summary>
        /// <returns></returns>
        public DataTable MakeReturnList(int intActionUserId)
        {
            // Returns every make sorted by Description, logging an exception and returning an
            // empty table instead.
            DbSQLFunctions dbSQL = new DbSQLFunctions();

            try
            {
                dbSQL.StartConnection();

                mstrSqlStatement = "SELECT * FROM Makes ORDER BY [Description]";
                mdtblReturnTable = dbSQL.ExecuteSQLStatement(mstrSqlStatement);

                return mdtblReturnTable;
            }
            catch (Exception ex)
            {
                LogItem log = new LogItem();
                log.Create("Error: DalGardeTro.MakeReturnList(int). " + ex.Message, intActionUserId, LogType.Errors);
                log = null;

                return new DataTable();
            }
            finally
            {
                dbSQL.FinalizeConnection();
                dbSQL = null;
            }
        } //End of MakeReturnList method

        /// <summary>
        /// MakeReturnListCount - returns a list of Makes with a count of boats
        /// </summary>
        /// <returns></returns>
        public DataTable MakeReturnListCount(int intActionUserId)
        {
            // Counts boats per make for display. Because the query starts from Boats and only
            // joins Makes, a make with no boats does not appear. Boats whose IDMake matches no
            // make are grouped into one row with null ID and Description. Two boats of make 3 and
            // one of make 5 give the rows (3, 2) and (5, 1).
            DbSQLFunctions dbSQL = new DbSQLFunctions();
            msbSQLStatement = new StringBuilder();

            try
            {
                dbSQL.StartConnection();

                msbSQLStatement.Append("SELECT ");
                msbSQLStatement.Append("Makes.[ID], ");
                msbSQLStatement.Append("Makes.[Description] AS 'Description', ");
                msbSQLStatement.Append("COUNT(Boats.[ID]) As 'BoatCount' ");
                msbSQLStatement.Append("FROM Boats ");
                msbSQLStatement.Append("LEFT OUTER JOIN Makes ON Makes.ID = Boats.IDMake ");
                msbSQLStatement.Append("GROUP BY Makes.[ID], Makes.[Description] ");

                mdtblReturnTable = dbSQL.ExecuteSQLStatement(msbSQLStatement.ToString());

                return mdtblReturnTable;
            }
            catch (Exception ex)
            {
                LogItem log = new LogItem();
                log.Create("Error: DalGardeTro.MakeReturnList(int). " + ex.Message, intActionUserId, LogType.Errors);
                log = null;

                return new DataTable();
            }
            finally
            {
                dbSQL.FinalizeConnection();
                dbSQL = null;
            }
        } //End of MakeReturnListCount method

        /// <summary>
        /// function reading make
        /// </summary>
        /// <param name="intMakeId"></param>
        /// <returns></returns>
        public DataTable MakeRead(int intMakeId, int intActionUserId)
        {
            // Reads the ID and Description of one make; an unknown ID gives an empty table.
            DbSQLFunctions dbSQL = new DbSQLFunctions();
            msbSQLStatement = new StringBuilder();

            try
            {
                dbSQL.StartConnection();

                msbSQLStatement.Append("SELECT ");
                msbSQLStatement.Append("ID ");
                msbSQLStatement.Append(",Description ");
                msbSQLStatement.Append("FROM Makes ");
                msbSQLStatement.Append("WHERE ");
                msbSQLStatement.Append("ID = " + intMakeId + " ");

                mdtblReturnTable = dbSQL.ExecuteSQLStatement(msbSQLStatement.ToString());

                return mdtblReturnTable;
            }
            catch (Exception ex)
            {
                LogItem log = new LogItem();
                log.Create("Error: DalGardeTro.MakeRead(int, int). " + ex.Message, intActionUserId, LogType.Errors);
                log = null;

                return new DataTable();
            }
            finally
            {
                dbSQL.FinalizeConnection();
                dbSQL = null;
            }
        } //End of MakeRead function
        /// <summary>
        /// function  inserting a make
        /// </summary>
        /// <returns></returns>
        public Response MakeCreate(string strDescription)
        {
            // Inserts one make with its quote-doubled description; failures are not logged and
            // surface only as Response.Failure.
            DbSQLFunctions dbSQL = new DbSQLFunctions();
            LogItem log = new LogItem();
            msbSQLStatement = new StringBuilder();

            IList<string> SqlStatements = new List<string>();

            try
            {
                dbSQL.StartConnection();

                msbSQLStatement.Append("INSERT INTO Makes ");
                msbSQLStatement.Append("( Description ) ");
                msbSQLStatement.Append("VALUES ");
                msbSQLStatement.Append("( '" + SqlText(strDescription) + "' ) ");

                SqlStatements.Add(msbSQLStatement.ToString());

                mblnResponse = dbSQL.ExecuteTransaction(SqlStatements);

                if (!mblnResponse)
                    //Throw application error
                    throw new ApplicationException();

                return Response.Success;
            }
            catch (Exception)
            {
                return Response.Failure;
            }
            finally
            {
                dbSQL.FinalizeConnection();
                dbSQL = null;
            }
        }
        /// <summary>
        /// function for updating makes
        /// </summary>
        /// <returns></returns>
        public Response MakeUpdate(int intMakeID, string strDescription)
        {
            // Renames the make with the given ID; an unknown ID changes nothing, and failures are
            // not logged.
            DbSQLFunctions dbSQL = new DbSQLFunctions();
            LogItem log = new LogItem();
            msbSQLStatement = new StringBuilder();

            IList<string> SqlStatements = new List<string>();

            try
            {
                dbSQL.StartConnection();

                msbSQLStatement.Append("UPDATE Makes ");
                msbSQLStatement.Append("SET ");
                msbSQLStatement.Append("Description = '" + SqlText(strDescription) + "' ");
                msbSQLStatement.Append("WHERE ");
                msbSQLStatement.Append("ID = " + intMakeID + " ");

                SqlStatements.Add(msbSQLStatement.ToString());

                mblnResponse = dbSQL.ExecuteTransaction(SqlStatements);

                if (!mblnResponse)
                    //Throw application error
                    throw new ApplicationException();

                return Response.Success;
            }
            catch (Exception)
            {
                return Response.Failure;
            }
            finally
            {
                dbSQL.FinalizeConnection();
                dbSQL = null;
            }
        }
        /// <summary>
        /// Function for deleting makes
        /// </summary>
        /// <param name="intMakeID"></param>
        /// <param name="intActionUserId"></param>
        /// <returns></returns>
        public Response MakeDelete(int intMakeID, int intActionUserId)
        {
            // Deletes the make row without looking for boats that still reference it;
            // MakeDeleteCheck is the separate method that performs that lookup.
            DbSQLFunctions dbSQL = new DbSQLFunctions();
            LogItem log = new LogItem();
            msbSQLStatement = new StringBuilder();

            IList<string> SqlStatements = new List<string>();

            try
            {
                dbSQL.StartConnection();

                msbSQLStatement.Append(" DELETE FROM Makes ");
                msbSQLStatement.Append("WHERE ");
                msbSQLStatement.Append("ID = " + intMakeID + " ");

                SqlStatements.Add(msbSQLStatement.ToString());

                mblnResponse = dbSQL.ExecuteTransaction(SqlStatements);

                if (!mblnResponse)
                    //Throw application error
                    throw new ApplicationException();

                return Response.Success;
            }
            catch (Exception ex)
            {
                log.Create("Error: DalGardeTro.ServicesCategoryDelete(int, int). " + ex.Message, intActionUserId, LogType.Errors);
                return Response.Failure;
            }
            finally
            {
                dbSQL.FinalizeConnection();
                dbSQL = null;
                log = null;
            }
        }

        /// <summary>
        /// Reports Success when no boat has this IDMake and Failure when at least one does or when
        /// the query throws, following the same pattern as ServiceCategoryDeleteCheck.
        /// </summary>
        public Response MakeDeleteCheck(int intMakeID, int intActionUserId)
        {
            DbSQLFunctions dbSQL = new DbSQLFunctions();
            LogItem log = new LogItem();
            msbSQLStatement = new StringBuilder();

            DataTable dtblReturnTable = new DataTable();

            try
            {
                dbSQL.StartConnection();

                msbSQLStatement.Append(" SELECT * ");
                msbSQLStatement.Append("FROM Boats ");
                msbSQLStatement.Append("WHERE IDMake = " + intMakeID + " ");

                dtblReturnTable = dbSQL.ExecuteSQLStatement(msbSQLStatement.ToString());

                // Only the row count is used; two boats of this make give Rows.Count 2 and
                // therefore Failure.
                if (dtblReturnTable.Rows.Count == 0)
                {
                    return Response.Success;
                }
                else
                {
                    return Response.Failure;
                }
            }
            catch (Exception ex)
            {
                log.Create("Error: DalGardeTro.MakeDeleteCheck(int, int). " + ex.Message, intActionUserId, LogType.Errors);
                return Response.Failure;
            }
            finally
            {
                dbSQL.FinalizeConnection();
                dbSQL = null;
                log = null;
            }
        }
        #endregion

        #region Boat Types Methods

        /// <summary>
        /// BoatTypeReturnList - returns a list of boat types
        /// </summary>
        /// <returns></returns>
        public DataTable BoatTypeReturnList(int intActionUserId)
        {
            // Returns every boat type in ID order rather than by name, unlike the make list, which
            // sorts by Description.
            DbSQLFunctions dbSQL = new DbSQLFunctions();

            try
            {
                dbSQL.StartConnection();

                mstrSqlStatement = "SELECT * FROM Types ORDER BY ID";
                mdtblReturnTable = dbSQL.ExecuteSQLStatement(mstrSqlStatement);

                return mdtblReturnTable;
            }
            catch (Exception ex)
            {
                LogItem log = new LogItem();
                log.Create("Error: DalGardeTro.BoatTypeReturnList(int). " + ex.Message, intActionUserId, LogType.Errors);
                log = null;

                return new DataTable();
            }
            finally
            {
                dbSQL.FinalizeConnection();
                dbSQL = null;
            }
        } //End of BoatTypeReturnList method

        /// <summary>
        /// function reading boat type
        /// </summary>
        /// <param name="intBoatTypeId"></param>
        /// <returns></returns>
        public DataTable BoatTypeRead(int intBoatTypeId, int intActionUserId)
        {
            // Reads the ID and Description of one boat type; an unknown ID yields an empty table.
            DbSQLFunctions dbSQL = new DbSQLFunctions();
            msbSQLStatement = new StringBuilder();

            try
            {
                dbSQL.StartConnection();

                msbSQLStatement.Append("SELECT ");
                msbSQLStatement.Append("ID ");
                msbSQLStatement.Append(",Description ");
                msbSQLStatement.Append("FROM Types ");
                msbSQLStatement.Append("WHERE ");
                msbSQLStatement.Append("ID = " + intBoatTypeId + " ");

                mdtblReturnTable = dbSQL.ExecuteSQLStatement(msbSQLStatement.ToString());

                return mdtblReturnTable;
            }
            catch (Exception ex)
            {
                LogItem log = new LogItem();
                log.Create("Error: DalGardeTro.BoatTypeRead(int, int). " + ex.Message, intActionUserId, LogType.Errors);
                log = null;

                return new DataTable();
            }
            finally
            {
                dbSQL.FinalizeConnection();
                dbSQL = null;
            }
        } //End of BoatTypeRead function
        /// <summary>
        /// function  inserting a boat type
        /// </summary>
        /// <returns></returns>
        public Response BoatTypeCreate(string strDescription)
        {
            // Inserts one boat type with its quote-doubled description; exceptions are discarded
            // without logging.
            DbSQLFunctions dbSQL = new DbSQLFunctions();
            LogItem log = new LogItem();
            msbSQLStatement = new StringBuilder();

            IList<string> SqlStatements = new List<string>();

            try
            {
                dbSQL.StartConnection();

                msbSQLStatement.Append("INSERT INTO Types ");
                msbSQLStatement.Append("( Description ) ");
                msbSQLStatement.Append("VALUES ");
                msbSQLStatement.Append("( '" + SqlText(strDescription) + "' ) ");

                SqlStatements.Add(msbSQLStatement.ToString());

                mblnResponse = dbSQL.ExecuteTransaction(SqlStatements);

                if (!mblnResponse)
                    //Throw application error
                    throw new ApplicationException();

                return Response.Success;
            }
            catch (Exception)
            {
                return Response.Failure;
            }
            finally
            {
                dbSQL.FinalizeConnection();
                dbSQL = null;
            }
        }
        /// <summary>
        /// function for updating boat types
        /// </summary>
        /// <returns></returns>
        public Response BoatTypeUpdate(int intBoatTypeID, string strDescription)
        {
            // Renames the boat type with the given ID; exceptions are discarded without logging.
            DbSQLFunctions dbSQL = new DbSQLFunctions();
            LogItem log = new LogItem();
            msbSQLStatement = new StringBuilder();

            IList<string> SqlStatements = new List<string>();

            try
            {
                dbSQL.StartConnection();

                msbSQLStatement.Append("UPDATE Types ");
                msbSQLStatement.Append("SET ");
                msbSQLStatement.Append("Description = '" + SqlText(strDescription) + "' ");
                msbSQLStatement.Append("WHERE ");
                msbSQLStatement.Append("ID = " + intBoatTypeID + " ");

                SqlStatements.Add(msbSQLStatement.ToString());

                mblnResponse = dbSQL.ExecuteTransaction(SqlStatements);

                if (!mblnResponse)
                    //Throw application error
                    throw new ApplicationException();

                return Response.Success;
            }
            catch (Exception)
            {
                return Response.Failure;
            }
            finally
            {
                dbSQL.FinalizeConnection();
                dbSQL = null;
            }
        }
        /// <summary>
        /// Function for deleting boat types
        /// </summary>
        /// <param name="intBoatTypeID"></param>
        /// <param name="intActionUserId"></param>
        /// <returns></returns>
        public Response BoatTypeDelete(int intBoatTypeID, int intActionUserId)
        {
            // Deletes the boat type row without checking Boats.IDType; BoatTypeDeleteCheck
            // performs that check on its own.
            DbSQLFunctions dbSQL = new DbSQLFunctions();
            LogItem log = new LogItem();
            msbSQLStatement = new StringBuilder();

            IList<string> SqlStatements = new List<string>();

            try
            {
                dbSQL.StartConnection();

                msbSQLStatement.Append(" DELETE FROM Types ");
                msbSQLStatement.Append("WHERE ");
                msbSQLStatement.Append("ID = " + intBoatTypeID + " ");

                SqlStatements.Add(msbSQLStatement.ToString());

                mblnResponse = dbSQL.ExecuteTransaction(SqlStatements);

                if (!mblnResponse)
                    //Throw application error
                    throw new ApplicationException();

                return Response.Success;
            }
            catch (Exception ex)
            {
                log.Create("Error: DalGardeTro.BoatTypeDelete(int, int). " + ex.Message, intActionUserId, LogType.Errors);
                return Response.Failure;
            }
            finally
            {
                dbSQL.FinalizeConnection();
                dbSQL = null;
                log = null;
            }
        }

        /// <summary>
        /// Success means no boat uses this type; Failure means at least one does, or that the query
        /// threw.
        /// </summary>
        public Response BoatTypeDeleteCheck(int intBoatTypeID, int intActionUserId)
        {
            DbSQLFunctions dbSQL = new DbSQLFunctions();
            LogItem log = new LogItem();
            msbSQLStatement = new StringBuilder();

            DataTable dtblReturnTable = new DataTable();

            try
            {
                dbSQL.StartConnection();

                msbSQLStatement.Append(" SELECT * ");
                msbSQLStatement.Append("FROM Boats ");
                msbSQLStatement.Append("WHERE IDType = " + intBoatTypeID + " ");

                dtblReturnTable = dbSQL.ExecuteSQLStatement(msbSQLStatement.ToString()); 

                if (dtblReturnTable.Rows.Count == 0)
                {
                    return Response.Success;
                }
                else
                {
                    return Response.Failure;
                }
            }
            catch (Exception ex)
            {
                log.Create("Error: DalGardeTro.BoatTypeDeleteCheck(int, int). " + ex.Message, intActionUserId, LogType.Errors);
                return Response.Failure;
            }
            finally
            {
                dbSQL.FinalizeConnection();
                dbSQL = null;
                log = null;
            }
        }
        #endregion

        #region Product Methods
        /// <summary>
        /// ProductsReturnList - returns a list of Products
        /// </summary>
        /// <returns></returns>
        public DataTable ProductsReturnList(int intActionUserId)
        {
            // Returns every product with all columns, in ID order.
            DbSQLFunctions dbSQL = new DbSQLFunctions();

            try
            {
                dbSQL.StartConnection();

                mstrSqlStatement = "SELECT * FROM Products ORDER BY ID";
                mdtblReturnTable = dbSQL.ExecuteSQLStatement(mstrSqlStatement);

                return mdtblReturnTable;
            }
            catch (Exception ex)
            {
                LogItem log = new LogItem();
                log.Create("Error: DalGardeTro.ProductsReturnList(int). " + ex.Message, intActionUserId, LogType.Errors);
                log = null;

                return new DataTable();
            }
            finally
            {
                dbSQL.FinalizeConnection();
                dbSQL = null;
            }
        } //End of ProductsReturnList method

        /// <summary>
        /// function reading a product
        /// </summary>
        /// <param name="intProductsId"></param>
        /// <returns></returns>
        public DataTable ProductsRead(int intProductsId, int intActionUserId)
        {
            // Reads one product by ID. The FROM clause names database, schema and table in full,
            // so the query reads the GardeTro database even when the connection opens on a
            // different default database.
            DbSQLFunctions dbSQL = new DbSQLFunctions();
            msbSQLStatement = new StringBuilder();

            try
            {
                dbSQL.StartConnection();

                msbSQLStatement.Append("SELECT ");
                msbSQLStatement.Append("[ID] ");
                msbSQLStatement.Append(",[Name] ");
                msbSQLStatement.Append(",[Summary] ");
                msbSQLStatement.Append(",[Description] ");
                msbSQLStatement.Append(",[Summary] ");
                msbSQLStatement.Append(",[ImageUrl] ");
                msbSQLStatement.Append(",[ImageDescription] ");
                msbSQLStatement.Append(",[IDCategory] ");
                msbSQLStatement.Append("FROM [GardeTro].[dbo].[Products]");
                msbSQLStatement.Append("WHERE ");
                msbSQLStatement.Append("Products.[ID] = " + intProductsId + " ");

                mdtblReturnTable = dbSQL.ExecuteSQLStatement(msbSQLStatement.ToString());

                return mdtblReturnTable;
            }
            catch (Exception ex)
            {
                LogItem log = new LogItem();
                log.Create("Error: DalGardeTro.ProductsRead(int, int). " + ex.Message, intActionUserId, LogType.Errors);
                log = null;

                return new DataTable();
            }
            finally
            {
                dbSQL.FinalizeConnection();
                dbSQL = null;
            }
        } //End of ProductsRead function

        /// <summary>
        /// function for inserting products
        /// </summary>
        /// <returns></returns>
        public Response ProductsCreate(string strName, string strDescription, string strSummary, string strImageUrl, 
                                       string strImageDescription, int intCategoryId , int intActionUserId)
        {
            // Inserts one product with its category and reports only Success or Failure; no
            // bullets are written here and the new ID is not returned to the caller.
            DbSQLFunctions dbSQL = new DbSQLFunctions();
            LogItem log = new LogItem();
            msbSQLStatement = new StringBuilder();

            IList<string> SqlStatements = new List<string>();

            try
            {
                dbSQL.StartConnection();

                msbSQLStatement.Append("INSERT INTO [GardeTro].[dbo].[Products] ");
                msbSQLStatement.Append("( [Name] ");
                msbSQLStatement.Append(",[Summary] ");
                msbSQLStatement.Append(",[Description] ");
                msbSQLStatement.Append(",[ImageUrl] ");
                msbSQLStatement.Append(",[ImageDescription] ");
                // The value list is built in the order of this column list, Name, Summary,
                // Description, ImageUrl, ImageDescription, IDCategory, which differs from the
                // order of the method's parameters; the category ID goes last and unquoted.
                msbSQLStatement.Append(",[IDCategory] ) ");
                msbSQLStatement.Append("VALUES ");
                msbSQLStatement.Append("( '" + SqlText(strName) + "', ");
                msbSQLStatement.Append("'" + SqlText(strSummary) + "', ");
                msbSQLStatement.Append("'" + SqlText(strDescription) + "', ");
                msbSQLStatement.Append("'" + SqlText(strImageUrl) + "', ");
                msbSQLStatement.Append("'" + SqlText(strImageDescription) + "', ");
                msbSQLStatement.Append(intCategoryId + ") ");

                msbSQLStatement.Append(" DECLARE @NewProductId AS int ");
                msbSQLStatement.Append(" SET @NewProductId = (SELECT SCOPE_IDENTITY()); ");

                SqlStatements.Add(msbSQLStatement.ToString());
                
                mblnResponse = dbSQL.ExecuteTransaction(SqlStatements);

                if (!mblnResponse)
                    //Throw application error
                    throw new ApplicationException();

                return Response.Success;
            }
            catch (Exception ex)
            {
                log.Create("Error: DalGardeTro.ProductsCreate(string, string, DateTime, string, string). " + ex.Message, intActionUserId, LogType.Errors);
                return Response.Failure;
            }
            finally
            {
                dbSQL.FinalizeConnection();
                dbSQL = null;
                log = null;
            }
        } //End of ProductsCreate function
        /// <summary>
        /// function for updating products
        /// </summary>
        /// <returns></returns>
        public Response ProductsUpdate(int intProductID, string strName, string strDescription, string strSummary,
                                      string strImageUrl, string strImageDescription, int intCategoryId, int intActionUserId)
        {
            // Rewrites a product and clears its bullets, handing the delete and the update to
            // ExecuteTransaction in one list. Nothing in this method inserts bullets again, so a
            // caller that keeps bullets must add them afterwards.
            DbSQLFunctions dbSQL = new DbSQLFunctions();
            LogItem log = new LogItem();
            msbSQLStatement = new StringBuilder();

            IList<string> SqlStatements = new List<string>();

            try
            {
                dbSQL.StartConnection();

                // The delete targets every ProductBullets row whose IDProduct is this product,
                // whatever their number.
                msbSQLStatement.Append("DELETE FROM [GardeTro].[dbo].[ProductBullets] ");
                msbSQLStatement.Append("WHERE ");
                msbSQLStatement.Append("IDProduct = " + intProductID + " ");

                SqlStatements.Add(msbSQLStatement.ToString());
                

                msbSQLStatement.Append("UPDATE [GardeTro].[dbo].[Products] ");
                msbSQLStatement.Append("SET ");
                msbSQLStatement.Append("[Name] = '" + SqlText(strName) + "' ");
                msbSQLStatement.Append(",[Description] = '" + SqlText(strDescription) + "' ");
                msbSQLStatement.Append(",[Summary]  = '" + SqlText(strSummary) + "' ");
                msbSQLStatement.Append(",[ImageDescription]  = '" + SqlText(strImageDescription) + "' ");
                msbSQLStatement.Append(",[ImageUrl]  = '" + SqlText(strImageUrl) + "' ");
                msbSQLStatement.Append(",[IDCategory] = '" + intCategoryId + "' ");

                msbSQLStatement.Append("WHERE ");
                msbSQLStatement.Append("ID = " + intProductID + " ");

                SqlStatements.Add(msbSQLStatement.ToString());

                mblnResponse = dbSQL.ExecuteTransaction(SqlStatements);

                if (!mblnResponse)
                    //Throw application error
                    throw new ApplicationException();

                return Response.Success;
            }
            catch (Exception ex)
            {
                log.Create("Error: DalGardeTro.ProductsUpdate(int, string, string, DateTime, string, string). " + ex.Message, intActionUserId, LogType.Errors);
                return Response.Failure;
            }
            finally
            {
                dbSQL.FinalizeConnection();
                dbSQL = null;
                log = null;
            }
        } //End of ProductsUpdate function
        /// <summary>
        /// function for deleting products
        /// </summary>
        /// <returns></returns>
        public Response ProductDelete(int intProductID, int intActionUserId)
        {
            // Deletes only the product row; its ProductBullets rows are not removed by this
            // method.
            DbSQLFunctions dbSQL = new DbSQLFunctions();
            LogItem log = new LogItem();
            msbSQLStatement = new StringBuilder();

            IList<string> SqlStatements = new List<string>();

            try
            {
                dbSQL.StartConnection();

                msbSQLStatement.Append("DELETE FROM [GardeTro].[dbo].[Products] ");
                msbSQLStatement.Append("WHERE ");
                msbSQLStatement.Append("ID = " + intProductID + " ");

                SqlStatements.Add(msbSQLStatement.ToString());

                mblnResponse = dbSQL.ExecuteTransaction(SqlStatements);

                if (!mblnResponse)
                    //Throw application error
                    throw new ApplicationException();

                return Response.Success;
            }
            catch (Exception ex)
            {
                log.Create("Error: DalGardeTro.ProductDelete(int, int). " + ex.Message, intActionUserId, LogType.Errors);
                return Response.Failure;
            }
            finally
            {
                dbSQL.FinalizeConnection();
                dbSQL = null;
                log = null;
            }
        } //End of ProductDelete function

        #endregion

        #region Product Bullets CRUD methods
    
        /// <summary>
        /// ProductBulletsReturnList - returns a list of ProductBullets
        /// </summary>
        /// <returns></returns>
        public DataTable ProductBulletsReturnList(int intActionUserId)
        {
            // Returns every product bullet for all products, in ID order.
            DbSQLFunctions dbSQL = new DbSQLFunctions();

            try
            {
                dbSQL.StartConnection();

                mstrSqlStatement = "SELECT * FROM ProductBullets ORDER BY ID";
                mdtblReturnTable = dbSQL.ExecuteSQLStatement(mstrSqlStatement);

                return mdtblReturnTable;
            }
            catch (Exception ex)
            {
                LogItem log = new LogItem();
                log.Create("Error: DalGardeTro.ProductBulletsReturnList(int). " + ex.Message, intActionUserId, LogType.Errors);
                log = null;

                return new DataTable();
            }
            finally
            {
                dbSQL.FinalizeConnection();
                dbSQL = null;
            }
        } //End of ProductBulletsReturnList method

        /// <summary>
        /// function reading the bullets of a product
        /// </summary>
        /// <param name="intProductId"></param>
        /// <returns></returns>
        public DataTable ProductBulletsReadList(int intProductId)
        {
            // Returns all bullets of one product with ID, IDProduct and Description. This method
            // takes no user ID, so its error entry uses the LogItem.Create overload without one.
            DbSQLFunctions dbSQL = new DbSQLFunctions();
            msbSQLStatement = new StringBuilder();

            try
            {
                dbSQL.StartConnection();

                msbSQLStatement.Append("SELECT ");
                msbSQLStatement.Append("[ID] ");
                msbSQLStatement.Append(",[IDProduct] ");
                msbSQLStatement.Append(",[Description] ");
                msbSQLStatement.Append("FROM ProductBullets ");
                msbSQLStatement.Append("WHERE ");
                msbSQLStatement.Append("[IDProduct] = " + intProductId + " ");

                mdtblReturnTable = dbSQL.ExecuteSQLStatement(msbSQLStatement.ToString());

                return mdtblReturnTable;
            }
            catch (Exception ex)
            {
                LogItem log = new LogItem();
                log.Create("Error: DalGardeTro.ProductBulletsReadList(int). " + ex.Message, LogType.Errors);
                log = null;

                return new DataTable();
            }
            finally
            {
                dbSQL.FinalizeConnection();
                dbSQL = null;
            }
        } //End of ProductBulletsReadList function

        /// <summary>
        /// function reading a product bullet
        /// </summary>
        /// <param name="intProductBulletsId"></param>
        /// <returns></returns>
        public DataTable ProductBulletsRead(int intProductBulletsId, int intActionUserId)
        {
            // Reads one bullet by its own ID, not by product; ProductBulletsReadList is the
            // per-product lookup.
            DbSQLFunctions dbSQL = new DbSQLFunctions();
            msbSQLStatement = new StringBuilder();

            try
            {
                dbSQL.StartConnection();

                msbSQLStatement.Append("SELECT ");
                msbSQLStatement.Append("[ID] ");
                msbSQLStatement.Append(",[IDProduct] ");
                msbSQLStatement.Append(",[Description] ");
                msbSQLStatement.Append("FROM ProductBullets ");
                msbSQLStatement.Append("WHERE ");
                msbSQLStatement.Append("[ID] = " + intProductBulletsId + " ");

                mdtblReturnTable = dbSQL.ExecuteSQLStatement(msbSQLStatement.ToString());

                return mdtblReturnTable;
            }
            catch (Exception ex)
            {
                LogItem log = new LogItem();
                log.Create("Error: DalGardeTro.ProductBulletsRead(int, int). " + ex.Message, intActionUserId, LogType.Errors);
                log = null;

                return new DataTable();
            }
            finally
            {
                dbSQL.FinalizeConnection();
                dbSQL = null;
            }
        } //End of ProductBulletsRead function

        #endregion
        #region Photos Methods

        /// <summary>
        /// PhotosReturnList - returns a list of Photos
        /// </summary>
        /// <returns></returns>
        public DataTable PhotosReturnList(int intActionUserId)
        {
            // Returns every photo row with all columns, including image data, in ID order.
            DbSQLFunctions dbSQL = new DbSQLFunctions();

            try
            {
                dbSQL.StartConnection();

                mstrSqlStatement = "SELECT * FROM Photos ORDER BY ID";
                mdtblReturnTable = dbSQL.ExecuteSQLStatement(mstrSqlStatement);

                return mdtblReturnTable;
            }
            catch (Exception ex)
            {
                LogItem log = new LogItem();
                log.Create("Error: DalGardeTro.PhotosReturnList(int). " + ex.Message, intActionUserId, LogType.Errors);
                log = null;

                return new DataTable();
            }
            finally
            {
                dbSQL.FinalizeConnection();
                dbSQL = null;
            }
        } //End of PhotosReturnList method
        /// <summary>
        /// function reading the photos of a boat
        /// </summary>
        /// <param name="intBoatID"></param>
        /// <returns></returns>
        public DataTable ClassifiedPhotosReturnList(int intActionUserId, int intBoatID)
        {
            // Returns all photos whose IDProperty equals the boat ID, in ID order. Unlike most
            // read methods, the user ID comes first and the boat ID second in the parameter list.
            DbSQLFunctions dbSQL = new DbSQLFunctions();
            msbSQLStatement = new StringBuilder();

            try
            {
                dbSQL.StartConnection();

                msbSQLStatement.Append("SELECT * ");
                msbSQLStatement.Append("FROM Photos ");
                msbSQLStatement.Append("WHERE ");
                msbSQLStatement.Append("Photos.[IDProperty] = " + intBoatID + " ");
                msbSQLStatement.Append("ORDER BY ID ");

                mdtblReturnTable = dbSQL.ExecuteSQLStatement(msbSQLStatement.ToString());

                return mdtblReturnTable;
            }
            catch (Exception ex)
            {
                LogItem log = new LogItem();
                log.Create("Error: DalGardeTro.PhotosReturnList(int). " + ex.Message, intActionUserId, LogType.Errors);
                log = null;

                return new DataTable();
            }
            finally
            {
                dbSQL.FinalizeConnection();
                dbSQL = null;
            }
        } //End of ClassifiedPhotosReturnList function
        /// <summary>
        /// function reading a photo
        /// </summary>
        /// <param name="intPhotoId"></param>
        /// <returns></returns>
        public DataTable PhotosRead(int intPhotoId, int intActionUserId)
        {
            // Reads one photo by its ID, including its ImageData column.
            DbSQLFunctions dbSQL = new DbSQLFunctions();
            msbSQLStatement = new StringBuilder();

            try
            {
                dbSQL.StartConnection();

                msbSQLStatement.Append("SELECT ");
                msbSQLStatement.Append("[ID] ");
                msbSQLStatement.Append(",[IDProperty] ");
                msbSQLStatement.Append(",[ImageUrl] ");
                msbSQLStatement.Append(",[AlternateText] ");
                msbSQLStatement.Append(",[ImageData] ");
                msbSQLStatement.Append("FROM Photos ");
                msbSQLStatement.Append("WHERE ");
                msbSQLStatement.Append("Photos.[ID] = " + intPhotoId + " ");

                mdtblReturnTable = dbSQL.ExecuteSQLStatement(msbSQLStatement.ToString());

                return mdtblReturnTable;
            }
            catch (Exception ex)
            {
                LogItem log = new LogItem();
                log.Create("Error: DalGardeTro.PhotosRead(int, int). " + ex.Message, intActionUserId, LogType.Errors);
                log = null;

                return new DataTable();
            }
            finally
            {
                dbSQL.FinalizeConnection();
                dbSQL = null;
            }
        } //End of PhotosRead function
        /// <summary>
        /// function for inserting photos
        /// </summary>
        /// <returns></returns>
        public Response PhotosCreate(int intBoatID, string strImageUrl, string strAlternateText, int intActionUserId)
        {
            // Inserts a photo row with URL and alternate text only; no image bytes are stored
            // here, since PhotoDataUpload is the method that writes ImageData. Exceptions are
            // discarded without logging.
            DbSQLFunctions dbSQL = new DbSQLFunctions();
            LogItem log = new LogItem();
            msbSQLStatement = new StringBuilder();

            IList<string> SqlStatements = new List<string>();

            try
            {
                dbSQL.StartConnection();

                msbSQLStatement.Append("INSERT INTO Photos ");
                msbSQLStatement.Append("( IDProperty ");
                msbSQLStatement.Append(",ImageUrl ");
                msbSQLStatement.Append(",AlternateText ) ");
                msbSQLStatement.Append("VALUES ");
                msbSQLStatement.Append("( " + intBoatID + ", ");
                msbSQLStatement.Append("'" + SqlText(strImageUrl) + "', ");
                msbSQLStatement.Append("'" + SqlText(strAlternateText) + "'  ) ");

                SqlStatements.Add(msbSQLStatement.ToString());

                mblnResponse = dbSQL.ExecuteTransaction(SqlStatements);

                if (!mblnResponse)
                    //Throw application error
                    throw new ApplicationException();

                return Response.Success;
            }
            catch (Exception)
            {
                return Response.Failure;
            }
            finally
            {
                dbSQL.FinalizeConnection();
                dbSQL = null;
            }
        } //End of PhotosCreate function
        /// <summary>
        /// function for updating photos
        /// </summary>
        /// <returns></returns>
        public Response PhotoUpdate(int intPhotoID, int intBoatID, string strImageUrl, string strAlternateText)
        {
            // Rewrites the boat link, URL and alternate text of photo intPhotoID, so a photo can
            // be moved to another boat; ImageData is left as it was.
            DbSQLFunctions dbSQL = new DbSQLFunctions();
            LogItem log = new LogItem();
            msbSQLStatement = new StringBuilder();

            IList<string> SqlStatements = new List<string>();

            try
            {
                dbSQL.StartConnection();

                msbSQLStatement.Append("UPDATE Photos ");
                msbSQLStatement.Append("SET ");
                msbSQLStatement.Append("IDProperty = " + intBoatID + " ");
                msbSQLStatement.Append(",ImageUrl ='" + SqlText(strImageUrl) + "' ");
                msbSQLStatement.Append(",AlternateText = '" + SqlText(strAlternateText) + "' ");
                msbSQLStatement.Append("WHERE ");
                msbSQLStatement.Append("ID = " + intPhotoID + " ");

                SqlStatements.Add(msbSQLStatement.ToString());

                mblnResponse = dbSQL.ExecuteTransaction(SqlStatements);

                if (!mblnResponse)
                    //Throw application error
                    throw new ApplicationException();

                return Response.Success;
            }
            catch (Exception)
            {
                return Response.Failure;
            }
            finally
            {
                dbSQL.FinalizeConnection();
                dbSQL = null;
            }
        } //End of PhotoUpdate function

        /// <summary>
        /// function for inserting photo 
        /// </summary>
        /// <param name="intPropertyID"></param>
        /// <param name="PhotoItem"></param>
        /// <returns></returns>
        public Response PhotoDataUpload(int intPropertyID, GardeTro.Classifieds.Photo PhotoItem)
        {
            //create and try to open a connection
            SqlConnection conSQL = new SqlConnection(ConfigurationManager.ConnectionStrings["connOne"].ConnectionString);
            // Inserts one photo with its bytes for boat intPropertyID through a parameterized
            // SqlCommand on a new connection from connOne, so the values need no quote doubling.
            // It returns Failure without logging on any exception and Success once the insert has
            // run; the new photo ID is not read back. ClassifiedCreate and ClassifiedUpdate call
            // it once per photo.
            try
            {
                conSQL.Open();

                //The sql query we want to execute
                SqlCommand cmdSQL = new SqlCommand("INSERT INTO Photos ([IDProperty],[ImageUrl],[AlternateText], [ImageData]) VALUES ( @propertyID, @photoImageUrl, @photoAlternateText, @photoImageData)", conSQL);

                // The boat ID becomes IDProperty, the same column that ClassifiedPhotosReturnList
                // filters on and that ClassifiedDelete and ClassifiedUpdate use to remove a boat's
                // photos.
                SqlParameter paramPropertyId = new SqlParameter("@propertyID", SqlDbType.Int);
                paramPropertyId.Value = intPropertyID;
                cmdSQL.Parameters.Add(paramPropertyId);

                SqlParameter paramPhotoImageUrl = new SqlParameter("@photoImageUrl", SqlDbType.NVarChar);
                paramPhotoImageUrl.Value = PhotoItem.PhotoImageUrl;
                cmdSQL.Parameters.Add(paramPhotoImageUrl);

                // Alternate text is sent as Text and the bytes as Image, the SQL Server types for
                // large text and binary values, while the URL is NVarChar.
                SqlParameter paramPhotoAlternateText = new SqlParameter("@photoAlternateText", SqlDbType.Text);
                paramPhotoAlternateText.Value = PhotoItem.PhotoAlternateText;
                cmdSQL.Parameters.Add(paramPhotoAlternateText);

                SqlParameter paramPhotoImageData = new SqlParameter("@photoImageData", SqlDbType.Image);
                paramPhotoImageData.Value = PhotoItem.PhotoImageData;
                cmdSQL.Parameters.Add(paramPhotoImageData);

                //execute query
                cmdSQL.ExecuteNonQuery();
            }
            catch (Exception)
            {
                return Response.Failure;

            }
            finally
            {
                // As in BannerDataUpload, Close is called only when Open succeeded, so a failed
                // Open does not cause a second exception in the finally.
                if (conSQL != null)
                    if (conSQL.State == ConnectionState.Open)
                        conSQL.Close();
            }

            return Response.Success;
        } //End of PhotoDataUpload function
        /// <summary>
        /// function for deleting a photo
        /// </summary>
        /// <param name="intPhotoID"></param>
        /// <returns></returns>
        public Response PhotosDelete(int intPhotoID, int intActionUserId)
        {
            // Deletes one photo by its own ID and leaves the boat's other photos in place.
            DbSQLFunctions dbSQL = new DbSQLFunctions();
            LogItem log = new LogItem();
            msbSQLStatement = new StringBuilder();

            IList<string> SqlStatements = new List<string>();

            try
            {
                dbSQL.StartConnection();

                msbSQLStatement.Append(" DELETE FROM Photos ");
                msbSQLStatement.Append("WHERE ");
                msbSQLStatement.Append("ID = " + intPhotoID + " ");

                SqlStatements.Add(msbSQLStatement.ToString());

                mblnResponse = dbSQL.ExecuteTransaction(SqlStatements);

                if (!mblnResponse)
                    //Throw application error
                    throw new ApplicationException();

                return Response.Success;
            }
            catch (Exception ex)
            {
                log.Create("Error: DalGardeTro.PhotosDelete(int, int). " + ex.Message, intActionUserId, LogType.Errors);
                return Response.Failure;
            }
            finally
            {
                dbSQL.FinalizeConnection();
                dbSQL = null;
                log = null;
            }
        } //End of PhotosDelete function


        #endregion

        #region Bulletin Methods

        /// <summary>
        /// BulletinReturnList - returns a list of bulletins
        /// </summary>
        /// <returns></returns>
        public DataTable BulletinReturnList(int intActionUserId)
        {
            // Returns every bulletin in ID order.
            DbSQLFunctions dbSQL = new DbSQLFunctions();

            try
            {
                dbSQL.StartConnection();

                mstrSqlStatement = "SELECT * FROM Bulletins ORDER BY ID";
                mdtblReturnTable = dbSQL.ExecuteSQLStatement(mstrSqlStatement);

                return mdtblReturnTable;
            }
            catch (Exception ex)
            {
                LogItem log = new LogItem();
                log.Create("Error: DalGardeTro.BulletinReturnList(int). " + ex.Message, intActionUserId, LogType.Errors);
                log = null;

                return new DataTable();
            }
            finally
            {
                dbSQL.FinalizeConnection();
                dbSQL = null;
            }
        } //End of BulletinReturnList method

        /// <summary>
        /// function reading a bulletin
        /// </summary>
        /// <param name="intBulletinId"></param>
        /// <returns></returns>
        public DataTable BulletinRead(int intBulletinId, int intActionUserId)
        {
            // Reads one bulletin's title, date, PDF URL and thumbnail URL by ID.
            DbSQLFunctions dbSQL = new DbSQLFunctions();
            msbSQLStatement = new StringBuilder();

            try
            {
                dbSQL.StartConnection();

                msbSQLStatement.Append("SELECT ");
                msbSQLStatement.Append("[ID] ");
                msbSQLStatement.Append(",[Title] ");
                msbSQLStatement.Append(",[Date] ");
                msbSQLStatement.Append(",[PdfUrl] ");
                msbSQLStatement.Append(",[ThumbnailUrl] ");
                msbSQLStatement.Append("FROM Bulletins ");
                msbSQLStatement.Append("WHERE ");
                msbSQLStatement.Append("[ID] = " + intBulletinId + " ");

                mdtblReturnTable = dbSQL.ExecuteSQLStatement(msbSQLStatement.ToString());

                return mdtblReturnTable;
            }
            catch (Exception ex)
            {
                LogItem log = new LogItem();
                log.Create("Error: DalGardeTro.BulletinRead(int, int). " + ex.Message, intActionUserId, LogType.Errors);
                log = null;

                return new DataTable();
            }
            finally
            {
                dbSQL.FinalizeConnection();
                dbSQL = null;
            }
        } //End of BulletinRead function

        /// <summary>
        /// function for inserting bulletins
        /// </summary>
        /// <returns></returns>
        public Response BulletinCreate(string strTitle, string strDate, 
                                    string strPDFUrl, string strPDFThumbnail, int intActionUserId)
        {
            // Inserts a bulletin. The date arrives as a string and is embedded as quoted text like
            // the other fields, so its format is whatever the caller passes and SQL Server
            // converts it when storing into the Date column; an unreadable date makes the insert
            // fail and the method return Failure.
            DbSQLFunctions dbSQL = new DbSQLFunctions();
            LogItem log = new LogItem();
            msbSQLStatement = new StringBuilder();

            IList<string> SqlStatements = new List<string>();

            try
            {
                dbSQL.StartConnection();

                msbSQLStatement.Append("INSERT INTO Bulletins ");
                msbSQLStatement.Append("([Title] ");
                msbSQLStatement.Append(",[Date] ");
                msbSQLStatement.Append(",[PdfUrl] ");
                msbSQLStatement.Append(",[ThumbnailUrl] ) ");
                msbSQLStatement.Append(" VALUES ");
                msbSQLStatement.Append("( '" + SqlText(strTitle) + "', ");
                msbSQLStatement.Append("'" + SqlText(strDate) + "', ");
                msbSQLStatement.Append("'" + SqlText(strPDFUrl) + "', ");
                msbSQLStatement.Append("'" + SqlText(strPDFThumbnail) + "' ) ");


                SqlStatements.Add(msbSQLStatement.ToString());

                mblnResponse = dbSQL.ExecuteTransaction(SqlStatements);

                if (!mblnResponse)
                    //Throw application error
                    throw new ApplicationException();

                return Response.Success;
            }
            catch (Exception ex)
            {
                log.Create("Error: DalGardeTro.NewsCreate(string, string, DateTime, string, string). " + ex.Message, intActionUserId, LogType.Errors);
                return Response.Failure;
            }
            finally
            {
                dbSQL.FinalizeConnection();
                dbSQL = null;
                log = null;
            }
        } //End of BulletinCreate function
        /// <summary>
        /// function for updating bulletin
        /// </summary>
        /// <returns></returns>
        public Response BulletinUpdate(int intBulletinId, string strTitle, string strDate,
                                        string strPDFUrl, string strPDFThumbnail, int intActionUserId)
        {
            // Overwrites title, date text and both URLs of bulletin intBulletinId, with the same
            // quoting as BulletinCreate; null arguments become empty strings.
            DbSQLFunctions dbSQL = new DbSQLFunctions();
            LogItem log = new LogItem();
            msbSQLStatement = new StringBuilder();

            IList<string> SqlStatements = new List<string>();

            try
            {
                dbSQL.StartConnection();

                msbSQLStatement.Append("UPDATE Bulletins ");
                msbSQLStatement.Append("SET ");
                msbSQLStatement.Append("[Title] = '" + SqlText(strTitle) + "' ");
                msbSQLStatement.Append(",[Date] = '" + SqlText(strDate) + "' ");
                msbSQLStatement.Append(",[PdfUrl] = '" + SqlText(strPDFUrl) + "' ");
                msbSQLStatement.Append(",[ThumbnailUrl] = '" + SqlText(strPDFThumbnail) + "' ");
                msbSQLStatement.Append("WHERE ");
                msbSQLStatement.Append("ID = " + intBulletinId + " ");

                SqlStatements.Add(msbSQLStatement.ToString());

                mblnResponse = dbSQL.ExecuteTransaction(SqlStatements);

                if (!mblnResponse)
                    //Throw application error
                    throw new ApplicationException();

                return Response.Success;
            }
            catch (Exception ex)
            {
                log.Create("Error: DalGardeTro.BulletinUpdate(int, string, string, string, string, int). " + ex.Message, intActionUserId, LogType.Errors);
                return Response.Failure;
            }
            finally
            {
                dbSQL.FinalizeConnection();
                dbSQL = null;
                log = null;
            }
        } //End of BulletinUpdate function
        /// <summary>
        /// function for deleting bulletins
        /// </summary>
        /// <returns></returns>
        public Response BulletinDelete(int intBulletinID, int intActionUserId)
        {
            // Removes the bulletin row with the given ID; the PDF and thumbnail that its URLs name
            // are not touched by this method.
            DbSQLFunctions dbSQL = new DbSQLFunctions();
            LogItem log = new LogItem();
            msbSQLStatement = new StringBuilder();

            IList<string> SqlStatements = new List<string>();

            try
            {
                dbSQL.StartConnection();

                msbSQLStatement.Append(" DELETE FROM Bulletins ");
                msbSQLStatement.Append("WHERE ");
                msbSQLStatement.Append("ID = " + intBulletinID + " ");

                SqlStatements.Add(msbSQLStatement.ToString());

                mblnResponse = dbSQL.ExecuteTransaction(SqlStatements);

                if (!mblnResponse)
                    //Throw application error
                    throw new ApplicationException();

                return Response.Success;
            }
            catch (Exception ex)
            {
                log.Create("Error: DalGardeTro.BulletinDelete(int, int). " + ex.Message, intActionUserId, LogType.Errors);
                return Response.Failure;
            }
            finally
            {
                dbSQL.FinalizeConnection();
                dbSQL = null;
                log = null;
            }
        } //End of BulletinDelete function



        #endregion
    }
}
