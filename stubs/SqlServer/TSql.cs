// Stand-in for SQL Server for this project: reads the T-SQL text the project sends and rewrites, for
// PostgreSQL, only the constructs that text uses (TOP, [brackets], three- and four-part names, + on
// strings, CONVERT styles, DATENAME, DATEPART, DATEADD, GETDATE, ISNULL, ISNUMERIC, CHAR, NEWID, LEN,
// WITH (NOLOCK), 'alias', date minus days, @variables, IF EXISTS ... BEGIN ... END ELSE, EXEC, LIKE
// without regard to case as under SQL Server's default collation). It is not a general T-SQL translator.
using System.Globalization;
using System.Text;

namespace SqlServerStandIn;

enum TokKind { Word, Name, Str, Num, Var, Op, LP, RP, Comma, Semi, Dot }

sealed record Tok(TokKind Kind, string Text)
{
    public bool Is(string word) => Kind == TokKind.Word && string.Equals(Text, word, StringComparison.OrdinalIgnoreCase);
    public bool IsOp(params string[] ops) => Kind == TokKind.Op && ops.Contains(Text);
}

/// <summary>A value of the request: an RPC parameter, a T-SQL variable or a literal of an EXEC.</summary>
sealed class Param
{
    public string Name; public object Value; public bool IsString, IsOutput, IsDefault;
}

sealed class SqlError(string message, int number = 50000) : Exception(message)
{
    public int Number { get; } = number;
}

static class Lexer
{
    static bool Start(char c) => char.IsLetter(c) || c == '_' || c == '#';
    static bool Part(char c) => char.IsLetterOrDigit(c) || c == '_' || c == '#' || c == '$';

    public static List<Tok> Lex(string s)
    {
        var t = new List<Tok>();
        int i = 0, n = s.Length;
        while (i < n)
        {
            char c = s[i];
            if (char.IsWhiteSpace(c)) { i++; continue; }
            if (c == '-' && i + 1 < n && s[i + 1] == '-') { while (i < n && s[i] != '\n') i++; continue; }
            if (c == '/' && i + 1 < n && s[i + 1] == '*') { int x = s.IndexOf("*/", i + 2, StringComparison.Ordinal); i = x < 0 ? n : x + 2; continue; }
            if ((c == 'N' || c == 'n') && i + 1 < n && s[i + 1] == '\'') { i++; c = '\''; }
            if (c == '\'' || c == '[' || c == '"')
            {
                char close = c == '[' ? ']' : c;
                var sb = new StringBuilder();
                // A string or bracketed name that is never closed ends silently with the text,
                // where SQL Server reports an unclosed quotation mark.
                for (i++; i < n; i++)
                {
                    if (s[i] != close) { sb.Append(s[i]); continue; }
                    if (i + 1 < n && s[i + 1] == close) { sb.Append(close); i++; continue; }
                    i++; break;
                }
                t.Add(new(c == '\'' ? TokKind.Str : TokKind.Name, sb.ToString()));
                continue;
            }
            int st = i;
            if (c == '@') { i++; while (i < n && (s[i] == '@' || Part(s[i]))) i++; t.Add(new(TokKind.Var, s[st..i])); continue; }
            // Numbers are digits and dots only, so 0x binary literals and exponents such as 1e5,
            // both valid in SQL Server, lex as a number followed by a word.
            if (char.IsDigit(c) || (c == '.' && i + 1 < n && char.IsDigit(s[i + 1])))
            {
                while (i < n && (char.IsDigit(s[i]) || s[i] == '.')) i++;
                t.Add(new(TokKind.Num, s[st..i])); continue;
            }
            if (Start(c)) { while (i < n && Part(s[i])) i++; t.Add(new(TokKind.Word, s[st..i])); continue; }
            TokKind k = c switch { '(' => TokKind.LP, ')' => TokKind.RP, ',' => TokKind.Comma, ';' => TokKind.Semi, '.' => TokKind.Dot, _ => TokKind.Op };
            string two = i + 1 < n ? s.Substring(i, 2) : "";
            if (k == TokKind.Op && two is "<>" or "!=" or "<=" or ">=" or "||" or "::" or "=>") { t.Add(new(TokKind.Op, two)); i += 2; continue; }
            t.Add(new(k, c.ToString())); i++;
        }
        return t;
    }
}

