// Part of the SQL Server stand-in (see Program.cs): the T-SQL that the project's code writes, split into
// statements as SQL Server splits a batch, and turned into SQLite's dialect.
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace SqlServerStandIn;

enum TokKind { Word, Str, Num, Var, Ident, Sym }

sealed record Tok(TokKind Kind, string Text)
{
    // The name without [brackets] or "quotes", for comparing words and identifiers.
    public string Name => Kind == TokKind.Ident ? Text.Substring(1, Text.Length - 2) : Text;
    public bool Is(string word) => (Kind == TokKind.Word || Kind == TokKind.Sym) && string.Equals(Text, word, StringComparison.OrdinalIgnoreCase);
}

static class TSql
{
    static readonly string[] StatementStarts = { "INSERT", "UPDATE", "DELETE", "DECLARE", "CREATE", "DROP", "ALTER" };
    static readonly Regex UsDate = new Regex(@"^(\d{1,2})/(\d{1,2})/(\d{4})(?:\s+(\d{1,2}):(\d{2})(?::(\d{2})(?:\.(\d{1,7}))?)?\s*([AaPp][Mm])?)?$");
    static readonly Regex IsoDate = new Regex(@"^(\d{4})-(\d{2})-(\d{2})(?:[ T](\d{2}):(\d{2})(?::(\d{2})(?:\.(\d{1,7}))?)?)?$");

    public static List<Tok> Tokenize(string sql)
    {
        var toks = new List<Tok>();
        int i = 0;
        while (i < sql.Length)
        {
            char c = sql[i];
            int start = i;
            if (char.IsWhiteSpace(c)) { i++; continue; }
            if (c == '-' && At(sql, i + 1, '-')) { while (i < sql.Length && sql[i] != '\n') i++; continue; }
            if (c == '/' && At(sql, i + 1, '*')) { int e = sql.IndexOf("*/", i + 2, StringComparison.Ordinal); i = e < 0 ? sql.Length : e + 2; continue; }
            if (c == '\'' || ((c == 'N' || c == 'n') && At(sql, i + 1, '\'')))
            {
                if (c != '\'') i++;
                var sb = new StringBuilder();
                for (i++; i < sql.Length; i++)
                {
                    if (sql[i] == '\'') { if (At(sql, i + 1, '\'')) { sb.Append('\''); i++; } else break; }
                    else sb.Append(sql[i]);
                }
                if (i >= sql.Length) throw new FormatException("Unclosed quotation mark after the character string '" + sb + "'.");
                i++;
                toks.Add(new Tok(TokKind.Str, sb.ToString()));
            }
            else if (c == '[' || c == '"')
            {
                char close = c == '[' ? ']' : '"';
                int e = sql.IndexOf(close, i + 1);
                if (e < 0) throw new FormatException("Unclosed identifier near " + sql.Substring(i));
                i = e + 1;
                toks.Add(new Tok(TokKind.Ident, sql.Substring(start, i - start)));
            }
            else if (char.IsDigit(c))
            {
                while (i < sql.Length && (char.IsDigit(sql[i]) || sql[i] == '.')) i++;
                toks.Add(new Tok(TokKind.Num, sql.Substring(start, i - start)));
            }
            else if (IsWordChar(c) || c == '@')
            {
                i++;
                while (i < sql.Length && (IsWordChar(sql[i]) || char.IsDigit(sql[i]) || sql[i] == '@')) i++;
                string text = sql.Substring(start, i - start);
                toks.Add(new Tok(text.StartsWith("@") && !text.StartsWith("@@") ? TokKind.Var : TokKind.Word, text));
            }
            else
            {
                string two = i + 1 < sql.Length ? sql.Substring(i, 2) : "";
                int len = two is "<>" or "<=" or ">=" or "!=" or "||" ? 2 : 1;
                i += len;
                toks.Add(new Tok(TokKind.Sym, sql.Substring(start, len)));
            }
        }
        return toks;
    }

    static bool At(string s, int i, char c) => i < s.Length && s[i] == c;
    static bool IsWordChar(char c) => char.IsLetter(c) || c == '_' || c == '#';

    // Splits a batch into statements as SQL Server does: at ';' and where a new statement begins,
    // even with no separator ("... WHERE ID = 5 DELETE FROM ..."), keeping UPDATE ... SET together.
    public static List<List<Tok>> Split(List<Tok> toks)
    {
        var statements = new List<List<Tok>>();
        var current = new List<Tok>();
        int depth = 0;
        bool setSeen = false, valuesSeen = false;
        foreach (Tok t in toks)
        {
            if (t.Is("(")) depth++;
            if (t.Is(")")) depth--;
            if (depth == 0 && current.Count > 0)
            {
                bool update = current[0].Is("UPDATE"), insert = current[0].Is("INSERT");
                Tok prev = current[current.Count - 1];
                bool starts =
                    t.Is(";") ||
                    (t.Kind == TokKind.Word && Array.Exists(StatementStarts, k => t.Is(k))) ||
                    (t.Is("SET") && !(update && !setSeen)) ||
                    (t.Is("SELECT") && !(insert && !valuesSeen) && !prev.Is("UNION") && !prev.Is("ALL") && !prev.Is("EXCEPT") && !prev.Is("INTERSECT"));
                if (starts)
                {
                    statements.Add(current);
                    current = new List<Tok>();
                    setSeen = valuesSeen = false;
                }
                if (t.Is("SET")) setSeen = true;
                if (t.Is("VALUES")) valuesSeen = true;
            }
            if (!t.Is(";")) current.Add(t);
        }
        if (current.Count > 0) statements.Add(current);
        return statements;
    }

