// Stand-in for SQL Server for this project: runs a client's SQL batches and RPC requests on
// PostgreSQL over one Npgsql connection and writes the answers as TDS tokens.
using Npgsql;

namespace SqlServerStandIn;

sealed class Executor(NpgsqlConnection pg)
{
    const byte DONE = 0xFD, DONEPROC = 0xFE, DONEINPROC = 0xFF;
    const int MORE = 0x01, ERROR = 0x02, COUNT = 0x10, SELECT = 0xC1, DML = 0xC3;

    /// <summary>lower-case identifier to its spelling in the db/*.sql scripts.</summary>
    public static Dictionary<string, string> DbSpelling = new();
    NpgsqlTransaction tx;
    string lastSql;
    TdsWriter w;
    byte doneToken;

    public static void AddSpellings(Dictionary<string, string> map, IEnumerable<Tok> toks)
    {
        foreach (var k in toks)
        {
            if (k.Kind is not (TokKind.Word or TokKind.Name or TokKind.Str) || k.Text.Length == 0 || k.Text.Length > 128) continue;
            var key = k.Text.ToLowerInvariant();
            if (!map.TryGetValue(key, out var have) || (have == key && k.Text != key)) map[key] = k.Text;
        }
    }

    public void Reset() { tx?.Rollback(); tx = null; }

    // ---- requests ----

    public void Batch(string sql, TdsWriter writer)
    {
        w = writer; doneToken = DONE;
        Guard(null, () => RunText(sql, new(StringComparer.OrdinalIgnoreCase)));
        w.Done(DONE, 0, 0, 0);
    }