abstract record Stmt;
sealed record Simple(int S, int E) : Stmt;
sealed record IfStmt(bool Not, int CondS, int CondE, List<Stmt> Then, List<Stmt> Else) : Stmt;

/// <summary>Splits a batch into statements and rewrites a token range as PostgreSQL text.</summary>
sealed class Rewriter
{
    static readonly string[] Catalogs = { "lanvotix", "lansaralink", "lansaralinkdata", "crclink" };
    static readonly HashSet<string> NotAliasBefore = new(StringComparer.OrdinalIgnoreCase)
    { "select", "then", "else", "when", "like", "in", "is", "and", "or", "not", "by", "values", "case", "where",
      "on", "set", "return", "distinct", "union", "all", "top", "exec", "execute", "between", "escape" };
    static readonly HashSet<string> StatementStart = new(StringComparer.OrdinalIgnoreCase)
    { "if", "else", "begin", "insert", "update", "delete", "exec", "execute" };
    static readonly Dictionary<string, string> Styles = new()
    {
        ["1"] = "MM/DD/YY", ["101"] = "MM/DD/YYYY", ["3"] = "DD/MM/YY", ["103"] = "DD/MM/YYYY", ["108"] = "HH24:MI:SS",
        ["110"] = "MM-DD-YYYY", ["112"] = "YYYYMMDD", ["120"] = "YYYY-MM-DD HH24:MI:SS", ["121"] = "YYYY-MM-DD HH24:MI:SS.MS",
    };

    public readonly List<Tok> T;
    readonly int[] match;
    readonly Func<string, Param> vars;
    readonly Dictionary<int, bool> concat = new();

    public Rewriter(List<Tok> tokens, Func<string, Param> lookup)
    {
        T = tokens; vars = lookup; match = new int[T.Count];
        var stack = new Stack<int>();
        for (int i = 0; i < T.Count; i++)
        {
            if (T[i].Kind == TokKind.LP) stack.Push(i);
            else if (T[i].Kind == TokKind.RP)
            {
                if (stack.Count == 0) throw new SqlError("Incorrect syntax near ')'.", 102);
                match[match[i] = stack.Pop()] = i;
            }
        }
        if (stack.Count > 0) throw new SqlError("Incorrect syntax: missing ')'.", 102);
    }

    public int Match(int i) => match[i];

    // ---- statements ----

    public List<Stmt> Statements()
    {
        int i = 0; var list = new List<Stmt>();
        while (Skip(ref i)) list.Add(Statement(ref i));
        return list;
    }

    bool Skip(ref int i) { while (i < T.Count && T[i].Kind == TokKind.Semi) i++; return i < T.Count; }

    Stmt Statement(ref int i)
    {
        if (T[i].Is("if"))
        {
            i++;
            bool not = T[i].Is("not"); if (not) i++;
            if (!T[i].Is("exists") || T[i + 1].Kind != TokKind.LP) throw new SqlError("Only IF [NOT] EXISTS (...) is supported.", 102);
            int lp = i + 1; i = match[lp] + 1;
            var then = Body(ref i);
            List<Stmt> other = null;
            if (Skip(ref i) && T[i].Is("else")) { i++; other = Body(ref i); }
            return new IfStmt(not, lp + 1, match[lp], then, other);
        }
        int s = i, cases = 0;
        for (; i < T.Count; i++)
        {
            var k = T[i];
            if (k.Kind == TokKind.LP) { i = match[i]; continue; }
            if (k.Kind == TokKind.Semi) break;
            if (k.Is("case")) cases++;
            else if (k.Is("end")) { if (cases == 0) break; cases--; }
            else if (i > s && cases == 0 && k.Kind == TokKind.Word && StatementStart.Contains(k.Text)) break;
        }
        return new Simple(s, i);
    }

    List<Stmt> Body(ref int i)
    {
        if (!Skip(ref i)) return new();
        if (!T[i].Is("begin")) return new() { Statement(ref i) };
        var list = new List<Stmt>();
        for (i++; Skip(ref i) && !T[i].Is("end");) list.Add(Statement(ref i));
        i++;
        return list;
    }

