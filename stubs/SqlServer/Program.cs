// Stand-in for Microsoft SQL Server, for this project only (GardeTro's tests and example): it speaks as much
// of SQL Server's wire protocol (TDS 7.4) as the project's code uses through System.Data.SqlClient, on
// 127.0.0.1 only, and hands the storage and the SQL work to SQLite, turning the project's T-SQL into SQLite's.
// Usage: dotnet SqlServer.dll [port (14330)] [database file (GardeTro.db)] [schema (src/App_Data/GardeTro.sql)]
using System.Net;
using System.Net.Sockets;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn;

static class Program
{
    static void Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : 14330;
        string database = Path.GetFullPath(args.Length > 1 ? args[1] : "GardeTro.db");
        string schema = args.Length > 2 ? args[2] : Path.Combine("src", "App_Data", "GardeTro.sql");

        if (!File.Exists(database)) CreateDatabase(database, schema);

        var listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Console.WriteLine("SQL Server stand-in listening on 127.0.0.1:" + port + ", data in " + database);
        while (true)
        {
            TcpClient client = listener.AcceptTcpClient();
            client.NoDelay = true;
            new Thread(() =>
            {
                try { new Session(client, database).Run(); }
                catch (Exception e) { Console.Error.WriteLine("connection ended: " + e.Message); }
                finally { client.Dispose(); }
            }) { IsBackground = true }.Start();
        }
    }

    public static SqliteConnection Open(string database)
    {
        var connection = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = database, DefaultTimeout = 60, Pooling = false }.ToString());
        connection.Open();
        return connection;
    }

    // A new database file gets the schema, run through the stand-in's own T-SQL handling.
    static void CreateDatabase(string database, string schema)
    {
        using (SqliteConnection connection = Open(database))
        using (SqliteCommand wal = connection.CreateCommand())
        {
            wal.CommandText = "PRAGMA journal_mode=WAL";
            wal.ExecuteNonQuery();
        }
        using var session = new Session(null, database);
        if (!session.RunBatch(new TdsWriter(), File.ReadAllText(schema), new Dictionary<string, object>(), 0xFD))
            throw new InvalidOperationException("The schema " + schema + " failed to run.");
    }
}