    public void Rpc(TdsReader r, TdsWriter writer)
    {
        w = writer; doneToken = DONEINPROC;
        r.SkipHeaders();
        while (r.More)
        {
            int len = r.U16();
            // Of the procedures sent by number, only 10, sp_executesql, is recognised; SQL Server
            // also runs sp_prepare, sp_execute, sp_prepexec and the cursor procedures by number,
            // and those are not supported here.
            string name = len == 0xFFFF ? (r.U16() == 10 ? "sp_executesql" : "unsupported system procedure") : r.UStr(len);
            r.U16();
            var ps = new List<Param>();
            while (r.More && r.Peek is not (0x80 or 0xFF or 0xFE)) ps.Add(r.ReadParam());
            bool more = r.More;
            if (more) r.U8();
            bool ok = Guard(name, () => { if (name.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase)) ExecuteSql(ps); else Call(name, ps, ps); });
            w.Done(DONEPROC, (more ? MORE : 0) | (ok ? 0 : ERROR), 0, 0);
        }
    }

    public void TransMgr(TdsReader r, TdsWriter writer)
    {
        r.SkipHeaders();
        int type = r.U16();
        var id = BitConverter.GetBytes(1L);
        // Only begin, commit and rollback requests are acted on, all under one fixed descriptor. A
        // begin first rolls back any transaction already open, which SQL Server never does.
        // Savepoint and distributed-transaction requests are ignored here, while SQL Server
        // carries them out.
        if (type == 5) { Reset(); tx = pg.BeginTransaction(); writer.EnvChange(8, id, Array.Empty<byte>()); }
        else if (type is 7 or 8)
        {
            if (type == 7) tx?.Commit(); else tx?.Rollback();
            tx = null;
            writer.EnvChange((byte)(type == 7 ? 9 : 10), Array.Empty<byte>(), id);
        }
        writer.Done(DONE, 0, 0, 0);
    }

    /// <summary>Runs the work; an error becomes an ERROR token (and false).</summary>
    bool Guard(string proc, Action work)
    {
        try { work(); return true; }
        catch (Exception e) when (e is SqlError or NpgsqlException or InvalidCastException or OverflowException or FormatException)
        {
            string message = e is PostgresException pe ? pe.MessageText + (pe.Detail != null ? " " + pe.Detail : "") : e.Message;
            Console.Error.WriteLine($"error: {message} [{lastSql}]");
            // Every error not raised as SqlError, PostgreSQL errors included, is reported as
            // number 50000 rather than the number SQL Server would give for the same fault.
            w.Error(message, (e as SqlError)?.Number ?? 50000, proc);
            w.Done(doneToken, ERROR | MORE, 0, 0);
            return false;
        }
    }

    void ExecuteSql(List<Param> ps)
    {
        var vars = ps.Skip(2).ToDictionary(p => p.Name.TrimStart('@'), p => p, StringComparer.OrdinalIgnoreCase);
        RunText(ps.Count > 0 ? ps[0].Value as string ?? "" : "", vars);
        w.ReturnStatus(0);
        for (int i = 2; i < ps.Count; i++)
            if (ps[i].IsOutput) w.ReturnValue(i, ps[i].Name, Col.For(ps[i].Name, null, ps[i].Value?.GetType() ?? typeof(string)), ps[i].Value);
    }

    // ---- T-SQL text ----

    void RunText(string sql, Dictionary<string, Param> vars)
    {
        lastSql = sql;
        var rw = new Rewriter(Lexer.Lex(sql), n => vars.GetValueOrDefault(n.TrimStart('@')));
        var spelling = new Dictionary<string, string>();
        AddSpellings(spelling, rw.T);
        Run(rw, rw.Statements(), vars, spelling);
    }

    void Run(Rewriter rw, List<Stmt> stmts, Dictionary<string, Param> vars, Dictionary<string, string> spelling)
    {
        if (stmts == null) return;
        foreach (var st in stmts)
        {
            if (st is IfStmt f)
            {
                using var cmd = new NpgsqlCommand($"SELECT {(f.Not ? "NOT " : "")}EXISTS ({rw.Emit(f.CondS, f.CondE)})", pg);
                Run(rw, (bool)cmd.ExecuteScalar() ? f.Then : f.Else, vars, spelling);
                continue;
            }
            var s = (Simple)st;
            var first = rw.T[s.S];
            // Apart from EXEC, statements starting with SET, BEGIN or END are skipped, so SET
            // NOCOUNT ON, a SET of a variable and BEGIN TRANSACTION have no effect here, while SQL
            // Server applies them.
            if (first.Is("exec") || first.Is("execute")) Exec(rw, s.S + 1, s.E, vars);
            else if (!first.Is("set") && !first.Is("begin") && !first.Is("end")) Query(rw.Emit(s.S, s.E), spelling);
        }
    }

    /// <summary>EXEC proc @a = @b, @c = 'x', 5, @d = @e OUTPUT</summary>
    void Exec(Rewriter rw, int i, int e, Dictionary<string, Param> vars)
    {
        var t = rw.T;
        var parts = rw.Name(i, e, out int last);
        string proc = parts[^1].Text;
        var args = new List<Param>();
        var targets = new Dictionary<Param, string>();
        for (i = last + 1; i < e; i++)
        {
            var a = new Param();
            if (t[i].Kind == TokKind.Var && i + 1 < e && t[i + 1].IsOp("=")) { a.Name = t[i].Text.TrimStart('@'); i += 2; }
            bool neg = t[i].IsOp("-"); if (neg) i++;
            var v = t[i];
            if (v.Kind == TokKind.Var)
            {
                var p = vars.GetValueOrDefault(v.Text.TrimStart('@')) ?? throw new SqlError($"Must declare the scalar variable \"{v.Text}\".", 137);
                a.Value = p.Value; a.IsString = p.IsString;
                if (i + 1 < e && (t[i + 1].Is("output") || t[i + 1].Is("out"))) { a.IsOutput = true; targets[a] = v.Text.TrimStart('@'); i++; }
            }
            else if (v.Kind == TokKind.Str) { a.Value = v.Text; a.IsString = true; }
            else if (v.Kind is TokKind.Num or TokKind.Word && !v.Is("null") && !v.Is("default")) a.Value = (neg ? "-" : "") + v.Text;
            if (!v.Is("default")) args.Add(a);
            if (++i < e && t[i].Kind != TokKind.Comma) throw new SqlError($"Incorrect syntax near '{t[i].Text}'.", 102);
        }
        var outs = new List<(Param, Col, object)>();
        Call(proc, args, null, outs);
        foreach (var (p, _, v) in outs) if (targets.TryGetValue(p, out var target)) vars[target].Value = v;
    }

    void Query(string sql, Dictionary<string, string> spelling)
    {
        using var cmd = new NpgsqlCommand(lastSql = sql, pg);
        using var r = cmd.ExecuteReader();
        if (r.FieldCount == 0) { r.Close(); Done(DML, r.RecordsAffected); return; }
        var (cols, rows) = Read(r, spelling);
        Result(cols, rows);
    }

    void Done(int cmd, long count) => w.Done(doneToken, MORE | (count >= 0 ? COUNT : 0), cmd, Math.Max(count, 0));

    void Result(List<Col> cols, List<object[]> rows)
    {
        w.ColMeta(cols);
        foreach (var row in rows) w.Row(cols, row);
        Done(SELECT, rows.Count);
    }

    static (List<Col>, List<object[]>) Read(NpgsqlDataReader r, Dictionary<string, string> spelling)
    {
        var idx = Enumerable.Range(0, r.FieldCount).Where(i => r.GetDataTypeName(i) != "void").ToList();
        var cols = idx.Select(i => Col.For(Spell(r.GetName(i), spelling), r.GetDataTypeName(i), r.GetFieldType(i))).ToList();
        var rows = new List<object[]>();
        while (r.Read())
        {
            var row = idx.Select(r.GetValue).ToArray();
            for (int c = 0; c < cols.Count; c++)
                if (row[c] is decimal d) cols[c].Scale = (byte)Math.Max(cols[c].Scale, TdsWriter.ScaleOf(d));
            rows.Add(row);
        }
        return (cols, rows);
    }

    static string Spell(string pgName, Dictionary<string, string> spelling)
    {
        if (pgName == "?column?") return "";
        return spelling?.GetValueOrDefault(pgName) ?? DbSpelling.GetValueOrDefault(pgName) ?? pgName;
    }

    // ---- stored procedures ----

    /// <summary>SQL Server converts '' given for a date or time as 1900-01-01 00:00.</summary>
    static object BlankDate(object v, string type) =>
        v is "" && (type.StartsWith("time") || type == "date") ? "1900-01-01 00:00" : v;

    /// <summary>
    /// Runs the PostgreSQL function or procedure of that name. Result columns named rowcount and
    /// returnvalue of a function not returning a set (or a procedure's INOUT parameters of those
    /// names) become the DONE row count and the return status; those named like an output
    /// parameter become its value; the rest of such a row is a one-row result set.
    /// </summary>
    void Call(string name, List<Param> args, List<Param> rpcParams, List<(Param, Col, object)> outs = null)
    {
        lastSql = "EXEC " + name;
        var toks = Lexer.Lex(name);
        name = toks.Count == 0 ? name : new Rewriter(toks, _ => null).Name(0, toks.Count, out _)[^1].Text;
        string pname, kind, ret; bool setof; string[] names, modes, types;
        using (var meta = new NpgsqlCommand(
            "SELECT p.proname, p.prokind::text, p.proretset, p.prorettype::regtype::text, p.proargnames, p.proargmodes::text[], p.pronargs, " +
            "COALESCE(p.proallargtypes, p.proargtypes::oid[])::regtype[]::text[] " +
            "FROM pg_proc p WHERE lower(p.proname) = lower(@n) AND p.pronamespace::regnamespace::text = ANY (current_schemas(false)) ORDER BY p.oid LIMIT 1", pg))
        {
            meta.Parameters.AddWithValue("n", name);
            using var r = meta.ExecuteReader();
            if (!r.Read()) throw new SqlError($"Could not find stored procedure '{name}'.", 2812);
            pname = r.GetString(0); kind = r.GetString(1); setof = r.GetBoolean(2); ret = r.GetString(3);
            names = r.IsDBNull(4) ? new string[r.GetInt16(6)] : (string[])r.GetValue(4);
            modes = r.IsDBNull(5) ? names.Select(_ => "i").ToArray() : (string[])r.GetValue(5);
            types = (string[])r.GetValue(7);
        }
        var positional = new List<string>(); var named = new List<string>(); var given = new HashSet<int>();
        foreach (var a in args)
        {
            if (a.IsDefault) continue;
            if (string.IsNullOrEmpty(a.Name)) { positional.Add(Rewriter.Literal(a.Value)); continue; }
            int k = Array.FindIndex(names, n => string.Equals(n, a.Name.TrimStart('@'), StringComparison.OrdinalIgnoreCase));
            if (k >= 0 && modes[k] is "i" or "b" or "v") { named.Add($"\"{names[k]}\" => {Rewriter.Literal(BlankDate(a.Value, types[k]))}"); given.Add(k); }
            else if (k < 0 || !a.IsOutput) throw new SqlError($"Procedure or function {name} has no parameter named @{a.Name.TrimStart('@')}.", 8145);
        }
        if (kind == "p")
            for (int k = 0; k < names.Length; k++)
                if (modes[k] is "o" or "b" && !given.Contains(k)) named.Add($"\"{names[k]}\" => NULL");
        string call = $"\"{pname}\"({string.Join(", ", positional.Concat(named))})";
        string sql = kind == "p" ? "CALL " + call : ret == "void" ? "SELECT " + call : "SELECT * FROM " + call;

        List<Col> cols; List<object[]> rows;
        using (var cmd = new NpgsqlCommand(lastSql = sql, pg))
        using (var r = cmd.ExecuteReader())
            (cols, rows) = Read(r, null);

        int status = 0;
        if (setof) Result(cols, rows);
        else if (cols.Count > 0)
        {
            var row = rows.Count > 0 ? rows[0] : new object[cols.Count];
            var rest = new List<int>();
            for (int c = 0; c < cols.Count; c++)
            {
                string cn = cols[c].Name;
                var outParam = args.FirstOrDefault(a => a.IsOutput && string.Equals(a.Name?.TrimStart('@'), cn, StringComparison.OrdinalIgnoreCase));
                if (cn.Equals("rowcount", StringComparison.OrdinalIgnoreCase)) Done(DML, row[c] is null or DBNull ? 0 : Convert.ToInt64(row[c]));
                else if (cn.Equals("returnvalue", StringComparison.OrdinalIgnoreCase)) status = row[c] is null or DBNull ? 0 : Convert.ToInt32(row[c]);
                else if (outParam != null) (outs ??= new()).Add((outParam, cols[c], row[c]));
                else if (kind != "p") rest.Add(c);
            }
            if (rest.Count > 0) Result(rest.Select(c => cols[c]).ToList(), rows.Select(x => rest.Select(c => x[c]).ToArray()).ToList());
        }
        if (rpcParams != null)
        {
            w.ReturnStatus(status);
            foreach (var (p, c, v) in outs ?? new()) w.ReturnValue(rpcParams.IndexOf(p), p.Name, c, v);
        }
    }
}