    // Dates that the code writes as text (month/day/year, as SQL Server reads them with us_english,
    // or year-month-day) are stored in one sortable form that reads back as the same DateTime.
    public static string NormalizeDate(string s)
    {
        Match m = UsDate.Match(s);
        bool us = m.Success;
        if (!us) m = IsoDate.Match(s);
        if (!m.Success) return s;
        try
        {
            int year = int.Parse(m.Groups[us ? 3 : 1].Value), month = int.Parse(m.Groups[us ? 1 : 2].Value), day = int.Parse(m.Groups[us ? 2 : 3].Value);
            int hour = m.Groups[4].Success ? int.Parse(m.Groups[4].Value) : 0;
            if (us && m.Groups[8].Success)
            {
                if (hour < 1 || hour > 12) return s;
                hour = hour % 12 + (char.ToUpperInvariant(m.Groups[8].Value[0]) == 'P' ? 12 : 0);
            }
            var d = new DateTime(year, month, day, hour, m.Groups[5].Success ? int.Parse(m.Groups[5].Value) : 0, m.Groups[6].Success ? int.Parse(m.Groups[6].Value) : 0);
            if (m.Groups[7].Success) d = d.AddTicks(long.Parse(m.Groups[7].Value.PadRight(7, '0')));
            return FormatDate(d);
        }
        catch (ArgumentOutOfRangeException)
        {
            return s;
        }
    }

