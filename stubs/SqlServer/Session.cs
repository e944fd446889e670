// Part of the SQL Server stand-in (see Program.cs): one client connection, its requests and its SQLite connection.
using System.Net.Sockets;
using System.Text;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn;

sealed class Session : IDisposable
{
    const int SelectCmd = 0xC1, InsertCmd = 0xC3, DeleteCmd = 0xC4, UpdateCmd = 0xC5;
    const int DoneMore = 0x01, DoneError = 0x02, DoneCount = 0x10;

    readonly NetworkStream mstream;
    readonly SqliteConnection mdb;
    int mintPacketSize = 4096;
    byte mbtePacketId;
    long mlngTransactionId;
    bool mblnInTransaction;
    object mobjLastIdentity; // @@IDENTITY: the last identity made on this connection

    public Session(TcpClient client, string strDatabase)
    {
        mstream = client?.GetStream();
        mdb = Program.Open(strDatabase);
    }

    public void Dispose() => mdb.Dispose();

    public void Run()
    {
        using (this)
        {
            while (ReadMessage(out int type, out int status, out byte[] payload))
            {
                var w = new TdsWriter();
                if ((status & 0x08) != 0) // reset of a pooled connection: no transaction stays open behind it
                {
                    if (mblnInTransaction) Execute("ROLLBACK", null);
                    mblnInTransaction = false;
                    w.EnvChange(18, new byte[] { 0 }, new byte[] { 0 });
                }
                switch (type)
                {
                    case 0x12: PreLogin(w); break;
                    // Any login is accepted here: the payload is read only for the packet size,
                    // and user name and password are never checked, unlike SQL Server, which
                    // authenticates them.
                    case 0x10: Login(w, payload); break;
                    case 0x01: Batch(w, payload); break;
                    case 0x03: Rpc(w, payload); break;
                    case 0x0E: TransactionRequest(w, payload); break;
                    case 0x06: w.Done(0xFD, 0x20, 0, 0); break;
                    default: w.Error("Unsupported request type " + type + "."); w.Done(0xFD, DoneError, 0, 0); break;
                }
                WriteMessage(w.ToArray());
            }
        }
    }

    bool ReadMessage(out int type, out int status, out byte[] payload)
    {
        var ms = new MemoryStream();
        type = status = 0;
        byte[] header = new byte[8];
        bool first = true;
        while (true)
        {
            if (!ReadExactly(header)) { payload = null; return false; }
            if (first) { type = header[0]; status = header[1]; first = false; }
            byte[] body = new byte[(header[2] << 8 | header[3]) - 8];
            if (!ReadExactly(body)) { payload = null; return false; }
            ms.Write(body);
            if ((header[1] & 0x01) != 0) break;
        }
        payload = ms.ToArray();
        return true;
    }

    bool ReadExactly(byte[] buffer)
    {
        try { mstream.ReadExactly(buffer); return true; }
        catch (Exception e) when (e is EndOfStreamException || e is IOException) { return false; }
    }

    void WriteMessage(byte[] data)
    {
        int chunk = mintPacketSize - 8, offset = 0;
        do
        {
            int len = Math.Min(chunk, data.Length - offset);
            byte[] header = { 0x04, (byte)(offset + len >= data.Length ? 0x01 : 0x00), (byte)((len + 8) >> 8), (byte)(len + 8), 0, 0, ++mbtePacketId, 0 };
            mstream.Write(header);
            mstream.Write(data, offset, len);
            offset += len;
        } while (offset < data.Length);
        mstream.Flush();
    }

    static void PreLogin(TdsWriter w)
    {
        // VERSION, ENCRYPTION (not supported: the session stays plain TCP), INSTOPT, THREADID, MARS
        byte[][] values = { new byte[] { 16, 0, 0x07, 0xD0, 0, 0 }, new byte[] { 0x02 }, new byte[] { 0 }, new byte[4], new byte[] { 0 } };
        int offset = values.Length * 5 + 1;
        for (int i = 0; i < values.Length; i++)
        {
            w.U8(i); w.U8(offset >> 8); w.U8(offset); w.U8(0); w.U8(values[i].Length);
            offset += values[i].Length;
        }
        w.U8(0xFF);
        foreach (byte[] v in values) w.Bytes(v);
    }