    // ---- expressions ----

    public static string Quote(string s) => "'" + s.Replace("\0", "").Replace("'", "''") + "'";

    public static string Literal(object v) => v switch
    {
        null or DBNull => "NULL",
        string s => Quote(s),
        bool b => b ? "'1'" : "'0'",
        DateTime d => Quote(d.ToString("yyyy-MM-dd HH:mm:ss.FFFFFFF", CultureInfo.InvariantCulture).TrimEnd('.')),
        byte[] b => Quote("\\x" + Convert.ToHexString(b)),
        TimeSpan ts => Quote(ts.ToString("c", CultureInfo.InvariantCulture)),
        IFormattable f => Quote(f.ToString(null, CultureInfo.InvariantCulture)),
        _ => Quote(v.ToString()),
    };

    static string Ident(Tok p) => p.Kind == TokKind.Name
        ? "\"" + (System.Text.RegularExpressions.Regex.IsMatch(p.Text, "^[A-Za-z_][A-Za-z0-9_]*$") ? p.Text.ToLowerInvariant() : p.Text.Replace("\"", "\"\"")) + "\""
        : p.Text;

    /// <summary>The parts of the dotted name at i (server, catalog and schema dropped) and its last token.</summary>
    public List<Tok> Name(int i, int e, out int last)
    {
        var parts = new List<Tok> { T[i] };
        last = i;
        while (last + 1 < e && T[last + 1].Kind == TokKind.Dot)
        {
            if (last + 2 < e && T[last + 2].Kind is TokKind.Word or TokKind.Name) { parts.Add(T[last + 2]); last += 2; }
            else if (last + 2 < e && T[last + 2].Kind == TokKind.Dot) { parts.Add(null); last++; }
            else break;
        }
        // Server parts, the listed catalogs and a dbo schema are dropped, so these names resolve
        // in the single PostgreSQL database, not in whichever database SQL Server would use.
        int cut = parts.FindLastIndex(p => p == null || p.Text.Equals("dbo", StringComparison.OrdinalIgnoreCase));
        if (cut >= 0) parts.RemoveRange(0, cut + 1);
        if (parts.Count == 4 || (parts.Count == 3 && Catalogs.Contains(parts[0].Text.ToLowerInvariant()))) parts.RemoveRange(0, parts.Count - 1);
        return parts;
    }

    List<(int s, int e)> Args(int lp)
    {
        var list = new List<(int, int)>();
        int s = lp + 1;
        for (int i = s; i <= match[lp]; i++)
        {
            if (T[i].Kind == TokKind.LP) i = match[i];
            else if (T[i].Kind == TokKind.Comma || i == match[lp]) { if (i > s || list.Count > 0) list.Add((s, i)); s = i + 1; }
        }
        return list;
    }

    static bool BitLiteral(Tok k) => k.Kind == TokKind.Num && k.Text is "0" or "1";

    public string Emit(int s, int e)
    {
        var o = new StringBuilder();
        string limit = null;
        for (int i = s; i < e; i++)
        {
            var k = T[i];
            switch (k.Kind)
            {
                case TokKind.LP: o.Append(" (").Append(Emit(i + 1, match[i])).Append(')'); i = match[i]; break;
                case TokKind.Comma: o.Append(','); break;
                case TokKind.Str:
                    bool afterAs = i > s && T[i - 1].Is("as");
                    bool alias = afterAs || (i > s && (T[i - 1].Kind is TokKind.Name or TokKind.RP or TokKind.Var or TokKind.Num || (T[i - 1].Kind == TokKind.Word && !NotAliasBefore.Contains(T[i - 1].Text)))
                                             && (i + 1 == e || T[i + 1].Kind == TokKind.Comma || T[i + 1].Is("from")));
                    o.Append(alias ? (afterAs ? " \"" : " AS \"") + k.Text.Replace("\"", "\"\"") + "\"" : " " + Quote(k.Text));
                    break;
                case TokKind.Num:
                    Tok prev = i > s ? T[i - 1] : null, next = i + 1 < e ? T[i + 1] : null;
                    bool cmp = BitLiteral(k) && ((prev != null && prev.IsOp("=", "<>", "!=") && !(next?.IsOp("+", "-", "*", "/", "%") ?? false))
                                              || (next != null && next.IsOp("=", "<>", "!=") && !(prev?.IsOp("+", "-", "*", "/", "%") ?? false)));
                    o.Append(' ').Append(cmp ? Quote(k.Text) : k.Text);
                    break;
                case TokKind.Var: i = Var(o, i, e); break;
                case TokKind.Op when k.Text == "+": o.Append(IsConcat(i) ? " ||" : " +"); break;
                case TokKind.Word or TokKind.Name: i = Word(o, i, e, ref limit); break;
                default: o.Append(' ').Append(k.Text); break;
            }
        }
        if (limit != null) o.Append(" LIMIT ").Append(limit);
        return o.ToString();
    }