    /// <summary>
    /// Only milliseconds are kept and finer fractions are dropped, where SQL Server's datetime
    /// rounds to steps of about 3 ms and datetime2 keeps them.
    /// </summary>
    public static string FormatDate(DateTime d) => d.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);

    public static string Literal(object v) => v == null ? "NULL" : Convert.ToString(v, CultureInfo.InvariantCulture);

    static string Quote(string s) => "'" + s.Replace("'", "''") + "'";

    // Turns one T-SQL statement into SQLite's dialect; @variables stay, as SQLite's named parameters.
    public static string Translate(List<Tok> s, object lastIdentity, object scopeIdentity)
    {
        if (s[0].Is("CREATE") && s.Count > 1 && s[1].Is("TABLE")) return TranslateCreateTable(s);
        var output = new List<string>();
        string limit = null;
        for (int i = 0; i < s.Count; i++)
        {
            Tok t = s[i];
            // call marks a name followed by (), as in NEWID(). Here NEWID gives 32 lower-case hex
            // digits without hyphens, not the hyphenated uniqueidentifier that SQL Server returns.
            bool call = i + 2 < s.Count && s[i + 1].Is("(") && s[i + 2].Is(")");
            // text compared with CAST (x AS money) is converted to that number type first, as SQL Server does ('' is 0)
            if (t.Kind == TokKind.Str && i >= 4 && s[i - 4].Is("AS") && s[i - 2].Is(")") && s[i - 1].Text is "<" or ">" or "=" or "<=" or ">=" or "<>"
                && Session.TypeOf(s[i - 3].Text, null) is ColType.Int or ColType.BigInt or ColType.Float) output.Add("CAST(" + Quote(t.Text) + " AS " + s[i - 3].Text + ")");
            else if (t.Kind == TokKind.Str) output.Add(Quote(NormalizeDate(t.Text)));
            else if (t.Is("@@IDENTITY")) output.Add(Literal(lastIdentity));
            else if (t.Is("SCOPE_IDENTITY") && call) { output.Add(Literal(scopeIdentity)); i += 2; }
            else if (t.Is("NEWID") && call) { output.Add("lower(hex(randomblob(16)))"); i += 2; }
            else if (t.Is("TOP") && i == IndexAfterSelect(s))
            {
                // TOP becomes LIMIT only in the statement's own SELECT. Elsewhere, as in a
                // subquery or an UPDATE, it stays in the text, which SQLite does not accept, while
                // SQL Server does.
                bool paren = s[i + 1].Is("(");
                limit = s[i + (paren ? 2 : 1)].Text;
                i += paren ? 3 : 1;
            }
            else if (i + 1 < s.Count && s[i + 1].Is(".") && t.Name.Equals("dbo", StringComparison.OrdinalIgnoreCase))
            {
                // [GardeTro].[dbo].[Products] and dbo.Products name a table of this one database
                if (output.Count >= 2 && output[output.Count - 1] == ".") output.RemoveRange(output.Count - 2, 2);
                i++;
            }
            else output.Add(t.Text);
        }
        return string.Join(" ", output) + (limit == null ? "" : " LIMIT " + limit);
    }

    // TOP belongs to the statement's own SELECT only (the first token, or after DISTINCT).
    static int IndexAfterSelect(List<Tok> s) => s[0].Is("SELECT") ? (s.Count > 1 && s[1].Is("DISTINCT") ? 2 : 1) : -1;

    // CREATE TABLE: IDENTITY(1,1) columns become SQLite's autoincrementing key (ids never reused),
    // text columns compare without regard to case, as SQL Server's default collation does,
    // date columns refuse what is not a date, as SQL Server's conversion does, and text columns what is longer than they are.
    static string TranslateCreateTable(List<Tok> s)
    {
        var output = new List<string>();
        int open = s.FindIndex(t => t.Is("("));
        output.AddRange(s.Take(open + 1).Select(t => t.Text));
        var definitions = SplitTopLevel(s.GetRange(open + 1, s.Count - open - 2));
        var columns = new List<string>();
        foreach (List<Tok> def in definitions)
        {
            bool identity = def.Exists(t => t.Is("IDENTITY"));
            var col = new List<string> { def[0].Text };
            int j = 1;
            string type = def[j++].Text.ToLowerInvariant();
            string args = "";
            if (j < def.Count && def[j].Is("("))
            {
                int close = def.FindIndex(j, t => t.Is(")"));
                if (!def[j + 1].Is("max")) args = string.Concat(def.GetRange(j, close - j + 1).Select(t => t.Text));
                j = close + 1;
            }
            if (identity) col.Add("INTEGER PRIMARY KEY AUTOINCREMENT");
            else
            {
                col.Add(type + args);
                // SQLite's NOCASE folds ASCII letters only, so accented letters still compare by
                // case here, unlike a case-insensitive SQL Server collation.
                if (type is "nvarchar" or "varchar" or "nchar" or "char" or "ntext" or "text") col.Add("COLLATE NOCASE");
                if (type.EndsWith("char") && args != "") col.Add("CHECK (length(" + def[0].Text + ") <= " + args.Trim('(', ')') + ")");
                if (Session.TypeOf(type, null) == ColType.DateTime) col.Add("CHECK (" + def[0].Text + " IS NULL OR datetime(" + def[0].Text + ") IS NOT NULL)");
            }
            for (; j < def.Count; j++)
            {
                if (def[j].Is("IDENTITY")) { j = def.FindIndex(j, t => t.Is(")")); continue; }
                if (identity && def[j].Is("PRIMARY")) { j++; continue; }
                col.Add(def[j].Text);
            }
            columns.Add(string.Join(" ", col));
        }
        return string.Join(" ", output) + string.Join(", ", columns) + ")";
    }

    public static List<List<Tok>> SplitTopLevel(List<Tok> toks)
    {
        var parts = new List<List<Tok>> { new List<Tok>() };
        int depth = 0;
        foreach (Tok t in toks)
        {
            if (t.Is("(")) depth++;
            if (t.Is(")")) depth--;
            if (depth == 0 && t.Is(",")) parts.Add(new List<Tok>());
            else parts[parts.Count - 1].Add(t);
        }
        return parts;
    }

    // SQL Server refuses a grouped SELECT whose list names a column that is neither grouped nor aggregated.
    public static string GroupByError(List<Tok> s)
    {
        int depth = 0, from = -1, group = -1, end = s.Count;
        for (int i = 0; i < s.Count; i++)
        {
            if (s[i].Is("(")) depth++;
            if (s[i].Is(")")) depth--;
            if (depth != 0) continue;
            if (from < 0 && s[i].Is("FROM")) from = i;
            if (group < 0 && s[i].Is("GROUP") && i + 1 < s.Count && s[i + 1].Is("BY")) group = i;
            else if (group >= 0 && (s[i].Is("HAVING") || s[i].Is("ORDER"))) { end = i; break; }
        }
        if (group < 0 || from < 0) return null;
        var grouped = SplitTopLevel(s.GetRange(group + 2, end - group - 2)).Select(Key).ToList();
        int start = IndexAfterSelect(s);
        if (s[start].Is("TOP")) start += 2;
        foreach (List<Tok> item in SplitTopLevel(s.GetRange(start, from - start)))
        {
            var column = new List<Tok>(item);
            // Items containing a parenthesis, such as function calls, are not checked here,
            // whereas SQL Server also refuses an expression over a column that is neither grouped
            // nor aggregated.
            if (column.Exists(t => t.Is("("))) continue;
            if (column.Count >= 3 && column[column.Count - 2].Is("AS")) column.RemoveRange(column.Count - 2, 2);
            else if (column.Count >= 2 && !column[column.Count - 2].Is(".")) column.RemoveAt(column.Count - 1);
            string key = Key(column);
            bool found = grouped.Exists(g => g == key || (!g.Contains('.') || !key.Contains('.')) && g.Split('.').Last() == key.Split('.').Last());
            if (!found)
                return "Column '" + string.Join("", column.Select(t => t.Name)) + "' is invalid in the select list because it is not contained in either an aggregate function or the GROUP BY clause.";
        }
        return null;
    }

    static string Key(List<Tok> toks) => string.Concat(toks.Select(t => t.Name.ToLowerInvariant()));
}
