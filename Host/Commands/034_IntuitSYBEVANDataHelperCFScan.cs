using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Intuit.SYBEVAN.DataHelper.CFScan;

namespace Host.Commands
{
    /// <summary>
    /// 034 company-file scanner and watcher, as the database server manager runs them.
    /// </summary>
    public static class CFScanCommands
    {
        private static readonly Regex CompanyFileEntry = new Regex(@"\.(qbw|qba|ND|DSN|SearchIndex)$");

        /// <summary>
        /// Scans the folders (CFScan.ScanFolders), cancelled right after it starts when asked (CancelScan); each
        /// FolderChange goes to folderChanged. Gives ScanDone's list: the company files whose .ND or .DSN file the
        /// scan wrote.
        /// </summary>
        public static ArrayList Scan(ICollection folders, bool cancel, Action<string> folderChanged)
        {
            ArrayList altered = null;
            var scan = new CFScan();
            using (var done = new ManualResetEvent(false))
            {
                scan.FolderChange += (sender, folder) => folderChanged(folder);
                scan.ScanDone += (sender, changedList) =>
                {
                    altered = changedList;
                    done.Set();
                };
                scan.ScanFolders(folders);
                if (cancel)
                {
                    scan.CancelScan();
                }
                // no folder starts no scan, and no ScanDone comes
                if (folders.Count > 0 && !done.WaitOne(TimeSpan.FromMinutes(30)))
                {
                    throw new TimeoutException("The scan did not finish");
                }
            }
            return altered ?? new ArrayList();
        }

        /// <summary>
        /// The company files under the folder and the files and folders kept beside them (.ND, .DSN, .SearchIndex),
        /// relative to the folder, in order.
        /// </summary>
        public static string[] CompanyFileEntries(string folder)
        {
            return Directory.GetFileSystemEntries(folder, "*", SearchOption.AllDirectories)
                .Where(entry => CompanyFileEntry.IsMatch(entry))
                .Select(entry => entry.Substring(folder.TrimEnd(Path.DirectorySeparatorChar).Length + 1))
                .OrderBy(entry => entry, StringComparer.Ordinal).ToArray();
        }

        [HostCommand("cf-scan", "cf-scan [--cancel] [folder...]", "034 scan folders (none: the local drives) for company files")]
        private static int ScanCommand(string[] args)
        {
            bool cancel = args.Length > 0 && args[0] == "--cancel";
            ICollection folders = args.Skip(cancel ? 1 : 0).ToArray();
            if (folders.Count == 0)
            {
                folders = CFScan.GetLocalDrives();
            }
            ArrayList altered = Scan(folders, cancel, folder => Console.WriteLine("scanning {0}", folder));
            Console.WriteLine("scan done: {0} company files given new .ND / .DSN files", altered.Count);
            foreach (string companyFile in altered)
            {
                Console.WriteLine("  {0}", companyFile);
            }
            return 0;
        }

        [HostCommand("cf-watch", "cf-watch <folder> [seconds]", "034 watch a folder: company files keep their .ND / .DSN / .SearchIndex in step")]
        private static int WatchCommand(string[] args)
        {
            var watcher = new CFWatcher(args[0], true);
            DateTime end = DateTime.Now.AddSeconds(args.Length > 1 ? int.Parse(args[1]) : 60);
            string shown = null;
            Console.WriteLine("watching {0} until {1:T}", args[0], end);
            while (DateTime.Now < end)
            {
                string[] found = CompanyFileEntries(args[0]);
                string entries = found.Length == 0 ? "(no company files)" : string.Join(Environment.NewLine + "  ", found);
                if (entries != shown)
                {
                    Console.WriteLine("{0:T}:{1}  {2}", DateTime.Now, Environment.NewLine, entries);
                    shown = entries;
                }
                Thread.Sleep(500);
            }
            watcher.StopWatching();
            return 0;
        }
    }
}
