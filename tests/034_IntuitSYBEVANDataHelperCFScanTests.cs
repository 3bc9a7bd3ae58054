/*
 * Checks the company file scan and the watcher in a temp folder of each test's own. Scan writes
 * descriptor files next to each company file and returns the files whose descriptors it changed.
 * The watcher reacts to creates, deletes and renames in the background, so the watcher tests poll
 * the folder listing until it matches or ten seconds pass.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using Host.Commands;
using Intuit.SYBEVAN.DataHelper.CFScan;
using Xunit;

namespace Tests
{
    public class CFScanTests : IDisposable
    {
        // a rename as users make it (Mono's File.Move links the new name and unlinks the old: no rename event)
        [DllImport("libc", SetLastError = true)]
        private static extern int rename(string oldPath, string newPath);

        /// <summary>
        /// Named with a Guid, so tests never share a folder. It starts with a "b" subfolder and is
        /// deleted recursively on dispose.
        /// </summary>
        private readonly string m_folder = Path.Combine(Path.GetTempPath(), "cfscan-" + Guid.NewGuid().ToString("N"));

        public CFScanTests()
        {
            Directory.CreateDirectory(Path.Combine(m_folder, "b"));
        }

        public void Dispose()
        {
            Directory.Delete(m_folder, true);
        }

        private string PathOf(string name)
        {
            return Path.Combine(m_folder, name);
        }

        private void WaitFor(params string[] entries)
        {
            var clock = Stopwatch.StartNew();
            // Compares the listings joined with spaces and polls every 100 ms for up to 10 s. The
            // final Assert then reports the actual entries if the wait timed out.
            while (string.Join(" ", CFScanCommands.CompanyFileEntries(m_folder)) != string.Join(" ", entries) && clock.Elapsed.TotalSeconds < 10)
            {
                Thread.Sleep(100);
            }
            Assert.Equal(entries, CFScanCommands.CompanyFileEntries(m_folder));
        }

        [Fact]
        public void ScanGivesCompanyFilesTheirDescriptorsAndReportsTheOnesItWrote()
        {
            File.WriteAllText(PathOf("One.qbw"), "");
            File.WriteAllText(PathOf(Path.Combine("b", "Two.QBA")), "");
            File.WriteAllText(PathOf(Path.Combine("b", "notes.txt")), "");
            // a descriptor left from elsewhere is rewritten
            File.WriteAllText(PathOf("One.qbw.ND"), "FilePath=/elsewhere/One.qbw");

            // The false argument is the cancel flag, and the per-folder callback does nothing.
            // Files of other kinds, such as notes.txt, are skipped.
            ArrayList altered = CFScanCommands.Scan(new[] { m_folder }, false, folder => { });

            // Both company files are reported: Two had no descriptor, and One's held another path.
            Assert.Equal(new[] { PathOf("One.qbw"), PathOf(Path.Combine("b", "Two.QBA")) }, altered.ToArray());
            Assert.Contains("FilePath=" + PathOf("One.qbw"), File.ReadAllText(PathOf("One.qbw.ND")));
            // The .ND descriptor holds "FilePath=" and the .DSN holds "DBF=", each followed by the
            // file's full path.
            Assert.Contains("DBF=" + PathOf(Path.Combine("b", "Two.QBA")), File.ReadAllText(PathOf(Path.Combine("b", "Two.QBA.DSN"))));
            // descriptors that hold the right file are left alone
            Assert.Empty(CFScanCommands.Scan(new[] { m_folder }, false, folder => { }));
        }

        [Fact]
        public void CancelledScanStopsBeforeTheRest()
        {
            for (int i = 0; i < 300; i++)
            {
                Directory.CreateDirectory(PathOf("d" + i));
                File.WriteAllText(PathOf(Path.Combine("d" + i, "C.qbw")), "");
            }
            // With the cancel flag true the scan stops early, so fewer than the 300 files are
            // reported.
            Assert.InRange(CFScanCommands.Scan(new[] { m_folder }, true, folder => { }).Count, 0, 299);
        }

        [Fact]
        public void WatcherKeepsDescriptorsOfCreatedAndDeletedCompanyFiles()
        {
            var watcher = new CFWatcher(m_folder, true);
            File.WriteAllText(PathOf(Path.Combine("b", "Co.qbw")), "");
            // A new company file gets a .DSN, a .ND and a SearchIndex folder beside it. Deleting
            // the file removes all three.
            WaitFor("b/Co.qbw", "b/Co.qbw.DSN", "b/Co.qbw.ND", "b/Co.qbw.SearchIndex");
            File.Delete(PathOf(Path.Combine("b", "Co.qbw")));
            WaitFor();
            watcher.StopWatching();
        }

        [Fact]
        public void WatcherMovesDescriptorsAndSearchIndexOfARenamedCompanyFile()
        {
            var watcher = new CFWatcher(m_folder, true);
            File.WriteAllText(PathOf("Co.qbw"), "");
            WaitFor("Co.qbw", "Co.qbw.DSN", "Co.qbw.ND", "Co.qbw.SearchIndex");
            // A file inside the index proves the folder is moved rather than created anew.
            File.WriteAllText(PathOf(Path.Combine("Co.qbw.SearchIndex", "segments.gen")), "index");

            Assert.Equal(0, rename(PathOf("Co.qbw"), PathOf("New.qbw")));

            WaitFor("New.qbw", "New.qbw.DSN", "New.qbw.ND", "New.qbw.SearchIndex");
            Assert.Equal("index", File.ReadAllText(PathOf(Path.Combine("New.qbw.SearchIndex", "segments.gen"))));
            Assert.Contains("FilePath=" + PathOf("New.qbw"), File.ReadAllText(PathOf("New.qbw.ND")));
            watcher.StopWatching();
        }
    }
}
