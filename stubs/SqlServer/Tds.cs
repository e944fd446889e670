// Part of the SQL Server stand-in (see Program.cs): reading and writing TDS 7.4 values and tokens.
using System.Numerics;
using System.Text;

namespace SqlServerStandIn;

enum ColType { Int, BigInt, Bit, Float, DateTime, NVarChar, VarBinary }

sealed class TdsReader
{
    readonly byte[] mbte;
    public int Pos;

    public TdsReader(byte[] bte, int pos = 0) { mbte = bte; Pos = pos; }

    public bool AtEnd => Pos >= mbte.Length;
    public int U8() => mbte[Pos++];
    public int U16() { int v = mbte[Pos] | mbte[Pos + 1] << 8; Pos += 2; return v; }
    public uint U32() { uint v = BitConverter.ToUInt32(mbte, Pos); Pos += 4; return v; }
    public ulong U64() { ulong v = BitConverter.ToUInt64(mbte, Pos); Pos += 8; return v; }
    public byte[] Bytes(int n) { byte[] b = mbte.AsSpan(Pos, n).ToArray(); Pos += n; return b; }
    public string BVarChar() => Encoding.Unicode.GetString(Bytes(U8() * 2));
    public void SkipAllHeaders() => Pos += (int)BitConverter.ToUInt32(mbte, Pos);

    // Reads an RPC parameter's TYPE_INFO and value, as SqlClient sends them.
    public object TypedValue()
    {
        int type = U8();
        switch (type)
        {
            case 0x26: // INTN
                {
                    U8(); int len = U8();
                    return len switch { 0 => null, 1 => (long)U8(), 2 => (long)(short)U16(), 4 => (long)(int)U32(), _ => (long)U64() };
                }
            case 0x68: // BITN
                {
                    U8(); int len = U8();
                    if (len == 0) return null;
                    return U8() != 0 ? 1L : 0L;
                }
            case 0x6D: // FLTN
                {
                    U8(); int len = U8();
                    if (len == 0) return null;
                    return len == 4 ? (double)BitConverter.ToSingle(Bytes(4)) : BitConverter.ToDouble(Bytes(8));
                }
            // DECIMAL and NUMERIC values become a double here, so digits beyond a double's
            // precision are lost, unlike SQL Server, which keeps the exact decimal.
            case 0x6A: case 0x6C: // DECIMALN, NUMERICN
                {
                    U8(); U8(); int scale = U8(); int len = U8();
                    if (len == 0) return null;
                    int sign = U8();
                    var magnitude = new BigInteger(Bytes(len - 1), isUnsigned: true);
                    double value = (double)magnitude / Math.Pow(10, scale);
                    return sign == 0 ? -value : value;
                }
            case 0x6E: // MONEYN
                {
                    U8(); int len = U8();
                    if (len == 0) return null;
                    if (len == 4) return (int)U32() / 10000.0;
                    long hi = (int)U32(); long lo = U32();
                    return (hi << 32 | lo) / 10000.0;
                }
            case 0x6F: // DATETIMN
                {
                    U8(); int len = U8();
                    if (len == 0) return null;
                    if (len == 4) { int days = U16(); return new DateTime(1900, 1, 1).AddDays(days).AddMinutes(U16()); }
                    int d = (int)U32(); uint ticks = U32();
                    return new DateTime(1900, 1, 1).AddDays(d).AddMilliseconds(Math.Round(ticks * 10 / 3.0));
                }
            case 0xE7: case 0xEF: case 0xA7: case 0xAF: // NVARCHAR, NCHAR, VARCHAR, CHAR
                {
                    int max = U16(); Bytes(5);
                    byte[] b = max == 0xFFFF ? Plp() : Short();
                    if (b == null) return null;
                    return type >= 0xE7 ? Encoding.Unicode.GetString(b) : Encoding.Latin1.GetString(b);
                }
            case 0xA5: case 0xAD: // VARBINARY, BINARY
                return U16() == 0xFFFF ? Plp() : Short();
            case 0x23: case 0x63: // TEXT, NTEXT
                {
                    U32(); Bytes(5);
                    byte[] b = Long();
                    if (b == null) return null;
                    return type == 0x63 ? Encoding.Unicode.GetString(b) : Encoding.Latin1.GetString(b);
                }
            case 0x22: // IMAGE
                U32();
                return Long();
            default:
                throw new NotSupportedException("Parameter type 0x" + type.ToString("X2") + " is not supported.");
        }
    }

    byte[] Short() { int len = U16(); return len == 0xFFFF ? null : Bytes(len); }
    byte[] Long() { uint len = U32(); return len == 0xFFFFFFFF ? null : Bytes((int)len); }

