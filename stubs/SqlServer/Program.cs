// Stand-in for SQL Server for this project: a TDS 7.4 server for System.Data.SqlClient that runs
// each request on PostgreSQL (all catalogs the site names map to one database; any login is
// accepted). Usage: SqlServer [port (14330)] [db folder]; PG_CONNECTION names the PostgreSQL database.
//
// Conventions for the PostgreSQL functions and procedures in db/ (see db/README.md):
// - A stored-procedure call runs the function or procedure of that name (no @, dbo. or catalog
//   prefix, any case); parameters are passed by name, so they may have defaults and come in any order.
// - A function returning SETOF/TABLE gives a result set.
// - Of a function not returning a set (OUT parameters or a scalar), and of a procedure's INOUT
//   parameters: a column named rowcount is the row count ExecuteNonQuery returns, one named
//   returnvalue is the return status, one named like an output parameter of the call is that
//   parameter's value; any other columns of a function form a one-row result set.
// - Result columns take the spelling of the query text, else of the db/*.sql scripts.
using System.Buffers.Binary;
using System.Net;
using System.Net.Sockets;
using Npgsql;
using SqlServerStandIn;

int port = args.Length > 0 ? int.Parse(args[0]) : 14330;
string dbDir = args.Length > 1 ? args[1] : FindDb();
if (dbDir != null && Directory.Exists(dbDir))
    foreach (var f in Directory.GetFiles(dbDir, "*.sql").OrderBy(f => f, StringComparer.Ordinal))
        Executor.AddSpellings(Executor.DbSpelling, Lexer.Lex(File.ReadAllText(f)));
string pgConn = Environment.GetEnvironmentVariable("PG_CONNECTION") ?? "Host=127.0.0.1;Port=5432;Username=lanvotix;Password=lanvotix;Database=lanvotix";

var listener = new TcpListener(IPAddress.Loopback, port);
listener.Start();
Console.WriteLine($"SQL Server stand-in listening on 127.0.0.1:{port}");
while (true)
{
    var client = listener.AcceptTcpClient();
    new Thread(() => Serve(client, pgConn)) { IsBackground = true }.Start();
}

static string FindDb()
{
    for (var d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
        if (Directory.Exists(Path.Combine(d.FullName, "stubs"))) return Path.Combine(d.FullName, "db");
    return null;
}

static void Serve(TcpClient client, string pgConn)
{
    client.NoDelay = true;
    NpgsqlConnection pg = null;
    Executor executor = null;
    int packetSize = 4096;
    try
    {
        using var s = client.GetStream();
        while (ReadMessage(s) is var (type, status, msg))
        {
            var w = new TdsWriter();
            var r = new TdsReader(msg, 0);
            if (executor != null && (status & 0x18) != 0) executor.Reset();
            switch (type)
            {
                case 0x12: w.Prelogin(); break;
                case 0x10:
                    packetSize = Math.Clamp(BinaryPrimitives.ReadInt32LittleEndian(msg.AsSpan(8)), 512, 32767);
                    int dbOff = BinaryPrimitives.ReadUInt16LittleEndian(msg.AsSpan(68)), dbLen = BinaryPrimitives.ReadUInt16LittleEndian(msg.AsSpan(70));
                    string db = new TdsReader(msg, dbOff).UStr(dbLen);
                    pg = new NpgsqlConnection(pgConn);
                    try { pg.Open(); }
                    catch (Exception e) { w.Error("Cannot open the PostgreSQL database: " + e.Message, 4060, null); w.Done(0xFD, 2, 0, 0); break; }
                    executor = new Executor(pg);
                    w.Login(db.Length > 0 ? db : "master", packetSize);
                    break;
                case 0x01: r.SkipHeaders(); executor.Batch(r.UStr((msg.Length - r.Pos) / 2), w); break;
                case 0x03: executor.Rpc(r, w); break;
                case 0x0E: executor.TransMgr(r, w); break;
                case 0x06: w.Done(0xFD, 0x20, 0, 0); break;
                default: continue;
            }
            w.Send(s, packetSize);
        }
    }
    catch (Exception e) when (e is IOException or SocketException or ObjectDisposedException or NpgsqlException) { }
    catch (Exception e) { Console.Error.WriteLine(e); }
    finally { pg?.Dispose(); client.Dispose(); }
}

static (byte type, byte status, byte[] msg)? ReadMessage(Stream s)
{
    var data = new MemoryStream();
    var h = new byte[8];
    byte type = 0, status = 0;
    for (bool first = true; ; first = false)
    {
        if (!Fill(s, h)) return null;
        if (first) { type = h[0]; status = h[1]; }
        var body = new byte[BinaryPrimitives.ReadUInt16BigEndian(h.AsSpan(2)) - 8];
        if (!Fill(s, body)) return null;
        data.Write(body);
        if ((h[1] & 1) != 0) return (type, status, data.ToArray());
    }
}

static bool Fill(Stream s, byte[] b)
{
    for (int n = 0, k; n < b.Length; n += k)
        if ((k = s.Read(b, n, b.Length - n)) == 0) return false;
    return true;
}
