using System;

namespace ManagedCommon.Utils
{
    // Members used by the remote configuration download (017).
    public partial class ProxyToQb
    {
        /// <summary>The program's major version (host value QBMajorVersion); 0 when the host gives none.</summary>
        public int GetQBMajorVersion()
        {
            int version;
            return int.TryParse(GetHostValue("QBMajorVersion"), out version) ? version : 0;
        }

        /// <summary>Whether the host sees an Internet connection (host value InternetConnected; connected unless it says 0/false).</summary>
        public bool IsInternetConnected()
        {
            string value = GetHostValue("InternetConnected");
            return value == null || !(value == "0" || value.Equals("false", StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>The program's install folder (host value StartupDirectory; else the folder of the running program).</summary>
        public string GetStartupDirectory()
        {
            return GetHostValue("StartupDirectory") ?? AppDomain.CurrentDomain.BaseDirectory;
        }
    }
}
