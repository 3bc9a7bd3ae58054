namespace ManagedCommon.Utils
{
    public partial class ProxyToQb
    {
        /// <summary>The name of the open company (host value CompanyName); null when the host has none.</summary>
        public string GetCompanyName()
        {
            return GetHostValue("CompanyName");
        }
    }
}