    bool DaysAfter(int i, int e) => i + 2 < e && T[i + 1].IsOp("-") && T[i + 2].Kind == TokKind.Num;

    int Var(StringBuilder o, int i, int e)
    {
        var name = T[i].Text;
        if (name.Equals("@@identity", StringComparison.OrdinalIgnoreCase)) { o.Append(" lastval()"); return i; }
        var p = vars(name) ?? throw new SqlError($"Must declare the scalar variable \"{name}\".", 137);
        if (p.Value is DateTime && DaysAfter(i, e))
        {
            o.Append(" (CAST(").Append(Literal(p.Value)).Append(" AS timestamp) - ").Append(T[i + 2].Text).Append(" * INTERVAL '1 day')");
            return i + 2;
        }
        o.Append(' ').Append(Literal(p.Value));
        return i;
    }

    int Word(StringBuilder o, int i, int e, ref string limit)
    {
        var k = T[i];
        // LIKE becomes ILIKE, but =, <> and ORDER BY on strings stay case-sensitive, unlike under
        // SQL Server's default collation.
        if (k.Is("like")) { o.Append(" ILIKE"); return i; }
        // TOP becomes a trailing LIMIT: PERCENT and WITH TIES are not understood, and over a UNION
        // the limit caps the whole result rather than only the first SELECT as in SQL Server.
        if (k.Is("top") && i > 0 && (T[i - 1].Is("select") || T[i - 1].Is("distinct")) && i + 1 < e)
        {
            if (T[i + 1].Kind == TokKind.LP) { limit = Emit(i + 2, match[i + 1]).Trim(); return match[i + 1]; }
            limit = T[i + 1].Kind == TokKind.Var ? Emit(i + 1, i + 2).Trim() : T[i + 1].Text;
            return i + 1;
        }
        if (k.Is("with") && i + 2 < e && T[i + 1].Kind == TokKind.LP && T[i + 2].Is("nolock")) return match[i + 1];
        var parts = Name(i, e, out int last);
        if (parts.Count == 1 && parts[0].Kind == TokKind.Word && last + 1 < e && T[last + 1].Kind == TokKind.LP)
        {
            var f = Function(parts[0].Text.ToUpperInvariant(), last + 1, e, out int end);
            if (f != null) { o.Append(' ').Append(f); return end; }
        }
        o.Append(' ').Append(string.Join(".", parts.Select(Ident)));
        if (last + 2 < e && T[last + 1].Kind == TokKind.Dot && T[last + 2].IsOp("*")) { o.Append(".*"); last += 2; }
        return last;
    }

    static string DatePart(string p) => p.ToLowerInvariant() switch
    {
        "yy" or "yyyy" or "year" => "YEAR", "qq" or "q" or "quarter" => "QUARTER", "mm" or "m" or "month" => "MONTH",
        "dy" or "y" or "dayofyear" => "DOY", "dd" or "d" or "day" => "DAY", "wk" or "ww" or "week" => "WEEK",
        "dw" or "w" or "weekday" => "DOW", "hh" or "hour" => "HOUR", "mi" or "n" or "minute" => "MINUTE",
        "ss" or "s" or "second" => "SECOND", "ms" or "millisecond" => "MILLISECONDS",
        _ => throw new SqlError($"'{p}' is not a recognized datepart option.", 155),
    };

