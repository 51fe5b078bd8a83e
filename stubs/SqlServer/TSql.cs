// Part of the stand-in for SQL Server's client: rewrites the T-SQL forms of the sync classes that
// PostgreSQL lacks. Everything else is handed on unchanged.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace IS.DaldeNia.Stubs.SqlServer
{
    internal static class TSql
    {
        private static readonly Regex MergeHead = new Regex(@"^\s*MERGE\s+(?:INTO\s+)?(?<table>\w+)\s+(?:AS\s+)?(?<alias>\w+)\s+USING\s*\(\s*SELECT\s+", RegexOptions.IgnoreCase);
        private static readonly Regex SourceItem = new Regex(@"^(?<expr>.*?)\s+AS\s+(?<name>\w+)\s*$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        private static readonly Regex UpdateSet = new Regex(@"(?<head>\bUPDATE\s+SET\s+)(?<list>.*?)(?=\bWHEN\b|;|$)", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        private static readonly Regex Word = new Regex(@"[A-Za-z_][A-Za-z0-9_]*");

        /// <summary>
        /// The statement as PostgreSQL takes it: [dbo]. and [ ] quoting dropped (the schema's names are
        /// unquoted); MERGE with the target's alias on the SET columns and with its source values cast
        /// to the target's column types (T-SQL types a NULL or a text literal by where it goes);
        /// INFORMATION_SCHEMA names compared without case, as SQL Server's catalog does.
        /// </summary>
        public static string ToPostgreSql(string sql, Func<string, Dictionary<string, string>> columnTypes)
        {
            sql = Unbracket(sql);
            var merge = MergeHead.Match(sql);
            if (merge.Success)
            {
                sql = Merge(sql, merge, columnTypes(merge.Groups["table"].Value));
            }
            if (sql.IndexOf("INFORMATION_SCHEMA.", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                sql = Regex.Replace(sql, @"\b(\w+)\s*=\s*(@\w+)", "lower($1) = lower($2)");
            }
            return sql;
        }

        /// <summary>
        /// The words of a statement by their lower-case form, each in its first spelling there.
        /// </summary>
        public static Dictionary<string, string> Spellings(string sql)
        {
            var spellings = new Dictionary<string, string>();
            foreach (Match word in Word.Matches(sql))
            {
                var key = word.Value.ToLowerInvariant();
                if (!spellings.ContainsKey(key))
                {
                    spellings[key] = word.Value;
                }
            }
            return spellings;
        }

        private static string Unbracket(string sql)
        {
            var result = new StringBuilder(sql.Length);
            var inString = false;
            for (var i = 0; i < sql.Length; i++)
            {
                var c = sql[i];
                if (c == '\'')
                {
                    inString = !inString;
                }
                if (inString || c != '[')
                {
                    result.Append(c);
                    continue;
                }
                var name = new StringBuilder();
                for (i++; i < sql.Length && !(sql[i] == ']' && (i + 1 >= sql.Length || sql[i + 1] != ']')); i++)
                {
                    name.Append(sql[i]);
                    if (sql[i] == ']')
                    {
                        i++;
                    }
                }
                if (string.Equals(name.ToString(), "dbo", StringComparison.OrdinalIgnoreCase) && i + 1 < sql.Length && sql[i + 1] == '.')
                {
                    i++;
                    continue;
                }
                result.Append(name);
            }
            return result.ToString();
        }

        private static string Merge(string sql, Match head, Dictionary<string, string> targetTypes)
        {
            var start = head.Index + head.Length;
            var end = ClosingParenthesis(sql, start);
            var source = Split(sql.Substring(start, end - start)).Select(item =>
            {
                var named = SourceItem.Match(item);
                string type;
                return named.Success && targetTypes.TryGetValue(named.Groups["name"].Value, out type)
                    ? "CAST(" + named.Groups["expr"].Value.Trim() + " AS " + type + ") AS " + named.Groups["name"].Value
                    : item;
            });
            var alias = Regex.Escape(head.Groups["alias"].Value);
            var rest = UpdateSet.Replace(sql.Substring(end), m => m.Groups["head"].Value
                + Regex.Replace(m.Groups["list"].Value, @"(^|,)\s*" + alias + @"\.", "$1", RegexOptions.IgnoreCase));
            return "MERGE INTO " + head.Groups["table"].Value + " AS " + head.Groups["alias"].Value + " USING (SELECT " + string.Join(", ", source) + rest;
        }

        /// <summary>
        /// The position of the parenthesis that closes the one opened before <paramref name="start"/>.
        /// </summary>
        private static int ClosingParenthesis(string sql, int start)
        {
            var depth = 1;
            var inString = false;
            for (var i = start; i < sql.Length; i++)
            {
                var c = sql[i];
                if (c == '\'')
                {
                    inString = !inString;
                }
                else if (!inString && c == '(')
                {
                    depth++;
                }
                else if (!inString && c == ')' && --depth == 0)
                {
                    return i;
                }
            }
            throw new ArgumentException("Незакрытая скобка в команде: " + sql);
        }

        /// <summary>
        /// A select list split at its top-level commas.
        /// </summary>
        private static List<string> Split(string list)
        {
            var items = new List<string>();
            var depth = 0;
            var inString = false;
            var from = 0;
            for (var i = 0; i < list.Length; i++)
            {
                var c = list[i];
                if (c == '\'')
                {
                    inString = !inString;
                }
                else if (!inString && c == '(')
                {
                    depth++;
                }
                else if (!inString && c == ')')
                {
                    depth--;
                }
                else if (!inString && depth == 0 && c == ',')
                {
                    items.Add(list.Substring(from, i - from));
                    from = i + 1;
                }
            }
            items.Add(list.Substring(from));
            return items;
        }
    }
}