    byte[] Plp()
    {
        if (U64() == ulong.MaxValue) return null;
        var ms = new MemoryStream();
        for (int len = (int)U32(); len != 0; len = (int)U32()) ms.Write(Bytes(len));
        return ms.ToArray();
    }
}

sealed class TdsWriter
{
    // SQL_Latin1_General_CP1_CI_AS
    public static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
    readonly MemoryStream ms = new MemoryStream();

    public int Length => (int)ms.Length;
    public byte[] ToArray() => ms.ToArray();
    public void U8(int v) => ms.WriteByte((byte)v);
    public void U16(int v) { U8(v); U8(v >> 8); }
    public void U32(uint v) => ms.Write(BitConverter.GetBytes(v));
    public void U64(ulong v) => ms.Write(BitConverter.GetBytes(v));
    public void Bytes(byte[] b) => ms.Write(b);
    public void BVarChar(string s) { U8(s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }

    public void EnvChange(int type, byte[] newValue, byte[] oldValue)
    {
        U8(0xE3); U16(1 + newValue.Length + oldValue.Length); U8(type); Bytes(newValue); Bytes(oldValue);
    }

    public static byte[] BVarCharBytes(string s) { var w = new TdsWriter(); w.BVarChar(s); return w.ToArray(); }
    public static byte[] BVarByteBytes(byte[] b) { var w = new TdsWriter(); w.U8(b.Length); w.Bytes(b); return w.ToArray(); }

    public void Done(int token, int status, int curCmd, long count)
    {
        U8(token); U16(status); U16(curCmd); U64((ulong)count);
    }

    public void Error(string message)
    {
        var body = new TdsWriter();
        body.U32(50000); body.U8(1); body.U8(16);
        body.U16(message.Length); body.Bytes(Encoding.Unicode.GetBytes(message));
        body.BVarChar("GardeTro"); body.BVarChar(""); body.U32(1);
        U8(0xAA); U16(body.Length); Bytes(body.ToArray());
    }

    public void ColMetadata(IList<string> names, IList<ColType> types)
    {
        U8(0x81); U16(names.Count);
        for (int i = 0; i < names.Count; i++)
        {
            // Every column is described as nullable with no user type, and every string column as
            // nvarchar(max) in this one collation, unlike SQL Server, which describes each column
            // as declared.
            U32(0); U16(0x09); // nullable, updateability unknown
            switch (types[i])
            {
                case ColType.Int: U8(0x26); U8(4); break;
                case ColType.BigInt: U8(0x26); U8(8); break;
                case ColType.Bit: U8(0x68); U8(1); break;
                case ColType.Float: U8(0x6D); U8(8); break;
                case ColType.DateTime: U8(0x6F); U8(8); break;
                case ColType.NVarChar: U8(0xE7); U16(0xFFFF); Bytes(Collation); break;
                default: U8(0xA5); U16(0xFFFF); break;
            }
            BVarChar(names[i]);
        }
    }

    public void Row(IList<ColType> types, object[] values)
    {
        U8(0xD1);
        for (int i = 0; i < types.Count; i++)
        {
            object v = values[i];
            if (v == null || v is DBNull)
            {
                if (types[i] == ColType.NVarChar || types[i] == ColType.VarBinary) U64(ulong.MaxValue); else U8(0);
                continue;
            }
            switch (types[i])
            {
                case ColType.Int: U8(4); U32((uint)Convert.ToInt32(v)); break;
                case ColType.BigInt: U8(8); U64((ulong)Convert.ToInt64(v)); break;
                case ColType.Bit: U8(1); U8(Convert.ToInt64(v) != 0 ? 1 : 0); break;
                case ColType.Float: U8(8); Bytes(BitConverter.GetBytes(Convert.ToDouble(v))); break;
                case ColType.DateTime:
                    {
                        DateTime d = v is string s ? DateTime.Parse(s, System.Globalization.CultureInfo.InvariantCulture) : Convert.ToDateTime(v);
                        long ticks = (long)Math.Round(d.TimeOfDay.TotalMilliseconds * 0.3);
                        int days = (d.Date - new DateTime(1900, 1, 1)).Days;
                        if (ticks >= 25920000) { days++; ticks = 0; }
                        U8(8); U32((uint)days); U32((uint)ticks);
                        break;
                    }
                case ColType.NVarChar: Plp(Encoding.Unicode.GetBytes(Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture))); break;
                default: Plp(v as byte[] ?? Encoding.UTF8.GetBytes(Convert.ToString(v))); break;
            }
        }
    }

    void Plp(byte[] b)
    {
        U64((ulong)b.Length);
        if (b.Length > 0) { U32((uint)b.Length); Bytes(b); }
        U32(0);
    }
}
