// Stand-in for the SQL Anywhere provider (stubs/SQLAnywhere): the SQL Anywhere date expressions that the parts' SQL
// uses, in SQLite's words. Dates are kept as ISO text (yyyy-MM-dd), which SQLite compares in date order.
// And what SQL Anywhere statements mean in a SQLite company file, which has one user, who owns every table and view
// and holds every right:
// - an owner-qualified name (QBAdminGroup.v_search_data) names the table or view itself: the owner is dropped (a
//   qualifier that is a table or a SQLite database, as in cf_pref_attribute.preference_id, stays);
// - GRANT and REVOKE give or take nothing: they run as a statement that does nothing.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

#if SAP
namespace Sap.Data.SQLAnywhere
#else
namespace iAnywhere.Data.SQLAnywhere
#endif
{
    internal static class SqlAnywhereDialect
    {
        private static readonly Regex s_todayPlusDays = new Regex(@"\bTODAY\s*\(\s*\)\s*([+-])\s*(\d+)", RegexOptions.IgnoreCase);
        private static readonly Regex s_today = new Regex(@"\bTODAY\s*\(\s*\)|\bCURRENT\s+DATE\b", RegexOptions.IgnoreCase);

        /// <summary>TODAY() and CURRENT DATE are today's date; TODAY() - 29 is the date 29 days before it.</summary>
        public static string ToSqlite(string sql)
        {
            sql = s_todayPlusDays.Replace(sql, m => string.Format("date('now','localtime','{0}{1} days')", m.Groups[1].Value, m.Groups[2].Value));
            return s_today.Replace(sql, "date('now','localtime')");
        }

        // Quoted text and identifiers are skipped; a dotted name gives its qualifier (1) and its name (2).
        private static readonly Regex s_dottedNames = new Regex(@"'(?:[^']|'')*'|""[^""]*""|\b([A-Za-z_][\w$]*)\s*\.\s*([A-Za-z_][\w$]*)\b");
        private static readonly Regex s_grant = new Regex(@"^\s*(GRANT|REVOKE)\b", RegexOptions.IgnoreCase);

        /// <summary>The statement as the connection's SQLite file runs it: the dates above, owners and rights as one user has them.</summary>
        public static string ToSqlite(string sql, SqliteConnection connection)
        {
            if (string.IsNullOrEmpty(sql))
            {
                return sql;
            }
            if (s_grant.IsMatch(sql))
            {
                return "SELECT 0 WHERE 0";
            }
            HashSet<string> known = null;
            return s_dottedNames.Replace(ToSqlite(sql), match =>
            {
                if (!match.Groups[1].Success)
                {
                    return match.Value;
                }
                known = known ?? ReadTablesAndDatabases(connection);
                return known.Contains(match.Groups[2].Value) && !known.Contains(match.Groups[1].Value) ? match.Groups[2].Value : match.Value;
            });
        }

        /// <summary>The names of the file's tables and views and of the connection's databases (main, temp, attached).</summary>
        private static HashSet<string> ReadTablesAndDatabases(SqliteConnection connection)
        {
            var names = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            using (SqliteCommand command = connection.CreateCommand())
            {
                command.CommandText = "SELECT name FROM sqlite_master WHERE type IN ('table', 'view') UNION SELECT name FROM pragma_database_list";
                using (SqliteDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        names.Add(reader.GetString(0));
                    }
                }
            }
            return names;
        }
    }
}
