/*
 * Tests run the online backup code against a fresh data folder whose OLBUDebug.properties names
 * either a record store path or a local REST URL. The two preference tests expect nothing to reach
 * either target: saved file sets read back as null, no store folder appears, and the REST server's
 * folder stays empty. The backup time test checks the default schedule and a saved time. The purge
 * test builds a small folder tree and checks the file count and size of each set on the shared
 * view model.
 */
using System;
using System.IO;
using System.Linq;
using Host.Commands;
using OnlineBackup;
using OnlineBackup.Data_Protect;
using OnlineBackup.Utilities;
using Stubs.OnlineBackupService;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Online backup over its stand-ins: a data folder per test with properties naming the record store or the REST
    /// stand-in. No test gives the account's DBid (only activating the paid service does): the preference and multi-PC
    /// jobs are tested as stopping at the activation gate.
    /// </summary>
    public class OlbuTests : IDisposable
    {
        /// <summary>
        /// A unique folder per test; Dispose removes it with everything under it.
        /// </summary>
        private readonly string m_dir = Path.Combine(Path.GetTempPath(), "olbu-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Only the multi-PC test starts a server, hence the null check in Dispose.
        /// </summary>
        private PreferenceServer m_server;

        public OlbuTests()
        {
            // DataFolder is static, so each test resets it before writing properties.
            OLBUPersistedSettings.DataFolder = Path.Combine(m_dir, "data");
            Properties("QuickBaseStore=" + Path.Combine(m_dir, "store"));
        }

        public void Dispose()
        {
            m_server?.Dispose();
            Directory.Delete(m_dir, true);
        }

        /// <summary>
        /// Each call replaces the whole properties file rather than adding lines.
        /// </summary>
        private static void Properties(params string[] lines)
        {
            Directory.CreateDirectory(OLBUPersistedSettings.DataFolder);
            File.WriteAllLines(Path.Combine(OLBUPersistedSettings.DataFolder, "OLBUDebug.properties"), lines);
        }

        [Fact]
        public void FileSetPreferencesStayOffTheAccountWithoutActivation()
        {
            QuickBaseBackupPref.SaveFileSetPrefToQuickBase(new[] { "Company" }, new[] { "/srv/b.qbw" }, new[] { "/srv/notes" });
            string[] selected, qbFiles, custom;
            QuickBaseBackupPref.GetFileSetPrefFromQuickBase(out selected, out qbFiles, out custom);
            Assert.Null(selected);
            Assert.Null(qbFiles);
            Assert.Null(custom);
            // The store path from the constructor is never created when nothing is written.
            Assert.False(Directory.Exists(Path.Combine(m_dir, "store")));
        }

        [Fact]
        public void MultiPCBackupStaysOffTheAccountWithoutActivation()
        {
            string url = TestHost.FreeLocalUrl("/olbu/");
            string service = Path.Combine(m_dir, "service");
            m_server = new PreferenceServer(url, service);
            Properties("IsRestAPIEnabled=true", "RestAPIURL=" + url);
            // The settings file holds an empty DBid element.
            File.WriteAllText(Path.Combine(OLBUPersistedSettings.DataFolder, "OLBUSettings.xml"), "<OLBUPersistedSettings><DBid /></OLBUPersistedSettings>");
            QuickBaseDBPref.UpdateActiveBackupEntry(DateTime.Now);
            Assert.False(QuickBaseDBPref.CheckForPossibleActiveBackup());
            Assert.False(QuickBaseDBPref.CheckAndUpdateActiveBackup(false, DateTime.Now));
            QuickBaseDBPref.HandleMultiPCUse();
            QuickBaseDBPref.RemovePCFromAppList();
            Assert.Empty(Directory.GetFiles(service));
            // Switching back to the record store still writes nothing.
            Properties("QuickBaseStore=" + Path.Combine(m_dir, "store"));
            QuickBaseDBPref.UpdateActiveBackupEntry(DateTime.Now);
            Assert.False(Directory.Exists(Path.Combine(m_dir, "store")));
        }

        [Fact]
        public void BackupTimePageShowsTheScheduledTimeAndSavesThePicked()
        {
            // With no saved time the default lies about two hours ahead; the 1.9 to 2.1 hour
            // window allows for run time.
            Assert.InRange(OlbuCommands.LoadBackupTime(), DateTime.Now.AddHours(1.9), DateTime.Now.AddHours(2.1));
            DateTime picked = DateTime.Today.AddDays(1).AddHours(7.5);
            OlbuCommands.SaveBackupTime(picked);
            Assert.Equal(picked, OlbuCommands.LoadBackupTime());
            File.Delete(Path.Combine(OLBUPersistedSettings.DataFolder, "IDPScheduler.txt"));
            // The picked time is still expected after the scheduler file is gone.
            Assert.Equal(picked, OlbuCommands.LoadBackupTime());
        }

        [Fact]
        public void PurgePageCountsEachFileSet()
        {
            string folder = Path.Combine(m_dir, "docs");
            Directory.CreateDirectory(Path.Combine(folder, "sub"));
            File.WriteAllText(Path.Combine(folder, "a.txt"), "12345");
            // Two files of 5 and 3 bytes, one in a subfolder, give a count of 2 and a size of 8.
            File.WriteAllText(Path.Combine(folder, "sub", "b.txt"), "123");
            var sets = OLBUViewModel.Instance.PurgeFileSetDefinitionCollection;
            sets.Clear();
            sets.Add(new FileSetDefinition { FileSetName = "Docs", Paths = new[] { folder, "/nonexistent" } });
            OLBUViewModel.Instance.AddCustomFolders();
            OlbuCommands.PurgePageShown();
            // AddCustomFolders adds a second set, which counts 0 files; the missing path adds
            // nothing to the first set.
            Assert.Equal(new[] { "2", "0" }, sets.Select(s => s.FileSetQtyString));
            Assert.Equal(8, sets[0].FileSetSize);
            Assert.False(sets[0].Calculating);

            OLBUViewModel.Instance.DeleteFileList(OLBUViewModel.defaultMyCustomData.Name);
            // Deleting by the default custom set's name leaves only Docs.
            Assert.Single(sets);
        }
    }
}
