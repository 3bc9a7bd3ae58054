using System.Runtime.InteropServices;

namespace HomePageInsights.Utils
{
    /// <summary>
    /// The program's country versions, as the host's GetQBLocale gives them.
    /// </summary>
    public enum QBLocaleCountryVersions
    {
        QBLocaleUS = 0,
        QBLocaleCAN = 1
    }

    /// <summary>
    /// The insights widgets' way into the host (FeaturesBridge.DLL): the company's country version, the preferences that
    /// keep the widgets' filters and figures, and the reports that a chart click opens.
    /// </summary>
    public static class QBProxy
    {
        [DllImport("FeaturesBridge.DLL", EntryPoint = "GetQBLocale", CallingConvention = CallingConvention.Cdecl)]
        private static extern int FB_GetQBLocale();

        [DllImport("FeaturesBridge.DLL", EntryPoint = "GetUserPreferences_String", CallingConvention = CallingConvention.Cdecl)]
        private static extern string FB_GetUserPreferences_String(string key);

        [DllImport("FeaturesBridge.DLL", EntryPoint = "SetUserPreferences_String", CallingConvention = CallingConvention.Cdecl)]
        private static extern void FB_SetUserPreferences_String(string key, string value);

        [DllImport("FeaturesBridge.DLL", EntryPoint = "GetDbPreference", CallingConvention = CallingConvention.Cdecl)]
        private static extern string FB_GetDbPreference(string key);

        [DllImport("FeaturesBridge.DLL", EntryPoint = "SetDbPreference", CallingConvention = CallingConvention.Cdecl)]
        private static extern void FB_SetDbPreference(string key, string value);

        [DllImport("FeaturesBridge.DLL", EntryPoint = "LaunchCustomizedReport", CallingConvention = CallingConvention.Cdecl)]
        private static extern void FB_LaunchCustomizedReport(int reportId, int reportType, int dateMacro, int recordNumber);

        /// <summary>The company's country version (a QBLocaleCountryVersions value).</summary>
        public static int GetLocale()
        {
            return FB_GetQBLocale();
        }

        /// <summary>
        /// The signed-in user's value of a numbered preference in the company file; empty when none was saved. The host
        /// keeps one value per property: index 0.
        /// </summary>
        public static string ReadUserDBPreferences(uint propertyId, int index = 0)
        {
            return FB_GetUserPreferences_String(propertyId.ToString()) ?? string.Empty;
        }

        public static void WriteUserDBPreferences(uint propertyId, string value)
        {
            FB_SetUserPreferences_String(propertyId.ToString(), value);
        }

        /// <summary>
        /// A named preference: the user's when userPreference, else the company file's; empty when none was saved. The
        /// host keeps one value per name: index 0.
        /// </summary>
        public static string ReadPreferencesFromQB(string key, bool userPreference, int index)
        {
            return (userPreference ? FB_GetUserPreferences_String(key) : FB_GetDbPreference(key)) ?? string.Empty;
        }

        public static void WritePreferencesToQB(string key, string value, bool userPreference)
        {
            if (userPreference)
            {
                FB_SetUserPreferences_String(key, value);
            }
            else
            {
                FB_SetDbPreference(key, value);
            }
        }

        /// <summary>Opens a report of the host for a date range (the host's date macro), e.g. one customer's sales.</summary>
        public static void LaunchCustomizedReport(int reportId, int reportType, int dateMacro, int recordNumber)
        {
            FB_LaunchCustomizedReport(reportId, reportType, dateMacro, recordNumber);
        }
    }
}
