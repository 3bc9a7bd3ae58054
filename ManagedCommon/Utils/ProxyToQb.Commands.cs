namespace ManagedCommon.Utils
{
    public partial class ProxyToQb
    {
        /// <summary>Runs a command of the program ("qbw:..." string) in the host.</summary>
        public void ExecQBCommand(string command)
        {
            SendToHost("ExecQBCommand " + command);
        }

        /// <summary>Opens an address in the host's browser.</summary>
        public void LaunchQBBrowser(string url)
        {
            SendToHost("LaunchQBBrowser " + url);
        }
    }
}
