// Part of the SQL Server stand-in: rewrites the T-SQL forms the program uses into PostgreSQL,
// leaving string literals as they are.
using System.Text;
using System.Text.RegularExpressions;

namespace SqlServerStandIn
{
    public static class TSql
    {
        private static readonly Regex Convert120 = new Regex(@"\bconvert\s*\(\s*(?:var)?char\s*\(\s*(\d+)\s*\)\s*,", RegexOptions.IgnoreCase);

        public static string Rewrite(string sql)
        {
            StringBuilder result = new StringBuilder();
            int i = 0;
            while (i < sql.Length)
            {
                int quote = sql.IndexOf('\'', i);
                if (quote < 0) quote = sql.Length;
                result.Append(RewriteCode(sql.Substring(i, quote - i)));
                if (quote == sql.Length) break;
                int end = quote + 1;
                while (end < sql.Length && (sql[end] != '\'' || (end + 1 < sql.Length && sql[end + 1] == '\'')))
                {
                    end += sql[end] == '\'' ? 2 : 1;
                }
                result.Append(sql, quote, System.Math.Min(end + 1, sql.Length) - quote);
                i = end + 1;
            }
            return RewriteConvert(result.ToString());
        }

        private static string RewriteCode(string code)
        {
            code = Regex.Replace(code, @"\[(\w+)\]", "$1");
            // Whole seconds only, unlike getdate in SQL Server, which keeps fractions of a second.
            code = Regex.Replace(code, @"\bgetdate\s*\(\s*\)", "LOCALTIMESTAMP(0)", RegexOptions.IgnoreCase);
            // lastval() takes the session's last sequence value from any table, unlike
            // scope_identity, which counts only identity inserts in the current scope.
            code = Regex.Replace(code, @"\bscope_identity\s*\(\s*\)", "lastval()", RegexOptions.IgnoreCase);
            code = Regex.Replace(code, @"@@identity\b", "lastval()", RegexOptions.IgnoreCase);
            code = Regex.Replace(code, @"\bisnull\s*\(", "coalesce(", RegexOptions.IgnoreCase);
            code = Regex.Replace(code, @"\blike\b", "ILIKE", RegexOptions.IgnoreCase);
            return code;
        }

        /// <summary>
        /// convert(varchar(n)|char(n), x, 120) -> left(CAST(x AS text), n): style 120 is 'yyyy-mm-dd hh:mi:ss'
        /// </summary>
        private static string RewriteConvert(string sql)
        {
            Match match;
            while ((match = Convert120.Match(sql)).Success)
            {
                int depth = 0, start = match.Index + match.Length, comma = -1, end = start;
                for (; end < sql.Length; end++)
                {
                    char c = sql[end];
                    if (c == '\'') { end = sql.IndexOf('\'', end + 1); continue; }
                    if (c == '(') depth++;
                    else if (c == ')') { if (depth == 0) break; depth--; }
                    else if (c == ',' && depth == 0) comma = end;
                }
                // The style argument is dropped, so every style gives the same text, unlike SQL
                // Server.
                string value = sql.Substring(start, (comma < 0 ? end : comma) - start);
                sql = sql.Substring(0, match.Index) + "left(CAST(" + value + " AS text), " + match.Groups[1].Value + ")" + sql.Substring(end + 1);
            }
            return sql;
        }
    }
}
