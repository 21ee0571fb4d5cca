// Stand-in for SQL Server for this project: the TDS 7.4 tokens it writes (login, result sets,
// return values, errors, DONE) and the parameter values it reads from RPC requests.
using System.Buffers.Binary;
using System.Numerics;
using System.Text;

namespace SqlServerStandIn;

enum ColType { Int, Bit, Float, DateTime, Date, Dec, Guid, Str, Bin }

/// <summary>A result column (or output value) and the TDS type it is sent as.</summary>
sealed class Col
{
    public string Name; public ColType Type; public byte Len; public byte Scale;

    public static Col For(string name, string pgType, Type t) => new()
    {
        Name = name,
        Type = pgType == "date" || t == typeof(DateOnly) ? ColType.Date : t == typeof(int) || t == typeof(long) || t == typeof(short) ? ColType.Int
             : t == typeof(bool) ? ColType.Bit : t == typeof(double) || t == typeof(float) ? ColType.Float
             : t == typeof(DateTime) ? ColType.DateTime : t == typeof(decimal) ? ColType.Dec : t == typeof(Guid) ? ColType.Guid
             : t == typeof(byte[]) ? ColType.Bin : ColType.Str,
        Len = (byte)(t == typeof(long) || t == typeof(double) ? 8 : t == typeof(short) ? 2 : 4),
    };
}

sealed class TdsWriter
{
    static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
    static readonly DateTime Epoch1900 = new(1900, 1, 1);
    readonly MemoryStream ms = new();

