/*
 * Declares native entry points in FeaturesBridge.DLL and kernel32. LogMessage passes each message
 * to the native TrackLoginSync and then writes it to the managed trace as info.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using ManagedCommon.Utils.Tracing;

namespace IxroRel
{
    class ProxyToQB
    {

        [DllImport("FeaturesBridge.DLL")]
        public static extern void TrackLoginSync(String code);

        /// <summary>
        /// Declared Cdecl, while TrackLoginSync uses the default calling convention.
        /// </summary>
        [DllImport("FeaturesBridge.DLL", CallingConvention = CallingConvention.Cdecl)]
        public static extern string GetQBDataFolder();

        [DllImport("kernel32")]
        public static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);

        public static void LogMessage(String message)
        {
            TrackLoginSync(message);
            TraceMessage.Info(message);
        }
    }
}