    static string PgType(string t)
    {
        var m = System.Text.RegularExpressions.Regex.Match(t.Trim(), @"^\s*(\w+)\s*(?:\(\s*([^)]*)\))?");
        string b = m.Groups[1].Value.ToLowerInvariant(), len = m.Groups[2].Value.Replace(" ", "");
        return b switch
        {
            "varchar" or "nvarchar" or "char" or "nchar" or "sysname" => len is "" ? "varchar" : len.Equals("max", StringComparison.OrdinalIgnoreCase) ? "text" : $"varchar({len})",
            "text" or "ntext" => "text",
            "int" or "integer" => "int", "bigint" => "bigint", "smallint" or "tinyint" => "smallint", "bit" => "boolean",
            "datetime" or "datetime2" or "smalldatetime" => "timestamp", "date" => "date", "time" => "time",
            "uniqueidentifier" => "uuid", "float" => "double precision", "real" => "real", "money" => "numeric(19,4)",
            "decimal" or "numeric" => len is "" ? "numeric" : $"numeric({len})",
            "varbinary" or "binary" or "image" => "bytea",
            _ => throw new SqlError($"Type {b} is not a defined system type.", 243),
        };
    }

    string Function(string name, int lp, int e, out int end)
    {
        end = match[lp];
        var a = Args(lp);
        string A(int n) => n < a.Count ? Emit(a[n].s, a[n].e).Trim() : throw new SqlError($"The {name} function requires more arguments.", 174);
        string Raw(int n) => string.Join(" ", T.Skip(a[n].s).Take(a[n].e - a[n].s).Select(x => x.Text));
        string Bit(int n) => a[n].e - a[n].s == 1 && BitLiteral(T[a[n].s]) ? Quote(T[a[n].s].Text) : A(n);
        switch (name)
        {
            case "GETDATE" or "SYSDATETIME" or "CURRENT_TIMESTAMP":
                if (!DaysAfter(end, e)) return "LOCALTIMESTAMP";
                end += 2;
                return $"(LOCALTIMESTAMP - {T[end].Text} * INTERVAL '1 day')";
            case "NEWID": return "gen_random_uuid()";
            // lastval() is the last value drawn from any sequence in the session, so unlike
            // SCOPE_IDENTITY it can return a value that a trigger took from a sequence after the
            // insert.
            case "SCOPE_IDENTITY": return "lastval()";
            case "ISNULL" or "COALESCE": return "COALESCE(" + string.Join(", ", a.Select((_, n) => n == 0 ? A(0) : Bit(n))) + ")";
            // SQL Server's ISNUMERIC also gives 1 for text such as '$', '1,000' or '.', which this
            // pattern rejects.
            case "ISNUMERIC": return $"(CASE WHEN CAST({A(0)} AS text) ~ '^\\s*[-+]?([0-9]+\\.?[0-9]*|\\.[0-9]+)([eE][-+]?[0-9]+)?\\s*$' THEN 1 ELSE 0 END)";
            // chr fails on 0, which CHAR accepts, and above 255 returns a character where SQL
            // Server's CHAR returns NULL.
            case "CHAR" or "NCHAR": return $"chr({A(0)})";
            case "LEN": return $"length(rtrim(CAST({A(0)} AS text)))";
            case "COUNT": return $"CAST(count({Emit(lp + 1, end)}) AS int)";
            case "DATEPART":
                string part = DatePart(Raw(0));
                // Adding 1 to DOW, where Sunday is 0, matches SQL Server's weekday only under the
                // default DATEFIRST of 7; WEEK is the ISO week, which differs from SQL Server's
                // wk.
                return part == "DOW" ? $"(CAST(EXTRACT(DOW FROM CAST({A(1)} AS timestamp)) AS int) + 1)" : $"CAST(EXTRACT({part} FROM CAST({A(1)} AS timestamp)) AS int)";
            case "DATENAME":
                return DatePart(Raw(0)) switch
                {
                    "MONTH" => $"to_char(CAST({A(1)} AS timestamp), 'FMMonth')",
                    "DOW" => $"to_char(CAST({A(1)} AS timestamp), 'FMDay')",
                    var p => $"CAST(CAST(EXTRACT({p} FROM CAST({A(1)} AS timestamp)) AS int) AS varchar)",
                };
            case "DATEADD":
                string unit = DatePart(Raw(0)) switch { "DOY" or "DOW" => "DAY", "MILLISECONDS" => "MILLISECOND", var p => p };
                string from = Raw(2) == "0" ? "TIMESTAMP '1900-01-01'" : $"CAST({A(2)} AS timestamp)";
                return $"({from} + ({A(1)}) * INTERVAL '1 {unit}')";
            case "CONVERT":
                string type = PgType(Raw(0));
                // Only the listed styles are honoured, and only when converting to text; a style
                // for reading text as a date, such as 103, is dropped, and PostgreSQL parses the
                // text its own way.
                if (a.Count > 2 && (type.StartsWith("varchar") || type == "text") && Styles.TryGetValue(Raw(2), out var fmt))
                    return $"to_char(CAST({A(1)} AS timestamp), '{fmt}')";
                return $"CAST({A(1)} AS {type})";
            default: return null;
        }
    }

