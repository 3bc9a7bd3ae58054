// Stand-in for the SQL Anywhere provider (stubs/SQLAnywhere): SQL Anywhere statements that SQLite can't run as they
// are written, read as what they mean in a SQLite company file. That file has one user, who owns every table and view
// and holds every right, so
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
    internal static class SADialect
    {
        // Quoted text and identifiers are skipped; a dotted name gives its qualifier (1) and its name (2).
        private static readonly Regex Names = new Regex(@"'(?:[^']|'')*'|""[^""]*""|\b([A-Za-z_][\w$]*)\s*\.\s*([A-Za-z_][\w$]*)\b");
        private static readonly Regex Grant = new Regex(@"^\s*(GRANT|REVOKE)\b", RegexOptions.IgnoreCase);

        internal static string ToSqlite(string sql, SqliteConnection connection)
        {
            if (string.IsNullOrEmpty(sql))
            {
                return sql;
            }
            if (Grant.IsMatch(sql))
            {
                return "SELECT 0 WHERE 0";
            }
            HashSet<string> known = null;
            return Names.Replace(sql, match =>
            {
                if (!match.Groups[1].Success)
                {
                    return match.Value;
                }
                known = known ?? ReadTablesAndDatabases(connection);
                string qualifier = match.Groups[1].Value;
                string name = match.Groups[2].Value;
                return known.Contains(name) && !known.Contains(qualifier) ? name : match.Value;
            });
        }

        /// <summary>
        /// The names of the file's tables and views and of the connection's databases (main, temp, attached).
        /// </summary>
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
