/*
 * Integration tests for the data layer beneath the domain classes. DbSQLFunctions must be opened
 * with StartConnection before it runs statements and closed with FinalizeConnection; these tests
 * check that order, transaction rollback and the messages of thrown errors. LogTests check that
 * LogItem writes rows to tblLogs with or without a user, and that SqlCreate yields SQL that runs
 * inside ExecuteTransaction. MunicipalityTests insert rows directly through Db and read them back
 * through Municipalities and DalGardeTro.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Threading;
using GardeTro.Common;
using GardeTro.DAL;
using GardeTro.DAL.Connection;
using GardeTro.Log;
using Xunit;

namespace GardeTro.Tests
{
    public class ConnectionTests
    {
        [Fact]
        public void QueryScalarAndNonQueryRunOnTheOpenConnection()
        {
            string strName = Db.Unique("Culebra");
            DbSQLFunctions db = new DbSQLFunctions();
            db.StartConnection();

            // ExecuteNonQuery returns the affected row count, 1 for this single insert;
            // ExecuteScalar then fetches the new row's ID.
            Assert.Equal(1, db.ExecuteNonQuery("INSERT INTO Municipalities (Name) VALUES ('" + strName + "')"));
            int intId = Convert.ToInt32(db.ExecuteScalar("SELECT ID FROM Municipalities WHERE Name = '" + strName + "'"));
            DataTable table = db.ExecuteSQLStatement("SELECT ID, Name FROM Municipalities WHERE ID = " + intId);
            db.FinalizeConnection();

            Assert.Equal(strName, table.Rows.Cast<DataRow>().Single()["Name"]);
            // After FinalizeConnection, VerifyConnection reports the connection as not open.
            Assert.False(db.VerifyConnection());
        }

        [Fact]
        public void TransactionWithAFailingStatementWritesNothing()
        {
            string strName = Db.Unique("Vieques");
            DbSQLFunctions db = new DbSQLFunctions();
            db.StartConnection();

            // The second statement targets a table that does not exist. ExecuteTransaction returns
            // false, and the first insert is not kept, as the count of 0 below shows.
            bool blnDone = db.ExecuteTransaction(new List<string> { "INSERT INTO Municipalities (Name) VALUES ('" + strName + "')", "INSERT INTO NoSuchTable (Name) VALUES ('x')" });
            db.FinalizeConnection();

            Assert.False(blnDone);
            Assert.Equal(0, Db.Query("SELECT * FROM Municipalities WHERE Name = '" + strName + "'").Rows.Count);
        }

        [Fact]
        public void FailingOrClosedStatementsThrowWithTheirMessage()
        {
            DbSQLFunctions db = new DbSQLFunctions();

            // Before StartConnection, a call throws ApplicationException saying the connection is
            // closed.
            Assert.Contains("Connection is Closed", Assert.Throws<ApplicationException>(() => db.ExecuteScalar("SELECT 1")).Message);
            db.StartConnection();
            // A failing statement's ApplicationException names the method and carries the
            // database's message, which names the table. The connection is closed afterwards.
            Exception error = Assert.Throws<ApplicationException>(() => db.ExecuteSQLStatement("SELECT * FROM NoSuchTable"));
            Assert.Contains("DbSQLFunctions.ExecuteSQLStatement", error.Message);
            Assert.Contains("NoSuchTable", error.Message);
            Assert.False(db.VerifyConnection());
        }
    }

    public class LogTests
    {
        [Fact]
        public void LogEntriesAreWrittenWithAndWithoutAUser()
        {
            string strWith = Db.Unique("with user"), strWithout = Db.Unique("without user");

            // Create with a user id stores it in fldActionUserId; the overload without one stores
            // NULL.
            Assert.Equal(Response.Success, new LogItem().Create(strWith, 42, LogType.Errors));
            Assert.Equal(Response.Success, new LogItem().Create(strWithout, LogType.Application));

            DataRow with = Db.Query("SELECT * FROM tblLogs WHERE fldMessage = '" + strWith + "'").Rows[0];
            DataRow without = Db.Query("SELECT * FROM tblLogs WHERE fldMessage = '" + strWithout + "'").Rows[0];
            Assert.Equal(42, with["fldActionUserId"]);
            Assert.Equal((int)LogType.Errors, with["fldType"]);
            // fldDateTime must fall within the last five minutes, which shows it is set at insert
            // time.
            Assert.True((DateTime)with["fldDateTime"] > DateTime.Now.AddMinutes(-5));
            Assert.Equal(DBNull.Value, without["fldActionUserId"]);
            Assert.Equal((int)LogType.Application, without["fldType"]);
        }

        [Fact]
        public void SqlCreateRunsInsideATransaction()
        {
            // The apostrophe checks that SqlCreate's statement still runs with a quote inside the
            // message; the lookup below doubles it for its own literal.
            string strMessage = Db.Unique("it's logged");
            DbSQLFunctions db = new DbSQLFunctions();
            db.StartConnection();
            // The culture is swapped only around SqlCreate and then restored. The SQL text is
            // built under a day-first culture, and the recent timestamp checked below shows its
            // date is still read correctly.
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE"); // day first: 11.12.2026
            string strInsert = new LogItem().SqlCreate(strMessage, 7, LogType.Users);
            Thread.CurrentThread.CurrentCulture = culture;

            Assert.True(db.ExecuteTransaction(new List<string> { strInsert }));
            db.FinalizeConnection();

            DataRow row = Db.Query("SELECT * FROM tblLogs WHERE fldMessage = '" + strMessage.Replace("'", "''") + "'").Rows[0];
            Assert.Equal(7, row["fldActionUserId"]);
            Assert.Equal((int)LogType.Users, row["fldType"]);
            Assert.True((DateTime)row["fldDateTime"] > DateTime.Now.AddMinutes(-5));
        }
    }

    public class MunicipalityTests
    {
        [Fact]
        public void MunicipalityIsReadAndListed()
        {
            string strName = Db.Unique("Rincon");
            int intId = Db.Insert("INSERT INTO Municipalities (Name) VALUES ('" + strName + "')");

            Municipalities read = new Municipalities();
            Assert.Equal(Response.Success, read.Read(intId, 1));
            Assert.Equal(strName, read.Name);
            Assert.Equal(strName, Municipalities.ReturnList(1).Single(m => m.Id == intId).Name);
            // Read of id -1 returns Failure.
            Assert.Equal(Response.Failure, new Municipalities().Read(-1, 1));
        }

        [Fact]
        public void DalReadsTheMunicipalitiesOfACoop()
        {
            // A random coop id from 100000 to 899999 keeps this test's link row apart from others,
            // so Single finds just one municipality.
            int intCoop = new Random().Next(100000, 900000);
            string strName = Db.Unique("Culebra");
            int intId = Db.Insert("INSERT INTO Municipalities (Name) VALUES ('" + strName + "')");
            Db.Execute("INSERT INTO Coops_Municipalities (IDCoop, IDMunicipality) VALUES (" + intCoop + ", " + intId + ")");

            // MunicipalitiesByCoopRead returns the municipality under the columns MunicipalityID
            // and MunicipalityName.
            DataRow row = new DalGardeTro().MunicipalitiesByCoopRead(intCoop, 1).Rows.Cast<DataRow>().Single();

            Assert.Equal(intId, row["MunicipalityID"]);
            Assert.Equal(strName, row["MunicipalityName"]);
        }
    }
}
