// Stand-in for the SQL Anywhere provider (stubs/SQLAnywhere): the SQL Anywhere date expressions that the parts' SQL
// uses, in SQLite's words. Dates are kept as ISO text (yyyy-MM-dd), which SQLite compares in date order. Row locks:
// SQLite locks the whole file, so the lock hints go and the serializable transaction (BEGIN IMMEDIATE) holds the lock;
// the connection's blocking timeout is how long a statement waits for another connection's lock.
using System;
using System.Text.RegularExpressions;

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
        private static readonly Regex s_lockHints = new Regex(@"\s+WITH\s*\(\s*XLOCK\s*\)|\s+FOR\s+UPDATE\b", RegexOptions.IgnoreCase);
        private static readonly Regex s_blockingTimeout = new Regex(@"^\s*SET\s+TEMPORARY\s+OPTION\s+blocking_timeout\s*=\s*'?(\d+)'?\s*;?\s*$", RegexOptions.IgnoreCase);

        /// <summary>
        /// SET TEMPORARY OPTION blocking_timeout = n (milliseconds): true, with the wait in seconds, as SQLite counts it
        /// (n rounded to the nearest second; 0: a locked file fails at once).
        /// </summary>
        public static bool IsBlockingTimeoutOption(string sql, out int seconds)
        {
            Match m = s_blockingTimeout.Match(sql ?? string.Empty);
            seconds = m.Success ? (int)Math.Round(int.Parse(m.Groups[1].Value) / 1000.0, MidpointRounding.AwayFromZero) : 0;
            return m.Success;
        }

        /// <summary>
        /// TODAY() and CURRENT DATE are today's date; TODAY() - 29 is the date 29 days before it; WITH(XLOCK) and FOR UPDATE
        /// go (the transaction holds the lock).
        /// </summary>
        public static string ToSqlite(string sql)
        {
            sql = s_lockHints.Replace(sql, string.Empty);
            sql = s_todayPlusDays.Replace(sql, m => string.Format("date('now','localtime','{0}{1} days')", m.Groups[1].Value, m.Groups[2].Value));
            return s_today.Replace(sql, "date('now','localtime')");
        }
    }
}
