using System;
using System.Runtime.InteropServices;

namespace ManagedCommon.Utils
{
    /// <summary>
    /// The managed side's way into the native host: values the host holds (company file, preferences, user) and
    /// commands sent to it. The host's entry points are QBHost_GetSetting / QBHost_Record (the native host stand-in,
    /// stubs/native). Members that the parts call are grouped in the ProxyToQb.*.cs files beside this one.
    /// </summary>
    public partial class ProxyToQb
    {
        [DllImport("QBHost", EntryPoint = "QBHost_GetSetting", CallingConvention = CallingConvention.Cdecl)]
        private static extern string QBHost_GetSetting(string key);

        [DllImport("QBHost", EntryPoint = "QBHost_Record", CallingConvention = CallingConvention.Cdecl)]
        private static extern void QBHost_Record(string line);

        /// <summary>The host's value for a key; null when the host has none.</summary>
        internal static string GetHostValue(string key)
        {
            return QBHost_GetSetting(key);
        }

        /// <summary>Sends a command or notification to the host.</summary>
        internal static void SendToHost(string command)
        {
            QBHost_Record(command);
        }
    }
}
