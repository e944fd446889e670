using System;
using System.Data;
using GardeTro.DAL.Connection;

namespace GardeTro.Tests
{
    // Unique names, so that tests running in parallel never meet; and direct SQL through the project's own
    // connection layer, only to set up rows the code cannot create, or to check what the code wrote.
    static class Db
    {
        public static string Unique(string strPrefix)
        {
            // The result is the prefix, a space and the first 12 of the 32 hex digits of a new
            // GUID.
            return strPrefix + " " + Guid.NewGuid().ToString("N").Substring(0, 12);
        }

        public static DataTable Query(string strSQL)
        {
            DbSQLFunctions db = new DbSQLFunctions();
            db.StartConnection();
            // The finally closes the connection even when the statement throws.
            try { return db.ExecuteSQLStatement(strSQL); }
            finally { db.FinalizeConnection(); }
        }

        public static int Execute(string strSQL)
        {
            DbSQLFunctions db = new DbSQLFunctions();
            db.StartConnection();
            try { return db.ExecuteNonQuery(strSQL); }
            finally { db.FinalizeConnection(); }
        }

        // Inserts one row and returns its identity.
        public static int Insert(string strSQL)
        {
            DbSQLFunctions db = new DbSQLFunctions();
            db.StartConnection();
            // SCOPE_IDENTITY runs in the same batch, so it reads the identity of this insert. It
            // returns a numeric value, hence Convert.ToInt32.
            try { return Convert.ToInt32(db.ExecuteScalar(strSQL + " SELECT SCOPE_IDENTITY()")); }
            finally { db.FinalizeConnection(); }
        }
    }
}
