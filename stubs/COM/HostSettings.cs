// Stand-in plumbing: the managed face of the native host stand-in (stubs/native) for the stand-ins in stubs/. The
// stand-ins read the host's values and record the requests they are sent through libqbhost's two entry points.
using System.Runtime.InteropServices;

namespace QBHostStandIn
{
    internal static class HostSettings
    {
        [DllImport("QBHost", EntryPoint = "QBHost_GetSetting", CallingConvention = CallingConvention.Cdecl)]
        internal static extern string Value(string key);

        [DllImport("QBHost", EntryPoint = "QBHost_Record", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void Record(string line);
    }
}
