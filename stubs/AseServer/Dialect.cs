// Stand-in for an ASE server: the small rewrite of ASE's dialect into SQLite's. String literals
// and quoted names are never touched.
using System.Text;
using System.Text.RegularExpressions;

namespace AseServer;

public static class Dialect
{
    // Cuts SQL into pieces of code and pieces of quoted text ('...', "...", [...]), in order.
    private static IEnumerable<(string Text, bool Quoted)> Pieces(string sql)
    {
        int start = 0, i = 0;
        while (i < sql.Length)
        {
            char open = sql[i];
            if (open != '\'' && open != '"' && open != '[')
            {
                i++;
                continue;
            }
            if (i > start)
                yield return (sql[start..i], false);
            char close = open == '[' ? ']' : open;
            int end = i + 1;
            // A doubled quote stands for itself inside the quotes.
            while (end < sql.Length && (sql[end] != close || close != ']' && end + 1 < sql.Length && sql[end + 1] == close))
                end += sql[end] == close ? 2 : 1;
            end = Math.Min(end, sql.Length - 1);
            yield return (sql[i..(end + 1)], true);
            i = start = end + 1;
        }
        if (start < sql.Length)
            yield return (sql[start..], false);
    }

    // Splits at a separator that stands outside quotes and parentheses.
    public static List<string> SplitTopLevel(string sql, char separator)
    {
        var parts = new List<string>();
        var current = new StringBuilder();
        int depth = 0;
        foreach (var (text, quoted) in Pieces(sql))
        {
            if (quoted)
            {
                current.Append(text);
                continue;
            }
            foreach (char c in text)
            {
                depth += c == '(' ? 1 : c == ')' ? -1 : 0;
                if (c == separator && depth == 0)
                {
                    parts.Add(current.ToString());
                    current.Clear();
                }
                else
                    current.Append(c);
            }
        }
        parts.Add(current.ToString());
        return parts.Where(p => p.Trim().Length > 0).ToList();
    }

    public static List<string> Split(string batch) => SplitTopLevel(batch, ';').Select(s => s.Trim()).ToList();

    // The arguments of a system procedure call, unquoted.
    public static List<string> Arguments(string text) =>
        SplitTopLevel(text, ',').Select(a => a.Trim().Trim('\'', '"')).ToList();

    public static string Rewrite(string sql, string version, int spid)
    {
        var result = new StringBuilder();
        bool where = false;
        foreach (var (text, quoted) in Pieces(sql))
        {
            if (quoted)
            {
                result.Append(text);
                continue;
            }
            string code = Regex.Replace(text, @"@@(version|spid)\b", m => m.Groups[1].Value.ToLowerInvariant() == "spid" ? spid.ToString() : "'" + version + "'", RegexOptions.IgnoreCase);
            // db..table and dbo.table name a table of the current database.
            code = Regex.Replace(code, @"\b\w+\.\.(?=\w)", "");
            code = Regex.Replace(code, @"\bdbo\.(?=\w|"")", "", RegexOptions.IgnoreCase);
            // convert(type, x) takes the type name as a string.
            code = Regex.Replace(code, @"\bconvert\s*\(\s*([a-z]+(?:\s*\([\d,\s]*\))?)\s*,", "convert('$1',", RegexOptions.IgnoreCase);
            code = Regex.Replace(code, @"\b0x([0-9a-f]*)\b", m => "X'" + (m.Groups[1].Length % 2 == 1 ? "0" : "") + m.Groups[1].Value + "'", RegexOptions.IgnoreCase);
            // In a condition, = NULL matches a null as on ASE, and != NULL a value.
            var keyword = Regex.Match(code, @"\bwhere\b", RegexOptions.IgnoreCase);
            int from = where ? 0 : keyword.Success ? keyword.Index : code.Length;
            where |= keyword.Success;
            string condition = Regex.Replace(code[from..], @"(!=|<>)\s*null\b", "is not null", RegexOptions.IgnoreCase);
            condition = Regex.Replace(condition, @"(?<![<>!])=\s*null\b", "is null", RegexOptions.IgnoreCase);
            result.Append(code[..from]).Append(condition);
        }
        return result.ToString();
    }
}
