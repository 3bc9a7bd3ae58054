/*
 * Serves the given folder over HTTP at the environment's DCE base URL, forces or schedules a
 * download of the remote configuration from it, and then prints the value stored under one section
 * and key. PendingWork.Run sits inside the using block so the download finishes while the file
 * server is still listening.
 */
using System;

using ManagedConfigEngine.Utils.Downloader;

namespace Host.Commands
{
    internal static class ManagedConfigEngineCommands
    {
        [HostCommand("config-download", "config-download <server-folder> <section> <key> [force]",
            "017 remote configuration: download config.json (served from the folder at the environment's DCE URL), then GetValue")]
        private static int ConfigDownload(string[] args)
        {
            // The code reads the download server's base URL from the environment's DCE key: the stand-in listens there.
            var environment = ManagedCommon.QBEnvironment.QBEnvironment.CreateQBEnvironment();
            // A null environment and a missing DCE value both end the command with 1 before any
            // server is started.
            string dceUrl = environment != null ? environment.ReadBaseURLForKey("DCE") : null;
            if (string.IsNullOrEmpty(dceUrl))
            {
                Console.Error.WriteLine("Set the host values QBEnvironment=<name> and <name>.DCE=http://127.0.0.1:<port>/<path>/ first.");
                return 1;
            }
            using (new Stubs.FileServer.FileServer(dceUrl, args[0]))
            {
                FileDownload download = FileDownload.Instance;
                // force counts only when it is the fourth argument; anywhere else the download is
                // not forced.
                download.IsScheduledDownloadForced = args.Length > 3 && args[3] == "force";
                PendingWork.Run(download.DownloadFile);
            }
            // GetValue is called after the server has been disposed, so this lookup makes no
            // further use of it.
            Console.WriteLine(ManagedConfigEngine.ConfigEngine.Instance.GetValue(args[1], args[2]));
            return 0;
        }
    }
}
