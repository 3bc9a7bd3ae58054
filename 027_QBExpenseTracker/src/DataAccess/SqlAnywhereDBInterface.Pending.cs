// Interim, until stubs/SQLAnywhere (the SQL Anywhere provider over SQLite) is in the build: SqlAnywhereDBConnection.cs
// is left out (QBExpenseTracker.csproj) and no company database can be opened, so the block totals stay empty.
namespace QBExpenseTracker.DataAccess
{
    internal class SqlAnywhereDBInterface : System.IDisposable
    {
        public bool Connect(string connectionString) { return false; }
        public System.Collections.Hashtable ExecuteQuery(string query) { throw new System.InvalidOperationException("not connected"); }
        public void Disconnect() { }
        public void Dispose() { }
    }
}