    void B(byte b) => ms.WriteByte(b);
    void U16(int v) { Span<byte> b = stackalloc byte[2]; BinaryPrimitives.WriteUInt16LittleEndian(b, (ushort)v); ms.Write(b); }
    void I32(int v) { Span<byte> b = stackalloc byte[4]; BinaryPrimitives.WriteInt32LittleEndian(b, v); ms.Write(b); }
    void I64(long v) { Span<byte> b = stackalloc byte[8]; BinaryPrimitives.WriteInt64LittleEndian(b, v); ms.Write(b); }
    void Bytes(byte[] b) => ms.Write(b);
    void BVar(string s) { s ??= ""; if (s.Length > 255) s = s[..255]; B((byte)s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }
    void USVar(string s) { U16(s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }

    /// <summary>Writes a token whose 2-byte length is filled in after its body.</summary>
    void Sized(byte token, Action body)
    {
        B(token); long at = ms.Position; U16(0);
        body();
        long end = ms.Position; ms.Position = at; U16((int)(end - at - 2)); ms.Position = end;
    }

    public void Done(byte token, int status, int cmd, long count) { B(token); U16(status); U16(cmd); I64(count); }
    public void ReturnStatus(int v) { B(0x79); I32(v); }
    public void EnvChange(byte type, string nv, string ov) => Sized(0xE3, () => { B(type); BVar(nv); BVar(ov); });
    public void EnvChange(byte type, byte[] nv, byte[] ov) => Sized(0xE3, () => { B(type); B((byte)nv.Length); Bytes(nv); B((byte)ov.Length); Bytes(ov); });

    public void Login(string database, int packetSize)
    {
        EnvChange(1, database, "master");
        EnvChange(7, Collation, Array.Empty<byte>());
        Sized(0xAD, () => { B(1); Bytes(new byte[] { 0x74, 0, 0, 4 }); BVar("Microsoft SQL Server"); Bytes(new byte[] { 12, 0, 0x07, 0xD0 }); });
        EnvChange(4, packetSize.ToString(), "4096");
        Done(0xFD, 0, 0, 0);
    }

    public void Error(string message, int number, string proc)
    {
        if (message.Length > 4000) message = message[..4000];
        Sized(0xAA, () => { I32(number); B(1); B(16); USVar(message); BVar("SqlServerStandIn"); BVar(proc); I32(1); });
    }

    public void Prelogin()
    {
        // VERSION, ENCRYPTION (2 = not supported), INSTOPT, THREADID, MARS, terminator.
        var opts = new (byte id, byte[] data)[] { (0, new byte[] { 12, 0, 0x07, 0xD0, 0, 0 }), (1, new byte[] { 2 }), (2, new byte[] { 0 }), (3, Array.Empty<byte>()), (4, new byte[] { 0 }) };
        int off = opts.Length * 5 + 1;
        foreach (var (id, data) in opts) { B(id); B((byte)(off >> 8)); B((byte)off); B(0); B((byte)data.Length); off += data.Length; }
        B(0xFF);
        foreach (var o in opts) Bytes(o.data);
    }

    public void ColMeta(IList<Col> cols)
    {
        B(0x81); U16(cols.Count);
        // Every column is sent with user type 0 and flags 1, so each one is marked nullable, while
        // SQL Server marks NOT NULL columns as not nullable.
        foreach (var c in cols) { I32(0); U16(1); TypeInfo(c); BVar(c.Name); }
    }

    public void Row(IList<Col> cols, object[] vals) { B(0xD1); for (int i = 0; i < cols.Count; i++) Value(cols[i], vals[i]); }

    public void ReturnValue(int ordinal, string name, Col c, object v)
    {
        B(0xAC); U16(ordinal); BVar(name.StartsWith('@') ? name : "@" + name); B(1); I32(0); U16(1); TypeInfo(c); Value(c, v);
    }

    void TypeInfo(Col c)
    {
        switch (c.Type)
        {
            case ColType.Int: B(0x26); B(c.Len); break;
            case ColType.Bit: B(0x68); B(1); break;
            case ColType.Float: B(0x6D); B(c.Len); break;
            case ColType.DateTime: B(0x6F); B(8); break;
            case ColType.Date: B(0x28); break;
            case ColType.Dec: B(0x6A); B(17); B(38); B(c.Scale); break;
            case ColType.Guid: B(0x24); B(16); break;
            case ColType.Str: B(0xE7); U16(0xFFFF); Bytes(Collation); break;
            case ColType.Bin: B(0xA5); U16(0xFFFF); break;
        }
    }

    void Value(Col c, object v)
    {
        if (v is null or DBNull) { if (c.Type is ColType.Str or ColType.Bin) I64(-1); else B(0); return; }
        switch (c.Type)
        {
            case ColType.Int:
                B(c.Len); long n = Convert.ToInt64(v);
                if (c.Len == 8) I64(n); else if (c.Len == 4) I32((int)n); else U16((int)n);
                break;
            case ColType.Bit: B(1); B(Convert.ToBoolean(v) ? (byte)1 : (byte)0); break;
            case ColType.Float:
                B(c.Len);
                if (c.Len == 8) I64(BitConverter.DoubleToInt64Bits(Convert.ToDouble(v))); else I32(BitConverter.SingleToInt32Bits(Convert.ToSingle(v)));
                break;
            case ColType.DateTime:
                var d = (DateTime)v;
                long t300 = (long)Math.Round(d.TimeOfDay.Ticks * 300.0 / TimeSpan.TicksPerSecond);
                int days = (d.Date - Epoch1900).Days;
                if (t300 >= 300L * 86400) { days++; t300 = 0; }
                B(8); I32(days); I32((int)t300);
                break;
            case ColType.Date:
                int dd = v is DateOnly o ? o.DayNumber : ((DateTime)v).Date.Subtract(DateTime.MinValue).Days;
                B(3); B((byte)dd); B((byte)(dd >> 8)); B((byte)(dd >> 16));
                break;
            case ColType.Dec:
                var m = Mantissa((decimal)v, c.Scale);
                B(17); B(m.Sign < 0 ? (byte)0 : (byte)1);
                var mb = new byte[16]; BigInteger.Abs(m).TryWriteBytes(mb, out _, isUnsigned: true); Bytes(mb);
                break;
            case ColType.Guid: B(16); Bytes(((Guid)v).ToByteArray()); break;
            case ColType.Str or ColType.Bin:
                byte[] data = v as byte[] ?? Encoding.Unicode.GetBytes(v as string ?? Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture));
                I64(data.Length);
                if (data.Length > 0) { I32(data.Length); Bytes(data); }
                I32(0);
                break;
        }
    }

    public static int ScaleOf(decimal d) => (decimal.GetBits(d)[3] >> 16) & 0xFF;

    static BigInteger Mantissa(decimal d, int scale)
    {
        d = Math.Round(d, Math.Min(scale, 28));
        int[] bits = decimal.GetBits(d);
        var m = (new BigInteger((uint)bits[2]) << 64) | (new BigInteger((uint)bits[1]) << 32) | (uint)bits[0];
        m *= BigInteger.Pow(10, scale - ScaleOf(d));
        return d < 0 ? -m : m;
    }

    /// <summary>Sends what was written as packets of the negotiated size.</summary>
    public void Send(Stream s, int packetSize, byte type = 4)
    {
        var data = ms.ToArray();
        int max = packetSize - 8, off = 0;
        byte id = 1;
        do
        {
            int n = Math.Min(max, data.Length - off);
            var p = new byte[n + 8];
            p[0] = type; p[1] = (byte)(off + n >= data.Length ? 1 : 0);
            BinaryPrimitives.WriteUInt16BigEndian(p.AsSpan(2), (ushort)(n + 8));
            p[4] = 0; p[5] = 0x34; p[6] = id++;
            Array.Copy(data, off, p, 8, n);
            s.Write(p);
            off += n;
        } while (off < data.Length);
        s.Flush();
    }
}

/// <summary>Reads the values of a request message.</summary>
sealed class TdsReader(byte[] b, int pos)
{
    public int Pos = pos;
    public bool More => Pos < b.Length;
    public byte Peek => b[Pos];
    public byte U8() => b[Pos++];
    public int U16() { int v = BinaryPrimitives.ReadUInt16LittleEndian(b.AsSpan(Pos)); Pos += 2; return v; }
    public int I32() { int v = BinaryPrimitives.ReadInt32LittleEndian(b.AsSpan(Pos)); Pos += 4; return v; }
    public long I64() { long v = BinaryPrimitives.ReadInt64LittleEndian(b.AsSpan(Pos)); Pos += 8; return v; }
    public byte[] Take(int n) { var r = b.AsSpan(Pos, n).ToArray(); Pos += n; return r; }
    public string UStr(int chars) => Encoding.Unicode.GetString(Take(chars * 2));
    public string BVar() => UStr(U8());

