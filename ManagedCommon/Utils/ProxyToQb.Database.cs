namespace ManagedCommon.Utils
{
    public partial class ProxyToQb
    {
        /// <summary>
        /// The connection string of the open company file's database (host value DBConnectionString, as the native
        /// core's GetDBConnectionString gives it, e.g. <c>UID=...;PWD=...;DBN=...;ENG=...;DBF=...</c>); null when the
        /// host has none.
        /// </summary>
        public string GetDbConnectionString()
        {
            return GetHostValue("DBConnectionString");
        }
    }
}