    // ---- + on strings ----

    int OperandEnd(int s)
    {
        if (T[s].Kind == TokKind.LP) return match[s];
        if (T[s].Kind is not (TokKind.Word or TokKind.Name)) return s;
        int i = s;
        while (i + 2 < T.Count && T[i + 1].Kind == TokKind.Dot && T[i + 2].Kind is TokKind.Word or TokKind.Name) i += 2;
        return i + 1 < T.Count && T[i + 1].Kind == TokKind.LP ? match[i + 1] : i;
    }

    int OperandStart(int e)
    {
        int i = e;
        if (T[i].Kind == TokKind.RP) { i = match[i]; if (i == 0 || T[i - 1].Kind is not (TokKind.Word or TokKind.Name)) return i; i--; }
        else if (T[i].Kind is not (TokKind.Word or TokKind.Name)) return i;
        while (i >= 2 && T[i - 1].Kind == TokKind.Dot && T[i - 2].Kind is TokKind.Word or TokKind.Name) i -= 2;
        return i;
    }

    /// <summary>
    /// + means concatenation only when an operand is a string literal, a string variable or a
    /// listed string function. So two string columns are joined with + rather than ||, and '1' + 1
    /// gives '11' here but 2 in SQL Server.
    /// </summary>
    bool IsConcat(int plus)
    {
        if (concat.TryGetValue(plus, out var known)) return known;
        if (plus == 0 || plus + 1 >= T.Count) return false;
        int s = OperandStart(plus - 1), e = OperandEnd(plus + 1);
        while (s >= 2 && T[s - 1].IsOp("+")) s = OperandStart(s - 2);
        while (e + 2 < T.Count && T[e + 1].IsOp("+")) e = OperandEnd(e + 2);
        bool str = Stringy(s, e);
        for (int i = s; i <= e; i++) if (T[i].IsOp("+")) concat[i] = str;
        return str;
    }

    /// <summary>Whether any operand of the + chain from s to e (inclusive) is a string.</summary>
    bool Stringy(int s, int e)
    {
        for (int i = s; i <= e; i++)
        {
            int end = OperandEnd(i);
            var k = T[i];
            if (k.Kind == TokKind.Str || (k.Kind == TokKind.Var && vars(k.Text)?.IsString == true)) return true;
            if (k.Kind == TokKind.LP && Stringy(i + 1, end - 1)) return true;
            if (k.Kind == TokKind.Word && end > i && T[end].Kind == TokKind.RP)
            {
                string f = k.Text.ToUpperInvariant();
                if (f is "CHAR" or "NCHAR" or "REPLACE" or "LTRIM" or "RTRIM" or "SUBSTRING" or "DATENAME" or "UPPER" or "LOWER" or "LEFT" or "RIGHT") return true;
                if (f == "CONVERT" && T[i + 2].Kind == TokKind.Word && T[i + 2].Text.ToLowerInvariant() is "varchar" or "nvarchar" or "char" or "nchar") return true;
                if (f is "ISNULL" or "COALESCE" && Args(i + 1).Any(x => Stringy(x.s, x.e - 1))) return true;
            }
            i = end;
            if (i + 1 <= e && !T[i + 1].IsOp("+")) return false;
            i++;
        }
        return false;
    }
}
