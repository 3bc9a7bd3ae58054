namespace ManagedCommon.Utils
{
    public partial class ProxyToQb
    {
        /// <summary>The name of the open company (host value CompanyName); null when the host has none.</summary>
        public string GetCompanyName()
        {
            return GetHostValue("CompanyName");
        }

        /// <summary>The company's e-mail address (host value CompanyEmailID); empty when the host has none.</summary>
        public string GetCompanyEmailID()
        {
            return GetHostValue("CompanyEmailID") ?? string.Empty;
        }

        /// <summary>Whether the company file is open in multi-user mode (host value IsMultiUserMode).</summary>
        public bool IsMultiUserMode()
        {
            return IsHostFlagSet("IsMultiUserMode", false);
        }
    }
}
