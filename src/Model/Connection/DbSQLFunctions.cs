/*
 * Wraps one SqlConnection per instance, chosen from the web configuration's named connection
 * strings, and runs SQL text, stored procedures, scalar queries and multi-statement transactions
 * over it. The constructors only build the connection, so a caller must call StartConnection
 * before any execute method; each one checks VerifyConnection and fails when the connection is not
 * open. Each single-command method replaces the shared mcmdSQL field, and the one-argument
 * AddParameters writes to whatever that field holds, so it must run after the assignment. On an
 * error the single-command methods close the connection through FinalizeConnection and rethrow an
 * ApplicationException that carries only the inner message. The transaction methods roll back
 * instead and return false.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.Configuration;

using GardeTro.Log;

using System.Collections;
 
namespace GardeTro.DAL.Connection
{
    /// <summary>
    /// Every execute method overwrites mcmdSQL, and all of them share the one mconSQL, so an
    /// instance runs one command at a time on a single connection.
    /// </summary>
    public class DbSQLFunctions
    {
        /// <summary>
        /// Created closed by the constructors. It is opened by StartConnection and closed by
        /// FinalizeConnection, by a failing single-command method, or when a reader returned by
        /// ExecuteSQLStatementReader is closed.
        /// </summary>
        private SqlConnection mconSQL;
        /// <summary>
        /// Holds the command of the most recent single-command call; the one-argument AddParameters
        /// adds its parameters to whichever command this holds at the time.
        /// </summary>
        private SqlCommand mcmdSQL;

        // Constructors
        public DbSQLFunctions()
        {
            // Same as ConnectionType.ConnectionOne. The ConnectionStrings indexer returns null for
            // a name missing from configuration, so a missing entry fails here with a
            // NullReferenceException.
            mconSQL = new SqlConnection(WebConfigurationManager.ConnectionStrings["connOne"].ConnectionString);
        }
        public DbSQLFunctions(ConnectionType connectionType)
        {
            // Maps each ConnectionType value to the connection string with the matching ordinal
            // name, e.g. ConnectionTen to connTen; any other value falls back to connOne.
            switch (connectionType) 
            {
                case ConnectionType.ConnectionOne:
                    mconSQL = new SqlConnection(WebConfigurationManager.ConnectionStrings["connOne"].ConnectionString);
                    break;
                case ConnectionType.ConnectionTwo:
                    mconSQL = new SqlConnection(WebConfigurationManager.ConnectionStrings["connTwo"].ConnectionString);
                    break;
                case ConnectionType.ConnectionThree:
                    mconSQL = new SqlConnection(WebConfigurationManager.ConnectionStrings["connThree"].ConnectionString);
                    break;
                case ConnectionType.ConnectionFour:
                    mconSQL = new SqlConnection(WebConfigurationManager.ConnectionStrings["connFour"].ConnectionString);
                    break;
                case ConnectionType.ConnectionFive:
                    mconSQL = new SqlConnection(WebConfigurationManager.ConnectionStrings["connFive"].ConnectionString);
                    break;
                case ConnectionType.ConnectionSix:
                    mconSQL = new SqlConnection(WebConfigurationManager.ConnectionStrings["connSix"].ConnectionString);
                    break;
                case ConnectionType.ConnectionSeven:
                    mconSQL = new SqlConnection(WebConfigurationManager.ConnectionStrings["connSeven"].ConnectionString);
                    break;
                case ConnectionType.ConnectionEight:
                    mconSQL = new SqlConnection(WebConfigurationManager.ConnectionStrings["connEight"].ConnectionString);
                    break;
                case ConnectionType.ConnectionNine:
                    mconSQL = new SqlConnection(WebConfigurationManager.ConnectionStrings["connNine"].ConnectionString);
                    break;
                case ConnectionType.ConnectionTen:
                    mconSQL = new SqlConnection(WebConfigurationManager.ConnectionStrings["connTen"].ConnectionString);
                    break;
                default:
                    mconSQL = new SqlConnection(WebConfigurationManager.ConnectionStrings["connOne"].ConnectionString);
                    break;
            }
        }

        // Starts the connection 
        public void StartConnection()
        {
            // Must be called before any execute method. SqlConnection.Open throws
            // InvalidOperationException if the connection is already open.
            mconSQL.Open();
        }
        // Performs a query and returns a SQL Data Reader.  
        protected SqlDataReader ExecuteSQLStatementReader(string sqlString)
        {
            mcmdSQL = new SqlCommand(sqlString, mconSQL);

            try
            {
                // The closed-connection exception from the else branch is itself caught below, so
                // the caller sees "Error: DbSQLFunctions.ExecuteSQLStatementReader. Connection is
                // Closed. ".
                if (VerifyConnection() == true)
                {
                    // CloseConnection ties the connection's lifetime to the reader. Closing the
                    // returned reader also closes mconSQL, so later calls on this instance need
                    // StartConnection again.
                    return mcmdSQL.ExecuteReader(CommandBehavior.CloseConnection);
                }
                else
                {
                    throw new ApplicationException("Connection is Closed. ");
                }
            }
            catch (Exception e)
            {
                FinalizeConnection();
                // Only e.Message is kept; the original exception and its stack trace are not
                // attached as an inner exception.
                throw new ApplicationException("Error: DbSQLFunctions.ExecuteSQLStatementReader. " + e.Message);
            }
        }
        // Performs a query and returns a DataTable  
        public DataTable ExecuteSQLStatement(string strSQL)
        {
            DataTable dtbl = new DataTable();
            mcmdSQL = new SqlCommand(strSQL, mconSQL);

            try
            {
                if (VerifyConnection() == true)
                {
                    // Load reads the result set into the table, so the rows stay usable after the
                    // connection closes. The connection itself stays open for further calls.
                    dtbl.Load(mcmdSQL.ExecuteReader());
                    return dtbl;
                }
                else
                {
                    throw new ApplicationException("Connection is Closed. ");
                }
            }
            catch (Exception e)
            {
                FinalizeConnection();
                throw new ApplicationException("Error: DbSQLFunctions.ExecuteSQLStatement. " + e.Message);
            }
        }
        // Performs a non-query sql (INSERT INTO, UPDATE, DELETE). Returns the number of rows affected by the sql statement. 
        public int ExecuteNonQuery(string strSQL)
        {
            mcmdSQL = new SqlCommand(strSQL, mconSQL);

            try
            {
                if (VerifyConnection() == true)
                {
                    // Returns the number of rows affected. SqlClient reports -1 for statements
                    // that report no row count, such as DDL or statements run with NOCOUNT on.
                    return mcmdSQL.ExecuteNonQuery();
                }
                else
                {
                    throw new ApplicationException("Connection is Closed. ");
                }
            }
            catch (Exception e)
            {
                FinalizeConnection();
                throw new ApplicationException("Error: DbSQLFunctions.ExecuteNonQuery. " + e.Message);
            }
        }

        // Performs a query for a specified stored procedure and returns a DataTable  
        public DataTable ExecuteSQLStatementSP(string spName, IList<SpParameter> SpParameters)
        {
            DataTable dtbl = new DataTable();
            mcmdSQL = new SqlCommand(spName, mconSQL);
            // With StoredProcedure, the command text is only the procedure name; the arguments
            // come from the parameters added below.
            mcmdSQL.CommandType = System.Data.CommandType.StoredProcedure;

            try
            {
                if (VerifyConnection() == true)
                {
                    // An empty list runs the procedure with no arguments. A null list throws here
                    // and is wrapped by the catch like any other error.
                    if (SpParameters.Count > 0)
                    {
                        AddParameters(SpParameters);
                    }
                    dtbl.Load(mcmdSQL.ExecuteReader());
                    return dtbl;
                }
                else
                {
                    throw new ApplicationException("Connection is Closed. ");
                }
            }
            catch (Exception e)
            {
                FinalizeConnection();
                throw new ApplicationException("Error: DbSQLFunctions.ExecuteSQLStatementSP. " + e.Message);
            }
        }
        // Performs a parameterized non-query sql (INSERT INTO, UPDATE, DELETE). Returns >0 if the sql statement was succesfull. 
        public int ExecuteNonQuerySP(string strSPName)
        {
            // This overload sends no parameters, so it suits procedures that take none or rely on
            // their parameter defaults.
            mcmdSQL = new SqlCommand(strSPName, mconSQL);
            mcmdSQL.CommandType = System.Data.CommandType.StoredProcedure;

            try
            {
                if (VerifyConnection() == true)
                {
                    return mcmdSQL.ExecuteNonQuery();
                }
                else
                {
                    throw new ApplicationException("Connection is Closed. ");
                }
            }
            catch (Exception e)
            {
                FinalizeConnection();
                throw new ApplicationException("Error: DbSQLFunctions.ExecuteNonQuery. " + e.Message);
            }
        }
        // Performs a parameterized non-query sql (INSERT INTO, UPDATE, DELETE). Returns >0 if the sql statement was succesfull.  
        public int ExecuteNonQuerySP(string strSPName, IList<SpParameter> SpParameters)
        {
            mcmdSQL = new SqlCommand(strSPName, mconSQL);
            mcmdSQL.CommandType = System.Data.CommandType.StoredProcedure;

            try
            {
                if (VerifyConnection() == true)
                {
                    if (SpParameters.Count > 0)
                    {
                        AddParameters(SpParameters);
                    }
                    return mcmdSQL.ExecuteNonQuery();
                }
                else
                {
                    throw new ApplicationException("Connection is Closed. ");
                }
            }
            catch (Exception e)
            {
                FinalizeConnection();
                throw new ApplicationException("Error: DbSQLFunctions.ExecuteNonQuerySP. " + e.Message);
            }
        }
        // Performs a scalar query. Returns an object. 
        public object ExecuteScalar(string strSQL)
        {
            mcmdSQL = new SqlCommand(strSQL, mconSQL);
            object objValue;

            try
            {
                if (VerifyConnection() == true)
                {
                    // ExecuteScalar returns the first column of the first row. It returns null
                    // when the result set is empty and DBNull.Value when that cell is NULL, so
                    // callers must check both before casting.
                    objValue = mcmdSQL.ExecuteScalar();
                    return objValue;
                }
                else
                {
                    throw new ApplicationException("Connection is Closed. ");
                }
            }
            catch (Exception e)
            {
                FinalizeConnection();
                throw new ApplicationException("Error: DbSQLFunctions.ExecuteScalar. " + e.Message);
            }
            finally
            {
                objValue = null;
            }
        }
        // Performs a scalar query for a stored procedure. Returns an object. 
        public object ExecuteScalarSP(string strSQL, IList<SpParameter> SpParameters)
        {
            mcmdSQL = new SqlCommand(strSQL, mconSQL);
            mcmdSQL.CommandType = System.Data.CommandType.StoredProcedure;
            object objValue;

            try
            {
                if (VerifyConnection() == true)
                {
                    if (SpParameters.Count > 0)
                    {
                        AddParameters(SpParameters);
                    }
                    // Parameters were added before this call, so the procedure sees them. The same
                    // null and DBNull results as ExecuteScalar apply here.
                    objValue = mcmdSQL.ExecuteScalar();
                    return objValue;
                }
                else
                {
                    throw new ApplicationException("Connection is Closed. ");
                }
            }
            catch (Exception e)
            {
                FinalizeConnection();
                throw new ApplicationException("Error: DbSQLFunctions.ExecuteScalarSP. " + e.Message);
            }
            finally
            {
                objValue = null;
            }
        }

        // Performs a sql transaction. 
        public bool ExecuteTransaction(IList<string> strSQLs)
        {
            // One command object is reused for every statement; only its CommandText changes
            // between iterations.
            SqlCommand cmdSQLServer = new SqlCommand();
            SqlTransaction trnSQLTransaction = null;

            try
            {
                if (VerifyConnection() == true)
                {
                    // BeginTransaction needs an open connection, which the check above guarantees.
                    // ReadCommitted lets these statements see only committed data from other
                    // sessions.
                    trnSQLTransaction = mconSQL.BeginTransaction(IsolationLevel.ReadCommitted);
                    cmdSQLServer.Connection = mconSQL;
                    // SqlClient refuses to run a command on a connection with a pending local
                    // transaction unless the command's Transaction property is set to that
                    // transaction.
                    cmdSQLServer.Transaction = trnSQLTransaction;
                    // Statements run in list order, and the first one that throws skips the rest
                    // and goes to the rollback. An empty list commits an empty transaction and
                    // returns true.
                    foreach (string strSqlString in strSQLs)
                    {
                        cmdSQLServer.CommandText = strSqlString;
                        cmdSQLServer.ExecuteNonQuery();
                    }
                    trnSQLTransaction.Commit();
                    return true;
                }
                else
                {
                    throw new ApplicationException("Connection is Closed. ");
                }
            }
            catch (Exception)
            {
                // trnSQLTransaction is still null when the connection was not open, so nothing is
                // rolled back and the method just returns false. Errors are neither rethrown nor
                // logged, so false is the only signal, and the connection stays open.
                if (trnSQLTransaction != null)
                {
                    trnSQLTransaction.Rollback();
                }
                return false;
            }
        }
        // Performs a sql transaction with stored procedures. 
        public bool ExecuteTransactionSP(IList<SpCollection> SpCollections)
        {
            SqlCommand cmdSQLServer = new SqlCommand();
            SqlTransaction trnSQLTransaction = null;

            try
            {
                if (VerifyConnection() == true)
                {
                    trnSQLTransaction = mconSQL.BeginTransaction(IsolationLevel.ReadCommitted);
                    cmdSQLServer.Connection = mconSQL;
                    cmdSQLServer.Transaction = trnSQLTransaction;
                    foreach (SpCollection spThis in SpCollections)
                    {
                        // A fresh command is built for each procedure and bound to the
                        // transaction, so parameters from one procedure never carry over to the
                        // next.
                        cmdSQLServer = new SqlCommand(spThis.SpName, mconSQL, trnSQLTransaction);
                        cmdSQLServer.CommandType = CommandType.StoredProcedure;
                        if (spThis.SpParameters.Count > 0)
                        {
                            // Uses the two-argument overload so the parameters land on this
                            // transaction command rather than on mcmdSQL.
                            AddParameters(spThis.SpParameters, cmdSQLServer);
                        }
                        cmdSQLServer.ExecuteNonQuery();
                    }
                    trnSQLTransaction.Commit();
                    return true;
                }
                else
                {
                    throw new ApplicationException("Connection is Closed. ");
                }
            }
            catch
            {
                if (trnSQLTransaction != null)
                {
                    trnSQLTransaction.Rollback();
                }
                // This version also closes the connection after a failure, so the caller must call
                // StartConnection again before reusing the instance.
                FinalizeConnection();
                return false;
            }
        }

        // Used to add parameters to a sql statement. 
        private void AddParameters(IList<SpParameter> SpParameters)
        {
            {
                if (SpParameters.Count > 0)
                    foreach (SpParameter SpParameterThis in SpParameters)
                    {
                        // AddWithValue infers the SQL type from the runtime type of
                        // ParameterValue. A C# null value makes SqlClient treat the parameter as
                        // not supplied, while DBNull.Value sends SQL NULL.
                        mcmdSQL.Parameters.AddWithValue(SpParameterThis.Parameter, SpParameterThis.ParameterValue);
                    }
            }
        }
        // Used to add parameters to a stored procedure for use with uncommited transactions. 
        private void AddParameters(IList<SpParameter> SpParameters, SqlCommand cmdSQLServer)
        {
            {
                if (SpParameters.Count > 0)
                    foreach (SpParameter SpParameterThis in SpParameters)
                    {
                        // Same mapping as the overload above, but onto the given command so it
                        // joins that command's transaction.
                        cmdSQLServer.Parameters.AddWithValue(SpParameterThis.Parameter, SpParameterThis.ParameterValue);
                    }
            }
        }

        // Finalize the database connection state
        public void FinalizeConnection()
        {
            // Closes only an open connection, so calling it again, or after a reader has already
            // closed the connection, does nothing.
            if (mconSQL.State == System.Data.ConnectionState.Open)
            {
                mconSQL.Close();
            }
        }
        // Verifies the connection is open. 
        public bool VerifyConnection()
        {
            // Only the Open state counts; Closed, Connecting or Broken all report false.
            if (mconSQL.State == System.Data.ConnectionState.Open)
            {
                return true;
            }
            return false;
        }
    }
}