    /// <summary>Skips ALL_HEADERS at the start of a batch, RPC or transaction request.</summary>
    public void SkipHeaders() { int total = BinaryPrimitives.ReadInt32LittleEndian(b.AsSpan(Pos)); Pos += total; }

    public Param ReadParam()
    {
        var p = new Param { Name = BVar() };
        int status = U8();
        p.IsOutput = (status & 1) != 0; p.IsDefault = (status & 2) != 0;
        byte type = U8();
        switch (type)
        {
            case 0x1F: break;
            case 0x30: p.Value = (long)U8(); break;
            case 0x32: p.Value = U8() != 0; break;
            case 0x34: p.Value = (long)(short)U16(); break;
            case 0x38: p.Value = (long)I32(); break;
            case 0x7F: p.Value = I64(); break;
            case 0x3B: p.Value = (double)BitConverter.Int32BitsToSingle(I32()); break;
            case 0x3E: p.Value = BitConverter.Int64BitsToDouble(I64()); break;
            case 0x3D or 0x3A or 0x3C or 0x7A: p.Value = Fixed(type, type is 0x3D or 0x3C ? 8 : 4); break;
            case 0x26 or 0x68 or 0x6D or 0x6E or 0x6F or 0x24:
                U8(); int len = U8();
                if (len > 0) p.Value = Fixed(type, len);
                break;
            case 0x6A or 0x6C or 0x37 or 0x3F:
                U8(); U8(); int scale = U8(), dl = U8();
                if (dl > 0) p.Value = Numeric(U8() == 1, Take(dl - 1), scale);
                break;
            case 0x28: if (U8() == 3) p.Value = DateTime.MinValue.AddDays(Days3()); break;
            case 0x29 or 0x2A or 0x2B:
                int sc = U8(), l = U8();
                if (l == 0) break;
                var tb = Take(type == 0x28 ? 0 : sc <= 2 ? 3 : sc <= 4 ? 4 : 5);
                long units = 0; for (int i = tb.Length - 1; i >= 0; i--) units = units * 256 + tb[i];
                var time = TimeSpan.FromTicks(units * (long)Math.Pow(10, 7 - sc));
                if (type == 0x29) { p.Value = time; break; }
                var dt = DateTime.MinValue.AddDays(Days3()) + time;
                if (type == 0x2B) dt = dt.AddMinutes((short)U16());
                p.Value = dt;
                break;
            case 0xE7 or 0xEF or 0xA7 or 0xAF or 0xA5 or 0xAD:
                int max = U16();
                bool text = type is not (0xA5 or 0xAD);
                if (text) Take(5);
                byte[] data = max == 0xFFFF ? Plp() : U16() is var n && n == 0xFFFF ? null : Take(n);
                p.IsString = text;
                p.Value = data == null ? null : !text ? data : type is 0xE7 or 0xEF ? Encoding.Unicode.GetString(data) : Encoding.Latin1.GetString(data);
                break;
            case 0x63 or 0x23 or 0x22:
                I32();
                if (type != 0x22) Take(5);
                int tl = I32();
                p.IsString = type != 0x22;
                if (tl >= 0) { var td = Take(tl); p.Value = type == 0x22 ? td : type == 0x63 ? Encoding.Unicode.GetString(td) : Encoding.Latin1.GetString(td); }
                break;
            // Parameter types missing from this switch, such as xml, sql_variant or table-valued
            // parameters, raise SqlError in this stub, while SQL Server accepts them.
            default: throw new SqlError($"Parameter type 0x{type:X2} is not supported by this server.");
        }
        return p;
    }

