/*
 * Reads and writes users, privileges, roles and log rows in SQL tables by building SQL text and
 * passing it to DbSQLFunctions. Each public method creates its own DbSQLFunctions, calls
 * StartConnection, runs one or more statements, and calls FinalizeConnection in a finally block.
 * Text values go through EscapeSql and are wrapped in single quotes, while numbers are appended as
 * plain integer text. Read methods return a DataTable, or an empty one after an exception. Create
 * methods return the new id, or 0 on failure. Update and delete methods return Response.Success or
 * Response.Failure, and most add a LogItem.SqlCreate statement to the same list passed to
 * ExecuteTransaction. The SQL text and last result live in instance fields that every method
 * overwrites, so concurrent calls on one instance would overwrite each other's statements.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using GardeTro.DAL.Connection;
using GardeTro.Log;
using GardeTro.Common;

namespace GardeTro.DAL
{
    /// <summary>
    /// Holds no open connection between calls. Every public method opens and finalizes its own
    /// DbSQLFunctions, so methods can be called in any order on the same instance.
    /// </summary>
    public class DalSecurity
    {
        #region "Class-Level Declarations"

        /// <summary>
        /// Working SQL text for the methods that build statements by plain string concatenation.
        /// Every such method reassigns it, so after a call it holds the last statement that call
        /// built.
        /// </summary>
        private string mstrSqlStatement;
        /// <summary>
        /// Builder used by most user methods to assemble longer statements. Each of those methods
        /// creates a new one before use, and several set it to null in their finally block, so any
        /// new code must create it before appending.
        /// </summary>
        private StringBuilder msbSQLStatement;
        /// <summary>
        /// Starts as an empty table. Each read method replaces it with the query result and returns
        /// that same reference, so the table a caller holds is the object stored here until the
        /// next read on this instance.
        /// </summary>
        private DataTable mdtblReturnTable = new DataTable();
        /// <summary>
        /// Holds either the affected-row count from ExecuteNonQuery or an identity value from
        /// ExecuteScalar, depending on the method. Its meaning changes from line to line within a
        /// single method.
        /// </summary>
        private int mintResponse;
        /// <summary>
        /// Result of the most recent ExecuteTransaction call. The method that set it maps true to
        /// Response.Success and false to Response.Failure.
        /// </summary>
        private bool mblnResponse;
        #endregion

        #region "Users"
        #region "User Read"
        /// <summary>
        /// Description: reads user condicional by id
        /// </summary>
        public DataTable UserRead(int intUserId, int intActionUserId)
        {
            // A fresh data helper per call. The finally block below calls FinalizeConnection on it
            // whether the query succeeds or throws, including when StartConnection itself throws.
            DbSQLFunctions dbSQL = new DbSQLFunctions();
            msbSQLStatement = new StringBuilder();
            try
            {
                dbSQL.StartConnection();
                msbSQLStatement.Append("SELECT tblUsers.FLDID, ");
                msbSQLStatement.Append("tblUsers.FLDUSERNAME, ");
                msbSQLStatement.Append("tblUsers.FLDEMAIL, ");
                msbSQLStatement.Append("tblUsers.FLDPASSWORD, ");
                msbSQLStatement.Append("tblUsers.FLDLASTENTERED, ");
                msbSQLStatement.Append("tblUsers.FLDACTIVE, ");
                msbSQLStatement.Append("tblUsers.FLDROLEID, ");
                msbSQLStatement.Append("tblUsers.FLDNAME, ");
                msbSQLStatement.Append("tblUsers.FLDLASTNAME ");
                msbSQLStatement.Append("FROM TBLUSERS ");
                // The id is written as a numeric literal. For example, 42 gives "WHERE
                // tblUsers.[fldId]= 42 ". intActionUserId is not part of the query and is used
                // only for the error log.
                msbSQLStatement.Append("WHERE tblUsers.[fldId]= " + intUserId.ToString() + " ");
                // A matching id yields one row with the nine selected columns. An unknown id
                // yields no rows.
                mdtblReturnTable = dbSQL.ExecuteSQLStatement(msbSQLStatement.ToString());
                return mdtblReturnTable;
            }
            catch (Exception ex)
            {
                LogItem objLogItem = new LogItem();
                // Any exception is logged under the acting user, and a new empty DataTable is
                // returned instead of the exception. Callers therefore see zero rows both for a
                // missing user and for a failed query.
                objLogItem.Create("Error: DalSecurity.UserRead(int, int). " + ex.Message, intActionUserId, LogType.Errors);
                objLogItem = null;
                return new DataTable();
            }
            finally
            {
                // Runs after the return value in the try or catch block has been computed, so the
                // table is already held before the connection is finalized.
                dbSQL.FinalizeConnection();
                dbSQL = null;
            }
        }

        /// <summary>
        /// Description: reads a user by user name
        /// </summary>
        public DataTable UserRead(string strUserName)
        {
            DbSQLFunctions dbSQL = new DbSQLFunctions();
            msbSQLStatement = new StringBuilder();
            try
            {
                dbSQL.StartConnection();
                msbSQLStatement.Append("SELECT tblUsers.FLDID, ");
                msbSQLStatement.Append("tblUsers.FLDUSERNAME, ");
                msbSQLStatement.Append("tblUsers.FLDEMAIL, ");
                msbSQLStatement.Append("tblUsers.FLDPASSWORD, ");
                msbSQLStatement.Append("tblUsers.FLDLASTENTERED, ");
                msbSQLStatement.Append("tblUsers.FLDACTIVE, ");
                msbSQLStatement.Append("tblUsers.FLDROLEID, ");
                msbSQLStatement.Append("tblUsers.FLDNAME, ");
                msbSQLStatement.Append("tblUsers.FLDLASTNAME ");
                msbSQLStatement.Append("FROM TBLUSERS ");
                // The name is compared as a quoted literal with its quotes doubled by EscapeSql.
                // For example, O'Neil becomes 'O''Neil'. A null name becomes an empty literal '',
                // because C# concatenation treats null as empty text.
                msbSQLStatement.Append("WHERE FLDUSERNAME= '" + EscapeSql(strUserName) + "' ");
                mdtblReturnTable = dbSQL.ExecuteSQLStatement(msbSQLStatement.ToString());
                return mdtblReturnTable;
            }
            catch (Exception ex)
            {
                LogItem objLogItem = new LogItem();
                // No acting user is known in this overload, so the log entry uses the Create
                // overload that takes only the message and type.
                objLogItem.Create("Error: DalSecurity.UserRead(string). " + ex.Message, LogType.Errors);
                objLogItem = null;
                return new DataTable();
            }
            finally
            {
                dbSQL.FinalizeConnection();
                dbSQL = null;
            }
        }

        /// <summary>
        /// Description: reads the demographics of conditional user by id
        /// </summary>
        public DataTable UserReadDemographics(int intUserId)
        {
            DbSQLFunctions dbSQL = new DbSQLFunctions();
            msbSQLStatement = new StringBuilder();
            try
            {
                dbSQL.StartConnection();
                // Selects the identity, login and status columns plus the address, phone, birth,
                // gender and audit columns that the shorter UserRead leaves out.
                msbSQLStatement.Append("SELECT tblUsers.FLDID, ");
                msbSQLStatement.Append("tblUsers.FLDUSERNAME, ");
                msbSQLStatement.Append("tblUsers.FLDLASTENTERED, ");
                msbSQLStatement.Append("tblUsers.FLDACTIVE, ");
                msbSQLStatement.Append("tblUsers.FLDROLEID, ");
                msbSQLStatement.Append("tblUsers.FLDNAME, ");
                msbSQLStatement.Append("tblUsers.FLDLASTNAME, ");
                msbSQLStatement.Append("tblUsers.FLDPASSWORD, ");
                msbSQLStatement.Append("tblUsers.FLDMAILINGADDRESS1, ");
                msbSQLStatement.Append("tblUsers.FLDMAILINGADDRESS2, ");
                msbSQLStatement.Append("tblUsers.FLDMAILINGMUNICIPALITYID, ");
                // Municipality names come from two separate joins of the same table. Each is
                // aliased so the mailing and physical names arrive as distinct columns.
                msbSQLStatement.Append("Mun1.[Name] AS 'MailingMunicipalityName', ");
                msbSQLStatement.Append("tblUsers.FLDMAILINGZIPCODE, ");
                msbSQLStatement.Append("tblUsers.FLDPHYSICALADDRESS1, ");
                msbSQLStatement.Append("tblUsers.FLDPHYSICALADDRESS2, ");
                msbSQLStatement.Append("tblUsers.FLDPHYSICALMUNICIPALITYID, ");
                msbSQLStatement.Append("Mun2.[Name] AS 'PhysicalMunicipalityName', ");
                msbSQLStatement.Append("tblUsers.FLDPHYSICALZIPCODE, ");
                msbSQLStatement.Append("tblUsers.FLDBIRTHDATE, ");
                msbSQLStatement.Append("tblUsers.FLDMAINPHONE, ");
                msbSQLStatement.Append("tblUsers.FLDWORKPHONE, ");
                msbSQLStatement.Append("tblUsers.FLDMOBILEPHONE, ");
                msbSQLStatement.Append("tblUsers.FLDEMAIL, ");
                msbSQLStatement.Append("tblUsers.FLDGENDER, ");
                msbSQLStatement.Append("tblUsers.FLDACTIONUSERID, ");
                msbSQLStatement.Append("tblUsers.FLDACTIONDATE, ");
                msbSQLStatement.Append("tblUsers.FLDACTIONTYPE, ");
                msbSQLStatement.Append("tblUsers.FLDCOMMENTS ");
                msbSQLStatement.Append("FROM TBLUSERS ");
                // LEFT OUTER joins keep the user row when a municipality id is null or has no
                // matching Municipalities row. In that case only the corresponding name column is
                // null.
                msbSQLStatement.Append("LEFT OUTER JOIN ");
                msbSQLStatement.Append("Municipalities AS Mun1 ");
                msbSQLStatement.Append("ON ");
                msbSQLStatement.Append("tblUsers.[fldMailingMunicipalityId] = Mun1.Id ");
                msbSQLStatement.Append("LEFT OUTER JOIN Municipalities AS Mun2 ON ");
                msbSQLStatement.Append("tblUsers.[fldPhysicalMunicipalityId] = Mun2.Id ");
                // Filters on the numeric user id, so at most the rows for that one id are
                // returned.
                msbSQLStatement.Append("WHERE tblUsers.[fldId]= " + intUserId.ToString() + " ");
                mdtblReturnTable = dbSQL.ExecuteSQLStatement(msbSQLStatement.ToString());
                return mdtblReturnTable;
            }
            catch (Exception ex)
            {
                LogItem objLogItem = new LogItem();
                objLogItem.Create("Error: DalSecurity.UserRead(string). " + ex.Message, LogType.Errors);
                objLogItem = null;
                return new DataTable();
            }
            finally
            {
                dbSQL.FinalizeConnection();
                dbSQL = null;
            }
        }

        /// <summary>
        /// Lists users whose FLDACTIVE is anything other than 'D', which is the mark UserDelete
        /// writes. Under SQL comparison rules a row with a null FLDACTIVE also fails "&lt;&gt; 'D'"
        /// and is left out.
        /// </summary>
        public DataTable UserReadList(int intActionUserId)
        {
            DbSQLFunctions dbSQL = new DbSQLFunctions();
            try
            {
                dbSQL.StartConnection();
                // Uses SELECT *, so the returned columns follow whatever TBLUSERS contains.
                mstrSqlStatement = "SELECT * FROM TBLUSERS WHERE FLDACTIVE <> 'D'";
                mdtblReturnTable = dbSQL.ExecuteSQLStatement(mstrSqlStatement);
                return mdtblReturnTable;
            }
            catch (Exception ex)
            {
                LogItem objLogItem = new LogItem();
                objLogItem.Create("Error: DalSecurity.UserReadList(int). " + ex.Message, intActionUserId, LogType.Errors);
                objLogItem = null;
                return new DataTable();
            }
            finally
            {
                dbSQL.FinalizeConnection();
                dbSQL = null;
            }
        }

        /// <summary>
        /// Searches non-deleted users by a partial user name. A null strUserName adds no name
        /// filter, so the result matches UserReadList.
        /// </summary>
        public DataTable UserReturnSearch(int intActionUserId, string strUserName)
        {
            DbSQLFunctions dbSQL = new DbSQLFunctions();
            msbSQLStatement = new StringBuilder();
            try
            {
                dbSQL.StartConnection();

                // The trailing space lets the optional AND clause be appended directly.
                mstrSqlStatement = "SELECT * FROM TBLUSERS WHERE FLDACTIVE <> 'D' ";

                if (strUserName != null)
                {
                    // Wraps the escaped name in % wildcards, so "ann" matches "joanna". An empty
                    // string gives LIKE '%%', which matches every non-null user name. Any % or _
                    // inside the name are not escaped and act as wildcards too.
                    mstrSqlStatement = mstrSqlStatement + "AND FLDUSERNAME LIKE '%" + EscapeSql(strUserName) + "%' ";
                }

                mdtblReturnTable = dbSQL.ExecuteSQLStatement(mstrSqlStatement);
                return mdtblReturnTable;
            }
            catch (Exception ex)
            {
                LogItem objLogItem = new LogItem();
                objLogItem.Create("Error: DalSecurity.UserReturnSearch(int, string). " + ex.Message, intActionUserId, LogType.Errors);
                objLogItem = null;
                return new DataTable();
            }
            finally
            {
                dbSQL.FinalizeConnection();
                dbSQL = null;
            }
        }

        #endregion
        #region "User Create"
        /// <summary>
        /// Inserts a user and returns the new FLDID, or 0 when the insert affects no rows or any
        /// step throws. The new id is read with a second statement, so both statements must run on
        /// the connection opened by StartConnection.
        /// </summary>
        public int UserCreate(string strUserName, string strPassword, string strName,
         string strLastName, string strEmail, string strActive, int intRoleId)
        {
            DbSQLFunctions dbSQL = new DbSQLFunctions();
            LogItem objLogItem = new LogItem();
            msbSQLStatement = new StringBuilder();
            try
            {
                dbSQL.StartConnection();
                // Column list and VALUES list are positional. Any column added here needs a value
                // added at the same position below.
                msbSQLStatement.Append("INSERT INTO TBLUSERS (FLDUSERNAME, ");
                msbSQLStatement.Append("FLDPASSWORD, ");
                msbSQLStatement.Append("FLDNAME, ");
                msbSQLStatement.Append("FLDLASTNAME, ");
                msbSQLStatement.Append("FLDEMAIL, ");
                msbSQLStatement.Append("FLDACTIVE, ");
                msbSQLStatement.Append("FLDROLEID, ");
                msbSQLStatement.Append("FLDLASTENTERED )");
                msbSQLStatement.Append("VALUES (");
                msbSQLStatement.Append("'" + EscapeSql(strUserName) + "', ");
                msbSQLStatement.Append("'" + EscapeSql(strPassword) + "', ");
                msbSQLStatement.Append("'" + EscapeSql(strName) + "', ");
                msbSQLStatement.Append("'" + EscapeSql(strLastName) + "', ");
                msbSQLStatement.Append("'" + EscapeSql(strEmail) + "', ");
                msbSQLStatement.Append("'" + EscapeSql(strActive) + "', ");
                // The role id is appended as a bare number, with no quotes.
                msbSQLStatement.Append(intRoleId + ", ");
                // FLDLASTENTERED starts as the current local time in the sortable "s" pattern
                // (yyyy-MM-ddTHH:mm:ss), the same format the other timestamps in this class use.
                msbSQLStatement.Append("'" + DateTime.Now.ToString("s") + "' ) ");
                mintResponse = dbSQL.ExecuteNonQuery(msbSQLStatement.ToString());
                // Zero affected rows is turned into an exception so that it takes the same path as
                // other errors: it is logged and 0 is returned.
                if (mintResponse == 0)
                    throw new ApplicationException();
                // @@IDENTITY is the last identity value generated in the current session, which is
                // why this query follows the insert on the same dbSQL.
                mstrSqlStatement = "SELECT @@IDENTITY ";
                // If the scalar is DBNull, Convert.ToInt32 throws InvalidCastException, and the
                // method then returns 0 through the catch block.
                mintResponse = Convert.ToInt32( dbSQL.ExecuteScalar(mstrSqlStatement));
                return mintResponse;
            }
            catch (Exception ex)
            {
                // Logged without an acting user, because this method receives none.
                objLogItem.Create("Error: DalSecurity.UserCreate(string, string, string, string, string, string, int). " + ex.Message, LogType.Errors);
                return 0;
            }
            finally
            {
                dbSQL.FinalizeConnection();
                dbSQL = null;
                msbSQLStatement = null;
            }
        }
        #endregion
        #region "User Update"
        /// <summary>
        /// Overwrites every listed column, including FLDPASSWORD, with the values given. Callers
        /// must therefore pass the current values for fields they do not intend to change. This
        /// overload adds no audit log statement, and its catch block writes nothing to the log.
        /// </summary>
        public Response UserUpdate(int intUserId, string strUserName, string strPassword,
            string strName, string strLastName, string strEmail, string strActive, int intRoleId)
        {
            DbSQLFunctions dbSQL = new DbSQLFunctions();
            IList<string> SqlStatements = new List<string>();
            LogItem objLogItem = new LogItem();
            msbSQLStatement = new StringBuilder();
            try
            {
                dbSQL.StartConnection();
                // Each text value is escaped and quoted. A null argument becomes '' in the SQL
                // text.
                msbSQLStatement.Append("UPDATE TBLUSERS SET FLDUSERNAME= '" + EscapeSql(strUserName) + "' ,");
                msbSQLStatement.Append("FLDPASSWORD= '" + EscapeSql(strPassword) + "', ");
                msbSQLStatement.Append("FLDNAME= '" + EscapeSql(strName) + "', ");
                msbSQLStatement.Append("FLDLASTNAME= '" + EscapeSql(strLastName) + "', ");
                msbSQLStatement.Append("FLDEMAIL= '" + EscapeSql(strEmail) + "', ");
                msbSQLStatement.Append("FLDACTIVE= '" + EscapeSql(strActive) + "', ");
                msbSQLStatement.Append("FLDROLEID= " + intRoleId.ToString() + " ");
                // The WHERE clause limits the update to the row with this numeric id.
                msbSQLStatement.Append("WHERE FLDID= " + intUserId.ToString());
                SqlStatements.Add(msbSQLStatement.ToString());
                // Sent through ExecuteTransaction as a single-statement list, and its boolean
                // result decides Success or Failure.
                mblnResponse = dbSQL.ExecuteTransaction(SqlStatements);
                if (mblnResponse)
                {
                    return Response.Success;
                }
                else
                {
                    return Response.Failure;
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
                msbSQLStatement = null;
            }
        }

        /// <summary>
        /// Changes only the status column and records who changed it, when, and with what action
        /// type. It also queues an application log entry so both statements go to
        /// ExecuteTransaction together.
        /// </summary>
        public Response UserUpdate(int intUserId, string strActive, int intActionUserId)
        {
            DbSQLFunctions dbSQL = new DbSQLFunctions();
            IList<string> SqlStatements = new List<string>();
            LogItem objLogItem = new LogItem();
            msbSQLStatement = new StringBuilder();
            try
            {
                dbSQL.StartConnection();
                msbSQLStatement.Append("UPDATE TBLUSERS SET FLDACTIVE='" + EscapeSql(strActive) + "', ");
                msbSQLStatement.Append("FLDACTIONUSERID=" + intActionUserId.ToString() + ", ");
                msbSQLStatement.Append("FLDACTIONDATE= '" + DateTime.Now.ToString("s") + "', ");
                // The ActionType enum is stored as its underlying integer, not its name.
                msbSQLStatement.Append("FLDACTIONTYPE= " + Convert.ToInt32(ActionType.Updated) + " ");
                msbSQLStatement.Append("WHERE FLDID=" + intUserId.ToString());
                SqlStatements.Add(msbSQLStatement.ToString());
                // SqlCreate returns SQL text for the log insert, which is added to the list so it
                // runs after the update in the same ExecuteTransaction call. For user 42, the
                // message is "User 42 Updated".
                SqlStatements.Add(objLogItem.SqlCreate("User " + intUserId.ToString() + " Updated", intActionUserId, LogType.Application));
                mblnResponse = dbSQL.ExecuteTransaction(SqlStatements);
                if (mblnResponse)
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
                objLogItem.Create("Error: DalSecurity.UserUpdate(int, string, int). " + ex.Message, intActionUserId, LogType.Errors);
                return Response.Failure;
            }
            finally
            {
                dbSQL.FinalizeConnection();
                dbSQL = null;
                objLogItem = null;
                msbSQLStatement = null;
            }
        }
        #endregion
        #region "User Delete"
        /// <summary>
        /// Description: Cambia de estado de activo a inactivo(D)
        /// </summary>
        public Response UserDelete(int intUserId, int intActionUserId)
        {
            // Soft delete: the row stays in TBLUSERS with FLDACTIVE set to 'D', which hides it
            // from UserReadList and UserReturnSearch but not from the id-based reads. No audit
            // entry is queued; the log is written only when an exception occurs.
            DbSQLFunctions dbSQL = new DbSQLFunctions();
            IList<string> SqlStatements = new List<string>();
            LogItem objLogItem = new LogItem();
            try
            {
                dbSQL.StartConnection();
                mstrSqlStatement = "UPDATE TBLUSERS SET FLDACTIVE='D' ";
                // Filters on the numeric user id.
                mstrSqlStatement = mstrSqlStatement + "WHERE FLDID=" + intUserId.ToString();
                SqlStatements.Add(mstrSqlStatement);
                mblnResponse = dbSQL.ExecuteTransaction(SqlStatements);
                if (mblnResponse)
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
                objLogItem.Create("Error: DalSecurity.UserDelete(int, int). " + ex.Message, intActionUserId, LogType.Errors);
                return Response.Failure;
            }
            finally
            {
                dbSQL.FinalizeConnection();
                dbSQL = null;
                objLogItem = null;
                msbSQLStatement = null;
            }
        }
        #endregion
        #region "User Update Login Time"
        /// <summary>
        /// Description: guarda la hora en la base de de datos el momento 
        /// en el que un usuario condicional entra en el sistema
        /// </summary>
        public Response UserUpdateLogInTime(int intUserId, int intActionUserId)
        {
            // Records a login by setting FLDLASTENTERED to the current time, and queues a "User n
            // Updated" application log entry in the same ExecuteTransaction call. intActionUserId
            // is only the user credited in the log.
            DbSQLFunctions dbSQL = new DbSQLFunctions();
            IList<string> SqlStatements = new List<string>();
            LogItem objLogItem = new LogItem();
            try
            {
                dbSQL.StartConnection();
                // Uses the same sortable "s" timestamp format that UserCreate writes into this
                // column.
                mstrSqlStatement = "UPDATE TBLUSERS SET FLDLASTENTERED= '" + DateTime.Now.ToString("s") + "' ";
                mstrSqlStatement = mstrSqlStatement + "WHERE FLDID=" + intUserId.ToString();
                SqlStatements.Add(mstrSqlStatement);
                SqlStatements.Add(objLogItem.SqlCreate("User " + intUserId.ToString() + " Updated", intActionUserId, LogType.Application));
                mblnResponse = dbSQL.ExecuteTransaction(SqlStatements);
                if (mblnResponse)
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
                objLogItem.Create("Error: DalSecurity.UserUpdateLogInTime(int, int). " + ex.Message, intActionUserId, LogType.Errors);
                return Response.Failure;
            }
            finally
            {
                dbSQL.FinalizeConnection();
                dbSQL = null;
                objLogItem = null;
                msbSQLStatement = null;
            }
        }
        #endregion
        #endregion

        #region "Privileges"
        #region "Privilege Read"
        /// <summary>
        /// Description: Este metodo se encarga de consultar un privilegio 
        /// en la base de datos de acuerdo con la condición establecida 
        /// </summary>
        public DataTable PrivilegeRead(int intPrivilegeId, int intActionUserId)
        {
            // Returns the TBLPRIVILEGES row for the id, with the number appended through implicit
            // int-to-string conversion. An unknown id gives no rows, and an exception gives an
            // empty table.
            DbSQLFunctions dbSQL = new DbSQLFunctions();
            try
            {
                dbSQL.StartConnection();
                mstrSqlStatement = "SELECT * FROM TBLPRIVILEGES WHERE FLDID=" + intPrivilegeId;
                mdtblReturnTable = dbSQL.ExecuteSQLStatement(mstrSqlStatement);
                return mdtblReturnTable;
            }
            catch (Exception ex)
            {
                LogItem objLogItem = new LogItem();
                objLogItem.Create("Error: DalSecurity.PrivilegeRead(int, int). " + ex.Message, intActionUserId, LogType.Errors);
                objLogItem = null;
                return new DataTable();
            }
            finally
            {
                dbSQL.FinalizeConnection();
                dbSQL = null;
            }
        }

        /// <summary>
        /// Description: Este metodo lee todos los privilegios 
        /// que están en la base de datos
        /// </summary>
        public DataTable PrivilegeReadList(int intActionUserId)
        {
            // Returns every TBLPRIVILEGES row with no filter or ordering. Exceptions are logged
            // and produce an empty table.
            DbSQLFunctions dbSQL = new DbSQLFunctions();
            try
            {
                dbSQL.StartConnection();
                mstrSqlStatement = "SELECT * FROM TBLPRIVILEGES";
                mdtblReturnTable = dbSQL.ExecuteSQLStatement(mstrSqlStatement);
                return mdtblReturnTable;
            }
            catch (Exception ex)
            {
                LogItem objLogItem = new LogItem();
                objLogItem.Create("Error: DalSecurity.PrivilegeReadAll(int). " + ex.Message, intActionUserId, LogType.Errors);
                objLogItem = null;
                return new DataTable();
            }
            finally
            {
                dbSQL.FinalizeConnection();
                dbSQL = null;
            }
        }
        #endregion
        #region "Privilege Create"

        /// <summary>
        /// Description: Este metodo se encarga de insertar a la base de datos un nuevo privilegio en la base de datos
        /// </summary>
        public int PrivilegeCreate(string strDescription, int intActionUserId, string strToolTip, int intPrivilegeType)
        {
            // Inserts a privilege and returns its new id, or 0 on any exception. When the id is
            // positive, it also writes a "Privilege n Created" log entry.
            DbSQLFunctions dbSQL = new DbSQLFunctions();
            LogItem objLogItem = new LogItem();
            try
            {
                dbSQL.StartConnection();
                mstrSqlStatement = "INSERT INTO TBLPRIVILEGES (FLDDESCRIPTION, FLDTYPE, FLDTOOLTIP) ";
                // The type is appended as a number, while the description and tooltip are escaped
                // and quoted.
                mstrSqlStatement = mstrSqlStatement + "VALUES ('" + EscapeSql(strDescription) + "', " + intPrivilegeType + ", ";
                mstrSqlStatement = mstrSqlStatement + "'" + EscapeSql(strToolTip) + "'); ";
                // Appending SELECT SCOPE_IDENTITY() to the same batch makes the scalar read by
                // ExecuteScalar the identity of the row just inserted. Because both statements run
                // in one batch, they share a scope.
                mstrSqlStatement = mstrSqlStatement + "SELECT SCOPE_IDENTITY() ";

                // SCOPE_IDENTITY() comes back as a decimal value, and Convert.ToInt32 turns it
                // into the int id.
                mintResponse = Convert.ToInt32(dbSQL.ExecuteScalar(mstrSqlStatement));

                // The log entry is written by a separate ExecuteNonQuery after the insert, not
                // inside a transaction with it.
                if (mintResponse > 0)
                {
                    dbSQL.ExecuteNonQuery(objLogItem.SqlCreate("Privilege " + mintResponse + " Created", intActionUserId, LogType.Application));
                }

                return mintResponse;
            }
            catch (Exception ex)
            {
                objLogItem.Create("Error: DalSecurity.PrivilegeCreate(string, int, string, int). " + ex.Message, intActionUserId, LogType.Errors);
                return 0;
            }
            finally
            {
                dbSQL.FinalizeConnection();
                dbSQL = null;
                objLogItem = null;
            }
        }
        #endregion
        #region "Privilege Update"
        /// <summary>
        /// Description: Este metodo se encarga de actualizar o remplazar la información de un privilegio en la base de datos
        /// </summary>
        public Response PrivilegeUpdate(int intPrivilegeId, string strDescription, int intActionUserId, string strToolTip, int intPrivilegeType)
        {
            // Replaces the description, type and tooltip of one privilege. It queues a "Privilege
            // n Updated" log entry so both statements are sent together to ExecuteTransaction.
            DbSQLFunctions dbSQL = new DbSQLFunctions();
            IList<string> SqlStatements = new List<string>();
            LogItem objLogItem = new LogItem();
            try
            {
                dbSQL.StartConnection();
                // The description and tooltip are escaped and quoted, and the type is appended as
                // a number.
                mstrSqlStatement = "UPDATE TBLPRIVILEGES SET FLDDESCRIPTION='" + EscapeSql(strDescription) + "', FLDTYPE=" + intPrivilegeType + ", FLDTOOLTIP='" + EscapeSql(strToolTip) + "' ";
                mstrSqlStatement = mstrSqlStatement + "WHERE FLDID=" + intPrivilegeId + " ;";
                SqlStatements.Add(mstrSqlStatement);
                SqlStatements.Add(objLogItem.SqlCreate("Privilege " + intPrivilegeId + " Updated", intActionUserId, LogType.Application));

                mblnResponse = dbSQL.ExecuteTransaction(SqlStatements);
                if (mblnResponse)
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
                objLogItem.Create("Error: DalSecurity.PrivilegeUpdate(int, stirng, int, string, int) ." + ex.Message, intActionUserId, LogType.Errors);
                return Response.Failure;
            }
            finally
            {
                dbSQL.FinalizeConnection();
                dbSQL = null;
                objLogItem = null;
            }
        }
        #endregion
        #region "Privilege Delete"
        /// <summary>
        /// Description: Este metodo se encarga de eliminar un privilegio en la base de datos
        /// </summary>
        public Response PrivilegeDelete(int intPrivilegeId, int intActionUserId)
        {
            // Hard-deletes the privilege row and queues a "Privilege n Deleted" log entry in the
            // same ExecuteTransaction call.
            DbSQLFunctions dbSQL = new DbSQLFunctions();
            IList<string> SqlStatements = new List<string>();
            LogItem objLogItem = new LogItem();
            try
            {
                dbSQL.StartConnection();
                mstrSqlStatement = "DELETE FROM TBLPRIVILEGES ";
                mstrSqlStatement = mstrSqlStatement + "WHERE FLDID=" + intPrivilegeId + " ;";
                SqlStatements.Add(mstrSqlStatement);
                SqlStatements.Add(objLogItem.SqlCreate("Privilege " +
                    intPrivilegeId + " Deleted", intActionUserId, LogType.Application));
                mblnResponse = dbSQL.ExecuteTransaction(SqlStatements);
                if (mblnResponse)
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
                objLogItem.Create("Error: DalSecurity.PrivilegeDelete(int, int). " + ex.Message, intActionUserId, LogType.Errors);
                return Response.Failure;
            }
            finally
            {
                dbSQL.FinalizeConnection();
                dbSQL = null;
                objLogItem = null;
            }
        }
        #endregion
        #endregion

        #region "Roles"
        #region "Role Read"
        /// <summary>
        /// Description: Este metodo se encarga de consultar un rol 
        /// en la base de datos de acuerdo con la condición establecida
        /// </summary>
        public DataTable RoleRead(int intRoleId, int intActionUserId)
        {
            // Returns one row per privilege linked to the role, each repeating the role's
            // fldDescription. A role with privileges 1 and 5 gives two rows. A role with no links
            // returns no rows even though the role exists, because the WHERE clause joins all
            // three tables.
            DbSQLFunctions dbSQL = new DbSQLFunctions();
            try
            {
                dbSQL.StartConnection();

                mstrSqlStatement = "SELECT A.fldDescription, B.fldRoleID, B.fldPrivilegeID, ";
                // The alias keeps the privilege description separate from the role's own
                // fldDescription column in the result.
                mstrSqlStatement += "C.fldDescription as \"fldPrivilegeDescription\", C.fldType, C.fldToolTip ";
                mstrSqlStatement += "FROM tblRoles A, tblPrivilegesRoles B , tblPrivileges C ";
                // The conditions on the WHERE line act as inner joins, with roles joined to links
                // and links joined to privileges, and then filter on the requested role.
                mstrSqlStatement = mstrSqlStatement + "WHERE A.fldID=B.fldRoleID AND B.fldPrivilegeID=C.fldID AND B.fldRoleID =" + intRoleId + "";
                mdtblReturnTable = dbSQL.ExecuteSQLStatement(mstrSqlStatement);
                return mdtblReturnTable;
            }
            catch (Exception ex)
            {
                LogItem objLogItem = new LogItem();
                objLogItem.Create("Error: DalSecurity.RoleRead(int, int). " + ex.Message, intActionUserId, LogType.Errors);
                objLogItem = null;
                return new DataTable();
            }
            finally
            {
                dbSQL.FinalizeConnection();
                dbSQL = null;
            }
        }

        /// <summary>
        /// Description: Este metodo se encarga de retonar la lista 
        /// de roles que existen en la base de datos.
        /// </summary>
        public DataTable RoleReadList(int intActionUserId)
        {
            // Returns every TBLROLES row. Exceptions are logged and produce an empty table.
            DbSQLFunctions dbSQL = new DbSQLFunctions();
            try
            {
                dbSQL.StartConnection();

                mstrSqlStatement = "SELECT * FROM TBLROLES";

                mdtblReturnTable = dbSQL.ExecuteSQLStatement(mstrSqlStatement);
                return mdtblReturnTable;
            }
            catch (Exception ex)
            {
                LogItem objLogItem = new LogItem();
                objLogItem.Create("Error: DalSecurity.RoleReadList(int). " + ex.Message, intActionUserId, LogType.Errors);
                objLogItem = null;
                return new DataTable();
            }
            finally
            {
                dbSQL.FinalizeConnection();
                dbSQL = null;
            }
        }
        #endregion
        #region "Role Create"
        /// <summary>
        /// Description: Este metodo se encarga de insertar el nuevo rol
        /// a la base de datos.
        /// </summary>
        public int RoleCreate(string strRoleName, IList<int> intPrivilegeIds, int intActionUserId)
        {
            // Creates a role, then links its privileges, and returns the new role id, or 0 if an
            // exception occurs. The role insert and the link inserts run as separate steps.
            IList<string> SqlStatements = new List<string>();
            LogItem objLogItem = new LogItem();
            DbSQLFunctions dbSQL = new DbSQLFunctions();
            try
            {
                dbSQL.StartConnection();

                mstrSqlStatement = "INSERT INTO tblRoles (fldDescription) ";
                mstrSqlStatement = mstrSqlStatement + "VALUES ('" + EscapeSql(strRoleName) + "')";
                // The insert is run through ExecuteScalar. Its result is discarded, because the
                // next statement overwrites mintResponse.
                mintResponse = Convert.ToInt32(dbSQL.ExecuteScalar(mstrSqlStatement));

                mstrSqlStatement = "SELECT @@IDENTITY";
                // Reads the new role id from @@IDENTITY, which relies on the same connection
                // session as the insert.
                mintResponse = Convert.ToInt32(dbSQL.ExecuteScalar(mstrSqlStatement));

                if (mintResponse > 0)
                {
                    // Builds one insert per privilege id. For role 7 with ids [2, 4], it produces
                    // (7,2) and (7,4). Duplicate ids produce duplicate insert statements.
                    foreach (int intPrivilegeId in intPrivilegeIds)
                    {
                        mstrSqlStatement = "INSERT INTO TBLPRIVILEGESROLES (FLDROLEID, FLDPRIVILEGEID) VALUES (" + mintResponse + "," + intPrivilegeId + " ) ";
                        SqlStatements.Add(mstrSqlStatement);
                    }
                    // All link inserts are sent as one list to ExecuteTransaction.
                    mblnResponse = dbSQL.ExecuteTransaction(SqlStatements);

                    if (!mblnResponse)
                    {
                        // If the link batch fails, the role row just inserted is removed with a
                        // separate non-transactional delete.
                        mstrSqlStatement = "DELETE FROM TBLROLES WHERE FLDID=" + mintResponse + "";
                        dbSQL.ExecuteNonQuery(mstrSqlStatement);
                    }
                    return mintResponse;
                }
                else
                {
                    return mintResponse;
                }
            }
            catch (Exception ex)
            {
                objLogItem.Create("Error: DalSecurity.RoleCreate(string, List<int>, int). " + ex.Message, intActionUserId, LogType.Errors);
                objLogItem = null;
                return 0;
            }
            finally
            {
                dbSQL.FinalizeConnection();
                dbSQL = null;
            }
        }
        #endregion
        #region "Role Update"
        /// <summary>
        /// Description: Este metodo se encarga de remplazar o actualizar 
        /// la informacion de un rol en la base de datos.
        /// </summary>
        public Response RoleUpdate(int intRoleId, string strRoleName, IList<int> intPrivilegeIds, int intActionUserId)
        {
            // Replaces a role's name and its whole privilege set by queuing a delete of every
            // existing link, the new link inserts, and the rename. All of them go to
            // ExecuteTransaction as one list.
            IList<string> SqlStatements = new List<string>();
            LogItem objLogItem = new LogItem();
            DbSQLFunctions dbSQL = new DbSQLFunctions();
            try
            {
                dbSQL.StartConnection();

                // Goes first in the list, so the old links are cleared before the new ones are
                // inserted. Reversing the order would delete the links just added. An empty
                // intPrivilegeIds leaves the role with no privileges, after which RoleRead returns
                // no rows for it.
                mstrSqlStatement = "DELETE FROM TBLPRIVILEGESROLES WHERE FLDROLEID=" + intRoleId + "";
                SqlStatements.Add(mstrSqlStatement);

                foreach (int intPrivilegeId in intPrivilegeIds)
                {
                    // One insert per requested privilege, using the existing role id.
                    mstrSqlStatement = "INSERT INTO TBLPRIVILEGESROLES (FLDROLEID, FLDPRIVILEGEID) VALUES (" + intRoleId + "," + intPrivilegeId + ")";
                    SqlStatements.Add(mstrSqlStatement);
                }

                // The new role name is escaped and quoted before being written to FLDDESCRIPTION.
                mstrSqlStatement = "UPDATE TBLROLES SET FLDDESCRIPTION='" + EscapeSql(strRoleName) + "' ";
                mstrSqlStatement = mstrSqlStatement + " WHERE FLDID=" + intRoleId.ToString() + " ";
                SqlStatements.Add(mstrSqlStatement);
                mblnResponse = dbSQL.ExecuteTransaction(SqlStatements);
                mblnResponse = dbSQL.ExecuteTransaction(SqlStatements);
                if (mblnResponse)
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
                objLogItem.Create("Error: DalSecurity.RoleUpdate(int, string, List<int>, int). " + ex.Message, intActionUserId, LogType.Errors);
                objLogItem = null;
                return Response.Failure;
            }
            finally
            {
                dbSQL.FinalizeConnection();
                dbSQL = null;
            }
        }
        #endregion
        #region "Role Delete"
        /// <summary>
        /// Description: Este metodo se encarga de eliminar un rol de la base de datos
        /// </summary>
        public Response RoleDelete(int intRoleId, int intActionUserId)
        {
            // Deletes a role only when no user in tblUsers has it, including users marked 'D'.
            // Otherwise nothing is deleted, an attempt entry is logged, and Failure is returned.
            DbSQLFunctions dbSQL = new DbSQLFunctions();
            IList<string> SqlStatements = new List<string>();
            LogItem objLogItem = new LogItem();
            try
            {
                dbSQL.StartConnection();

                string strSqlStatement;
                DataTable dttbl = new DataTable();

                // The user check runs as its own query before any delete is queued, outside the
                // later transaction.
                strSqlStatement = "SELECT fldID FROM tblUsers WHERE fldRoleID =" + intRoleId;
                dttbl = dbSQL.ExecuteSQLStatement(strSqlStatement);

                if (dttbl.Rows.Count == 0)
                {
                    // Link rows are removed before the role row in the same list, so no
                    // TBLPRIVILEGESROLES row is left pointing at a deleted role.
                    mstrSqlStatement = "DELETE FROM TBLPRIVILEGESROLES WHERE FLDROLEID=" + intRoleId + "";
                    SqlStatements.Add(mstrSqlStatement);
                    mstrSqlStatement = "DELETE FROM TBLROLES WHERE FLDID=" + intRoleId + "";
                    SqlStatements.Add(mstrSqlStatement);
                    mblnResponse = dbSQL.ExecuteTransaction(SqlStatements);
                    if (mblnResponse)
                    {
                        return Response.Success;
                    }
                    else
                    {
                        return Response.Failure;
                    }
                }
                else
                {
                    // With users assigned, the only queued statement is a log entry recording the
                    // attempt. Failure is returned regardless of the transaction's result.
                    SqlStatements.Add(objLogItem.SqlCreate("Error: Tried to Delete Role " + intRoleId +
                        " which has assigned users.", intActionUserId, LogType.Application));
                    mblnResponse = dbSQL.ExecuteTransaction(SqlStatements);
                    return Response.Failure;
                }
            }
            catch (Exception ex)
            {
                objLogItem.Create("Error: DalSecurity.RoleDelete(int, int). " + ex.Message, intActionUserId, LogType.Errors);
                return Response.Failure;
            }
            finally
            {
                dbSQL.FinalizeConnection();
                dbSQL = null;
                objLogItem = null;
            }
        }
        #endregion
        #endregion

        #region "Logs"
        #region "Log Create"
        /// <summary>
        /// Description: Este metodo inserta un log nuevo a la base de datos con todos sus parametros
        /// </summary>
        public Response CreateLog(string strMessage, int intActionUserID, LogType logType)
        {
            // Writes one tblLogs row with the message, the acting user, the current time in "s"
            // format, and the log type as its integer value. It returns Success when at least one
            // row is affected. Exceptions return Failure and nothing else is recorded.
            DbSQLFunctions dbSQL = new DbSQLFunctions();
            try
            {
                dbSQL.StartConnection();
                mstrSqlStatement = "INSERT INTO tblLogs (fldMessage, fldActionUserId, fldDateTime, fldType) ";
                mstrSqlStatement = mstrSqlStatement + "VALUES ('" + EscapeSql(strMessage) + "', ";
                mstrSqlStatement = mstrSqlStatement + intActionUserID + ", '" + DateTime.Now.ToString("s") + "', ";
                // The LogType enum is stored as its underlying integer.
                mstrSqlStatement = mstrSqlStatement + Convert.ToInt32(logType) + ") ";
                mintResponse = dbSQL.ExecuteNonQuery(mstrSqlStatement);
                if (mintResponse != 0)
                {
                    return Response.Success;
                }
                else
                {
                    return Response.Failure;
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
        }

        /// <summary>
        /// Description: Este metodo es una sobrecarga del metodo CreateLog
        /// </summary>
        public Response CreateLog(string strMessage, LogType logType)
        {
            // Same as the overload above, but fldActionUserId is left out of the column list. The
            // table fills that column the way it fills any unlisted column.
            DbSQLFunctions dbSQL = new DbSQLFunctions();
            try
            {
                dbSQL.StartConnection();
                mstrSqlStatement = "INSERT INTO tblLogs (fldMessage, fldDateTime, fldType) ";
                mstrSqlStatement = mstrSqlStatement + "VALUES ('" + EscapeSql(strMessage) + "', '" + DateTime.Now.ToString("s") + "', ";
                mstrSqlStatement = mstrSqlStatement + Convert.ToInt32(logType) + ") ";
                mintResponse = dbSQL.ExecuteNonQuery(mstrSqlStatement);
                if (mintResponse != 0)
                {
                    return Response.Success;
                }
                else
                {
                    return Response.Failure;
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
        }
        #endregion
        #endregion

        #region "Sql Text"
        /// <summary>
        /// Doubles each single quote so the value stays inside the quoted SQL literal it is placed
        /// in. For example, It's becomes It''s. A null input returns null, which the callers'
        /// concatenation turns into empty text, giving ''.
        /// </summary>
        private static string EscapeSql(string strValue)
        {
            return strValue == null ? null : strValue.Replace("'", "''");
        }
        #endregion

        #region "To String"
        /// <summary>
        /// Returns the fixed class name, not any state of the instance.
        /// </summary>
        public override String ToString()
        {
            return "DalSecurity";
        }
        #endregion
    }
}
