// Stand-in for the SQL Anywhere provider (stubs/SQLAnywhere): the SQL Anywhere date expressions that the parts' SQL
// uses, in SQLite's words. Dates are kept as ISO text (yyyy-MM-dd), which SQLite compares in date order.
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

        /// <summary>TODAY() and CURRENT DATE are today's date; TODAY() - 29 is the date 29 days before it.</summary>
        public static string ToSqlite(string sql)
        {
            sql = s_todayPlusDays.Replace(sql, m => string.Format("date('now','localtime','{0}{1} days')", m.Groups[1].Value, m.Groups[2].Value));
            return s_today.Replace(sql, "date('now','localtime')");
        }
    }
}