    void Login(TdsWriter w, byte[] payload)
    {
        int requested = (int)BitConverter.ToUInt32(payload, 8);
        w.EnvChange(1, TdsWriter.BVarCharBytes("GardeTro"), TdsWriter.BVarCharBytes("master"));
        w.EnvChange(7, TdsWriter.BVarByteBytes(TdsWriter.Collation), new byte[] { 0 });
        var ack = new TdsWriter();
        ack.U8(1); ack.Bytes(new byte[] { 0x74, 0x00, 0x00, 0x04 }); ack.BVarChar("Microsoft SQL Server"); ack.Bytes(new byte[] { 16, 0, 0x07, 0xD0 });
        w.U8(0xAD); w.U16(ack.Length); w.Bytes(ack.ToArray());
        if (requested >= 512 && requested <= 32767) mintPacketSize = requested;
        w.EnvChange(4, TdsWriter.BVarCharBytes(mintPacketSize.ToString()), TdsWriter.BVarCharBytes("4096"));
        w.Done(0xFD, 0, 0, 0);
    }

    void Batch(TdsWriter w, byte[] payload)
    {
        var r = new TdsReader(payload);
        r.SkipAllHeaders();
        string sql = Encoding.Unicode.GetString(payload, r.Pos, payload.Length - r.Pos);
        bool ok = RunBatch(w, sql, new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase), 0xFD);
        w.Done(0xFD, ok ? 0 : DoneError, 0, 0);
    }

    void Rpc(TdsWriter w, byte[] payload)
    {
        var r = new TdsReader(payload);
        r.SkipAllHeaders();
        int nameLength = r.U16();
        string proc = nameLength == 0xFFFF ? (r.U16() == 10 ? "sp_executesql" : "") : Encoding.Unicode.GetString(r.Bytes(nameLength * 2));
        r.U16(); // option flags
        var parameters = new List<KeyValuePair<string, object>>();
        while (!r.AtEnd)
        {
            int nameLen = r.U8();
            if (nameLen == 0x80 || nameLen == 0xFF) break; // next RPC of a batch: SqlClient sends one
            string name = Encoding.Unicode.GetString(r.Bytes(nameLen * 2));
            int flags = r.U8();
            object value = r.TypedValue();
            parameters.Add(new KeyValuePair<string, object>(name, (flags & 0x02) != 0 ? null : value));
        }
        // Only sp_executesql runs here; any other procedure name gets the not-found error that SQL
        // Server gives for a procedure that does not exist.
        if (!proc.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase) || parameters.Count == 0)
        {
            w.Error("Could not find stored procedure '" + proc + "'.");
            w.Done(0xFE, DoneError, 0, 0);
            return;
        }
        var variables = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        // The declared types in the second parameter are ignored here, so values keep the types
        // they arrived with, where SQL Server converts them to the declared types.
        foreach (var p in parameters.Skip(2)) variables[p.Key] = p.Value;
        bool ok = RunBatch(w, (string)parameters[0].Value, variables, 0xFF);
        w.U8(0x79); w.U32(ok ? 0u : 1u);
        w.Done(0xFE, ok ? 0 : DoneError, 0, 0);
    }

    void TransactionRequest(TdsWriter w, byte[] payload)
    {
        var r = new TdsReader(payload);
        r.SkipAllHeaders();
        int request = r.U16();
        byte[] descriptor = BitConverter.GetBytes(mlngTransactionId);
        try
        {
            switch (request)
            {
                case 5: // begin: take the write lock now, so that a writer waits instead of failing later
                    // BEGIN IMMEDIATE while a transaction is already open fails here with SQLite's
                    // error, whereas SQL Server nests the transaction and raises its transaction
                    // count.
                    Execute("BEGIN IMMEDIATE", null);
                    mblnInTransaction = true;
                    descriptor = BitConverter.GetBytes(++mlngTransactionId);
                    w.EnvChange(8, TdsWriter.BVarByteBytes(descriptor), new byte[] { 0 });
                    break;
                case 7: // commit
                    Execute("COMMIT", null);
                    mblnInTransaction = false;
                    w.EnvChange(9, new byte[] { 0 }, TdsWriter.BVarByteBytes(descriptor));
                    break;
                case 8: // rollback
                    Execute("ROLLBACK", null);
                    mblnInTransaction = false;
                    w.EnvChange(10, new byte[] { 0 }, TdsWriter.BVarByteBytes(descriptor));
                    break;
                // Every other transaction request, such as a save point, gets an error here,
                // though SQL Server supports them.
                default:
                    throw new NotSupportedException("Transaction request " + request + " is not supported.");
            }
            w.Done(0xFD, 0, 0, 0);
        }
        catch (Exception e) when (e is SqliteException || e is NotSupportedException)
        {
            w.Error(e.Message);
            w.Done(0xFD, DoneError, 0, 0);
        }
    }

    // Runs each statement of a batch; stops at the first that fails, with an ERROR token.
    public bool RunBatch(TdsWriter w, string sql, Dictionary<string, object> variables, int doneToken)
    {
        object scopeIdentity = null; // SCOPE_IDENTITY(): the last identity made by this batch
        try
        {
            foreach (List<Tok> s in TSql.Split(TSql.Tokenize(sql)))
            {
                // DECLARE here only registers the names and keeps any value already set. An
                // initializer (DECLARE @x int = 5) is not applied, and a repeated declaration is
                // not refused, both unlike SQL Server.
                if (s[0].Is("DECLARE"))
                {
                    foreach (Tok t in s) if (t.Kind == TokKind.Var && !variables.ContainsKey(t.Text)) variables[t.Text] = null;
                    continue;
                }
                if (s[0].Is("SET"))
                {
                    if (s.Count > 2 && s[1].Kind == TokKind.Var && s[2].Is("="))
                    {
                        if (!variables.ContainsKey(s[1].Text)) throw new InvalidOperationException("Must declare the scalar variable \"" + s[1].Text + "\".");
                        var expression = new List<Tok> { new Tok(TokKind.Word, "SELECT") };
                        expression.AddRange(s.Skip(3));
                        var rows = Query(expression, variables, scopeIdentity, out _, out _);
                        variables[s[1].Text] = rows.Count > 0 ? rows[0][0] : null;
                    }
                    continue; // SET options (NOCOUNT, ANSI_...) change nothing here
                }
                if (s[0].Is("SELECT"))
                {
                    string error = TSql.GroupByError(s);
                    if (error != null) throw new InvalidOperationException(error);
                    var rows = Query(s, variables, scopeIdentity, out List<string> names, out List<ColType> types);
                    w.ColMetadata(names, types);
                    foreach (object[] row in rows) w.Row(types, row);
                    w.Done(doneToken, DoneMore | DoneCount, SelectCmd, rows.Count);
                    continue;
                }
                int count = Execute(TSql.Translate(s, mobjLastIdentity, scopeIdentity), variables);
                int cmd = s[0].Is("INSERT") ? InsertCmd : s[0].Is("DELETE") ? DeleteCmd : s[0].Is("UPDATE") ? UpdateCmd : 0;
                if (cmd == InsertCmd && count > 0) mobjLastIdentity = scopeIdentity = Scalar("SELECT last_insert_rowid()");
                w.Done(doneToken, DoneMore | (cmd != 0 ? DoneCount : 0), cmd, cmd != 0 ? count : 0);
            }
            return true;
        }
        catch (Exception e) when (e is SqliteException || e is InvalidOperationException || e is FormatException)
        {
            if (e.Message.Contains("CHECK constraint failed: length(")) w.Error("String or binary data would be truncated.");
            else if (e.Message.Contains("CHECK constraint failed")) w.Error("Conversion failed when converting date and/or time from character string.");
            else w.Error(e is SqliteException se ? se.Message.Replace("SQLite Error " + se.SqliteErrorCode + ": ", "") : e.Message);
            return false;
        }
    }

    List<object[]> Query(List<Tok> s, Dictionary<string, object> variables, object scopeIdentity, out List<string> names, out List<ColType> types)
    {
        using var cmd = Command(TSql.Translate(s, mobjLastIdentity, scopeIdentity), variables);
        using var reader = cmd.ExecuteReader();
        var rows = new List<object[]>();
        var declared = Enumerable.Range(0, reader.FieldCount).Select(i => Declared(reader, i)).ToArray();
        while (reader.Read())
        {
            var row = new object[reader.FieldCount];
            reader.GetValues(row);
            rows.Add(row);
        }
        names = new List<string>();
        types = new List<ColType>();
        for (int i = 0; i < reader.FieldCount; i++)
        {
            names.Add(reader.GetName(i));
            types.Add(TypeOf(declared[i], rows.Select(r => r[i]).Where(v => !(v is DBNull)).ToList()));
        }
        return rows;
    }

    static string Declared(SqliteDataReader reader, int i)
    {
        try { return reader.GetDataTypeName(i); }
        catch (InvalidOperationException) { return null; }
    }

    // A column's declared type gives its SQL Server type; an expression's (SQLite names its storage class
    // in upper case) comes from its values.
    internal static ColType TypeOf(string declared, List<object> values)
    {
        if (!(declared is null or "INTEGER" or "REAL" or "TEXT" or "BLOB"))
            switch (declared.ToLowerInvariant())
            {
                // smallint and tinyint come back as int, and decimal, numeric and money as float,
                // unlike SQL Server, which returns each in its own type, so the client receives
                // such values as int or double.
                case "int": case "smallint": case "tinyint": return ColType.Int;
                case "bigint": return ColType.BigInt;
                case "bit": return ColType.Bit;
                case "float": case "real": case "decimal": case "numeric": case "money": return ColType.Float;
                case "datetime": case "smalldatetime": case "date": case "datetime2": return ColType.DateTime;
                case "image": case "varbinary": case "binary": return ColType.VarBinary;
                default: return ColType.NVarChar;
            }
        object first = values.FirstOrDefault();
        if (first is long) return values.All(v => v is long l && l >= int.MinValue && l <= int.MaxValue) ? ColType.Int : ColType.BigInt;
        if (first is double) return ColType.Float;
        if (first is string) return ColType.NVarChar;
        if (first is byte[]) return ColType.VarBinary;
        // An expression with no non-null value is typed as int here, whatever the expression is,
        // where SQL Server types it from the expression itself.
        return ColType.Int;
    }

    int Execute(string sql, Dictionary<string, object> variables)
    {
        using var cmd = Command(sql, variables);
        return cmd.ExecuteNonQuery();
    }

    object Scalar(string sql)
    {
        using var cmd = Command(sql, null);
        return cmd.ExecuteScalar();
    }

    SqliteCommand Command(string sql, Dictionary<string, object> variables)
    {
        var cmd = mdb.CreateCommand();
        cmd.CommandText = sql;
        if (variables != null)
            foreach (Tok t in TSql.Tokenize(sql).Where(t => t.Kind == TokKind.Var).DistinctBy(t => t.Text))
            {
                if (!variables.TryGetValue(t.Text, out object v)) throw new InvalidOperationException("Must declare the scalar variable \"" + t.Text + "\".");
                cmd.Parameters.AddWithValue(t.Text, v switch { null => DBNull.Value, DateTime d => TSql.FormatDate(d), _ => v });
            }
        return cmd;
    }
}