    int Days3() { var d = Take(3); return d[0] | d[1] << 8 | d[2] << 16; }

    object Fixed(byte type, int len)
    {
        switch (type)
        {
            case 0x26: return len == 1 ? U8() : len == 2 ? (short)U16() : len == 4 ? I32() : I64();
            case 0x68: return U8() != 0;
            case 0x6D: return len == 4 ? BitConverter.Int32BitsToSingle(I32()) : BitConverter.Int64BitsToDouble(I64());
            case 0x24: return new Guid(Take(16));
            case 0x6E or 0x3C or 0x7A:
                long cents = len == 4 ? I32() : ((long)I32() << 32) | (uint)I32();
                return cents / 10000m;
            default:
                if (len == 4) { int d = U16(), m = U16(); return Epoch1900.AddDays(d).AddMinutes(m); }
                int days = I32(); uint t = (uint)I32();
                return Epoch1900.AddDays(days).AddMilliseconds(Math.Round(t * 10 / 3.0));
        }
    }

    static readonly DateTime Epoch1900 = new(1900, 1, 1);

    static string Numeric(bool positive, byte[] mantissa, int scale)
    {
        var digits = new BigInteger(mantissa, isUnsigned: true).ToString().PadLeft(scale + 1, '0');
        var s = scale > 0 ? digits[..^scale] + "." + digits[^scale..] : digits;
        return positive ? s : "-" + s;
    }

    byte[] Plp()
    {
        long total = I64();
        if (total == -1) return null;
        var ms = new MemoryStream();
        for (int n; (n = I32()) != 0;) ms.Write(Take(n));
        return ms.ToArray();
    }
}
