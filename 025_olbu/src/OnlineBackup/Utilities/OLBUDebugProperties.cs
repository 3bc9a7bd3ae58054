using System;
using System.IO;
using System.Linq;
using OAuthHelper;

namespace OnlineBackup.Utilities
{
    /// <summary>
    /// The online backup's local properties: "name=value" lines of OLBUDebug.properties in the data folder, e.g.
    /// IsRestAPIEnabled=true, RestAPIURL (the service's REST endpoint), QuickBaseStore (the record store),
    /// OAuthEnvironment, BackUpConflictFromQuickBase.
    /// </summary>
    public static class OLBUDebugProperties
    {
        /// <summary>The service environment (property OAuthEnvironment), production when it names none.</summary>
        public static OAuthEnvironment OAuthEnvironment
        {
            get
            {
                OAuthEnvironment environment;
                return Enum.TryParse(GetOLBUProperty("OAuthEnvironment"), true, out environment) ? environment : OAuthEnvironment.QuickBase_Prod;
            }
        }

        /// <summary>The property's value; null when it is not set.</summary>
        public static string GetOLBUProperty(string name)
        {
            string path = Path.Combine(OLBUPersistedSettings.DataFolder, "OLBUDebug.properties");
            if (!File.Exists(path))
            {
                return null;
            }
            return File.ReadAllLines(path).Select(line => line.Split(new[] { '=' }, 2))
                .Where(pair => pair.Length == 2 && string.Equals(pair[0].Trim(), name, StringComparison.OrdinalIgnoreCase))
                .Select(pair => pair[1].Trim()).FirstOrDefault();
        }

        public static bool GetOLBUPropertyBool(string name, bool defaultValue)
        {
            bool value;
            return bool.TryParse(GetOLBUProperty(name), out value) ? value : defaultValue;
        }
    }
}
