using System;
using System.IO;
using System.Linq;
using Host.Commands;
using Intuit.Platform.Client.Core;
using OnlineBackup;
using OnlineBackup.Data_Protect;
using OnlineBackup.Utilities;
using Stubs.OnlineBackupService;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Online backup over its stand-ins: a data folder per test (settings with the account's DBid, properties naming the
    /// record store or the REST stand-in); this machine's GUID is the registry stand-in's setting.
    /// </summary>
    public class OlbuTests : IDisposable
    {
        private const string MachineGuidSetting = @"SOFTWARE\Microsoft\Cryptography\MachineGuid";
        private readonly string m_dir = Path.Combine(Path.GetTempPath(), "olbu-" + Guid.NewGuid().ToString("N"));
        private PreferenceServer m_server;

        public OlbuTests()
        {
            OLBUPersistedSettings.DataFolder = Path.Combine(m_dir, "data");
            Properties("QuickBaseStore=" + Path.Combine(m_dir, "store"));
            OLBUPersistedSettings settings = OLBUPersistedSettings.GetInstance();
            settings.DBid = "bq1";
            settings.WriteDataToDisk();
            TestHost.Set(MachineGuidSetting, "guid-A");
        }

        public void Dispose()
        {
            m_server?.Dispose();
            TestHost.Set(MachineGuidSetting, null);
            Directory.Delete(m_dir, true);
        }

        private static void Properties(params string[] lines)
        {
            Directory.CreateDirectory(OLBUPersistedSettings.DataFolder);
            File.WriteAllLines(Path.Combine(OLBUPersistedSettings.DataFolder, "OLBUDebug.properties"), lines);
        }

        private void UseRest()
        {
            string url = TestHost.FreeLocalUrl("/olbu/");
            m_server = new PreferenceServer(url, Path.Combine(m_dir, "service"));
            Properties("IsRestAPIEnabled=true", "RestAPIURL=" + url);
        }

        private string Stored(string table, string key)
        {
            RecordSet records = new PlatformSessionContext(Path.Combine(m_dir, "store")).Query("bq1/(_dbid_" + table + ")", "6", key, "7");
            return records.Count == 1 ? records[0].GetFieldValueById("7") : null;
        }

        [Fact]
        public void FileSetPreferencesRoundTripThroughTheRecordStore()
        {
            string documents = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
            string company = Path.Combine(documents, "acme.qbw");
            OLBUPersistedSettings.GetInstance().IncludeAttachDocs = 1;
            QuickBaseBackupPref.SaveFileSetPrefToQuickBase(new[] { "Company" }, new[] { company, "/srv/b.qbw" }, null);
            Assert.Contains(company, Stored("Settings", "FileSetPref"));
            Assert.DoesNotContain(documents, Stored("Settings", "FileSetPref2"));

            OLBUPersistedSettings.GetInstance().IncludeAttachDocs = 0;
            string[] selected, qbFiles, custom;
            QuickBaseBackupPref.GetFileSetPrefFromQuickBase(out selected, out qbFiles, out custom);
            Assert.Equal(new[] { "Company" }, selected);
            Assert.Equal(new[] { company, "/srv/b.qbw" }, qbFiles);
            Assert.Null(custom);
            Assert.Equal(1, OLBUPersistedSettings.GetInstance().IncludeAttachDocs);
        }

        [Fact]
        public void RestModeReadsTheLegacyRecordWhenTheSecondIsMissing()
        {
            UseRest();
            string custom = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "notes");
            QuickBaseBackupPref.SaveFileSetPrefToQuickBase(new[] { "Custom" }, null, new[] { custom });
            string[] selected, qbFiles, customs;
            QuickBaseBackupPref.GetFileSetPrefFromQuickBase(out selected, out qbFiles, out customs);
            Assert.Equal(new[] { custom }, customs);

            QuickBaseBackupPref.SaveFileSetPrefToQuickBase(new[] { "Legacy" }, null, null);
            string ignored;
            CSUtils.SubmitRESTRequest("PUT", "FileSetPref2", string.Empty, out ignored);
            QuickBaseBackupPref.GetFileSetPrefFromQuickBase(out selected, out qbFiles, out customs);
            Assert.Equal(new[] { "Legacy" }, selected);
        }

        [Fact]
        public void WithoutDBidNothingReachesTheAccount()
        {
            OLBUPersistedSettings.GetInstance().DBid = null;
            QuickBaseBackupPref.SaveFileSetPrefToQuickBase(new[] { "Company" }, null, null);
            QuickBaseDBPref.HandleMultiPCUse();
            string[] selected, qbFiles, custom;
            QuickBaseBackupPref.GetFileSetPrefFromQuickBase(out selected, out qbFiles, out custom);
            Assert.Null(selected);
            Assert.False(Directory.Exists(Path.Combine(m_dir, "store")));
        }

        [Fact]
        public void AnotherPCsBackupCountsAsActiveForOneHour()
        {
            QuickBaseDBPref.UpdateActiveBackupEntry(DateTime.Now.AddMinutes(-59));
            Assert.False(QuickBaseDBPref.CheckForPossibleActiveBackup());
            TestHost.Set(MachineGuidSetting, "guid-B");
            Assert.True(QuickBaseDBPref.CheckForPossibleActiveBackup());
            Assert.True(QuickBaseDBPref.CheckAndUpdateActiveBackup(false, DateTime.Now));
            Assert.Contains("guid-A", Stored("Preferences", "currentBackupComputer"));

            QuickBaseDBPref.UpdateActiveBackupEntry(DateTime.Now.AddMinutes(-61));
            TestHost.Set(MachineGuidSetting, "guid-A");
            Assert.False(QuickBaseDBPref.CheckForPossibleActiveBackup());
        }

        [Fact]
        public void MachineListKeepsEachPCOnce()
        {
            UseRest();
            QuickBaseDBPref.HandleMultiPCUse();
            TestHost.Set(MachineGuidSetting, "guid-B");
            QuickBaseDBPref.HandleMultiPCUse();
            QuickBaseDBPref.HandleMultiPCUse();
            Assert.Equal(2, ExpressionEvaluator.GetInstance().EvaluateExpression("TotalMachines"));

            TestHost.Set(MachineGuidSetting, "guid-A");
            QuickBaseDBPref.RemovePCFromAppList();
            string machines;
            CSUtils.SubmitRESTRequest("GET", "machines_2", string.Empty, out machines);
            Assert.Equal(Environment.MachineName + "|guid-B", machines);
        }

        [Fact]
        public void BackupTimePageShowsTheScheduledTimeAndSavesThePicked()
        {
            Assert.InRange(OlbuCommands.LoadBackupTime(), DateTime.Now.AddHours(1.9), DateTime.Now.AddHours(2.1));
            DateTime picked = DateTime.Today.AddDays(1).AddHours(7.5);
            OlbuCommands.SaveBackupTime(picked);
            Assert.Equal(picked, OlbuCommands.LoadBackupTime());
            File.Delete(Path.Combine(OLBUPersistedSettings.DataFolder, "IDPScheduler.txt"));
            Assert.Equal(picked, OlbuCommands.LoadBackupTime());
        }

        [Fact]
        public void PurgePageCountsEachFileSet()
        {
            string folder = Path.Combine(m_dir, "docs");
            Directory.CreateDirectory(Path.Combine(folder, "sub"));
            File.WriteAllText(Path.Combine(folder, "a.txt"), "12345");
            File.WriteAllText(Path.Combine(folder, "sub", "b.txt"), "123");
            var sets = OLBUViewModel.Instance.PurgeFileSetDefinitionCollection;
            sets.Clear();
            sets.Add(new FileSetDefinition { FileSetName = "Docs", Paths = new[] { folder, "/nonexistent" } });
            OLBUViewModel.Instance.AddCustomFolders();
            OlbuCommands.PurgePageShown();
            Assert.Equal(new[] { "2", "0" }, sets.Select(s => s.FileSetQtyString));
            Assert.Equal(8, sets[0].FileSetSize);
            Assert.False(sets[0].Calculating);

            OLBUViewModel.Instance.DeleteFileList(OLBUViewModel.defaultMyCustomData.Name);
            Assert.Single(sets);
        }
    }
}
