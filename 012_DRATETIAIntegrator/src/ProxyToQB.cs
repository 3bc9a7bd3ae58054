/*
 * Native entry points from the bridge DLL and kernel32 that AuthZUtil uses for tracking, reading
 * the config file and fetching the company GUID.
 */
using System;
using System.Runtime.InteropServices;

using System.Text;

namespace DRATETIAIntegrator 
{

    class ProxyToQB
    {
        [System.Runtime.InteropServices.DllImport("FeaturesBridge.DLL", EntryPoint = "TrackLoginSync")]
        public static extern void TrackLoginSync(string code);

        [DllImport("FeaturesBridge.DLL", EntryPoint = "GetQBDataFolder", CallingConvention = CallingConvention.Cdecl)]
        public static extern String GetQBDataFolder();

        [DllImport("kernel32", EntryPoint = "GetPrivateProfileString")]
        public static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);

        /// <summary>
        /// Hands back a native string pointer that the caller must free with DeleteString once it
        /// has copied the text.
        /// </summary>
        [DllImport("FeaturesBridge.DLL", EntryPoint = "GetCompanyGuid", CallingConvention = CallingConvention.Cdecl)]
        public static extern void GetCompanyGuid(ref System.IntPtr companyGuid);

        [DllImport("FeaturesBridge.DLL", EntryPoint = "DeleteString", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool DeleteString(System.IntPtr ptrString);
    }
}
