/*
 * Gives the biz objects managed instance methods over native exports of FeaturesBridge.DLL, which
 * the host process must be able to load. Each public method passes its arguments unchanged to one
 * private extern and returns its result. The class keeps no state, so any instance serves. The DLL
 * is bound on the first call of an import, not when the class is created, so a missing DLL or
 * export throws only at that call.
 */
using System.Runtime.InteropServices;

namespace QBBizObjects.Utils
{
    /// <summary>
    /// The biz objects' calls into the host application's FeaturesBridge.DLL: ACE values, company (Db) and user
    /// preferences, product version and flavor, and host commands run now or after the current one.
    /// </summary>
    public class ProxyToQB
    {
        /// <summary>
        /// EntryPoint names the export, so the FB_ prefix exists only on the managed side. Cdecl
        /// must match how the export was built, or the stack is left unbalanced after the call.
        /// </summary>
        [DllImport("FeaturesBridge.DLL", EntryPoint = "GetACEValue", CallingConvention = CallingConvention.Cdecl)]
        private static extern string FB_GetACEValue(string key);

        [DllImport("FeaturesBridge.DLL", EntryPoint = "RunQBCommand", CallingConvention = CallingConvention.Cdecl)]
        private static extern void FB_RunQBCommand(string command);

        [DllImport("FeaturesBridge.DLL", EntryPoint = "RunQBCommandDelayed", CallingConvention = CallingConvention.Cdecl)]
        private static extern void FB_RunQBCommandDelayed(string command);

        /// <summary>
        /// No CharSet is set on these imports, so string keys, values and results cross with the
        /// default ANSI marshaling.
        /// </summary>
        [DllImport("FeaturesBridge.DLL", EntryPoint = "GetDbPreference", CallingConvention = CallingConvention.Cdecl)]
        private static extern string FB_GetDbPreference(string key);

        [DllImport("FeaturesBridge.DLL", EntryPoint = "SetDbPreference", CallingConvention = CallingConvention.Cdecl)]
        private static extern void FB_SetDbPreference(string key, string value);

        [DllImport("FeaturesBridge.DLL", EntryPoint = "GetUserPreferences_String", CallingConvention = CallingConvention.Cdecl)]
        private static extern string FB_GetUserPreferences_String(string key);

        [DllImport("FeaturesBridge.DLL", EntryPoint = "SetUserPreferences_String", CallingConvention = CallingConvention.Cdecl)]
        private static extern void FB_SetUserPreferences_String(string key, string value);

        [DllImport("FeaturesBridge.DLL", EntryPoint = "GetProductVersion", CallingConvention = CallingConvention.Cdecl)]
        private static extern int FB_GetProductVersion();

        [DllImport("FeaturesBridge.DLL", EntryPoint = "GetCurrentFlavor", CallingConvention = CallingConvention.Cdecl)]
        private static extern string FB_GetCurrentFlavor();

        [DllImport("FeaturesBridge.DLL", EntryPoint = "GetQBVersionInfo", CallingConvention = CallingConvention.Cdecl)]
        private static extern string FB_GetQBVersionInfo();

        /// <summary>
        /// These are instance wrappers over the static externs, so callers can hold a ProxyToQB. A
        /// null key or value is passed on as a null pointer.
        /// </summary>
        public string GetACEValue(string key) { return FB_GetACEValue(key); }
        public void RunQBCommand(string command) { FB_RunQBCommand(command); }
        public void RunQBCommandDelayed(string command) { FB_RunQBCommandDelayed(command); }
        public string GetDbPreference(string key) { return FB_GetDbPreference(key); }
        public void SetDbPreference(string key, string value) { FB_SetDbPreference(key, value); }
        public string GetUserPreferences_String(string key) { return FB_GetUserPreferences_String(key); }
        public void SetUserPreferences_String(string key, string value) { FB_SetUserPreferences_String(key, value); }
        public int GetProductVersion() { return FB_GetProductVersion(); }
        public string GetCurrentFlavor() { return FB_GetCurrentFlavor(); }
        public string GetQBVersionInfo() { return FB_GetQBVersionInfo(); }
    }
}
