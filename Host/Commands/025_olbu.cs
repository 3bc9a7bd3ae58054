using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using Intuit.Platform.Client.Core;
using OnlineBackup;
using OnlineBackup.Biz_Logic;
using OnlineBackup.Data_Protect;
using OnlineBackup.Utilities;
using Stubs.OnlineBackupService;

namespace Host.Commands
{
    /// <summary>
    /// Online backup (025). The first argument of most commands is the online backup's data folder: OLBUSettings.xml
    /// there is the settings file the program writes; the account's DBid in it comes only from activating the paid
    /// service, which is not here, so the preference and multi-PC jobs stop at the code's activation gate and exchange
    /// nothing with the account. OLBUDebug.properties names the service: QuickBaseStore=&lt;folder&gt; (the record store stand-in), or
    /// IsRestAPIEnabled=true with RestAPIURL=http://127.0.0.1:&lt;port&gt;/&lt;path&gt;/, where the Host starts the REST
    /// stand-in, keeping its values in ./olbu-service. The wizard pages are WPF: the Host does what they do when shown
    /// and hidden.
    /// </summary>
    public static class OlbuCommands
    {
        public const string ServiceFolder = "olbu-service";

        [HostCommand("olbu-prefs", "olbu-prefs <folder> save <selected,...|-> <qb files,...|-> <custom,...|-> | get",
            "025 online-backup file-set preferences saved to the account (FileSetPref, FileSetPref2) or read back")]
        private static int Prefs(string[] args)
        {
            using (Start(args[0]))
            {
                PrintActivation();
                if (args[1] == "save")
                {
                    QuickBaseBackupPref.SaveFileSetPrefToQuickBase(List(args[2]), List(args[3]), List(args[4]));
                    foreach (string key in new[] { "FileSetPref", "FileSetPref2" })
                    {
                        Console.WriteLine(key + ": " + StoredValue("/(_dbid_Settings)", key));
                    }
                    return 0;
                }
                string[] selected, qbFiles, custom;
                QuickBaseBackupPref.GetFileSetPrefFromQuickBase(out selected, out qbFiles, out custom);
                OLBUPersistedSettings settings = OLBUPersistedSettings.GetInstance();
                DateTime next;
                IDPSchedulerConfiguration.Instance.GetNextScheduledBackup(out next);
                Console.WriteLine("selected: " + Join(selected));
                Console.WriteLine("qb files: " + Join(qbFiles));
                Console.WriteLine("custom: " + Join(custom));
                Console.WriteLine("attached documents: " + settings.IncludeAttachDocs + ", survey opt-out: " + settings.SurveyOptOut);
                Console.WriteLine("last successful backup: " + settings.LastSuccessfulBackupTime.ToString("s") + ", last backup: " + settings.LastBackupTime.ToString("s"));
                Console.WriteLine("next scheduled backup: " + next.ToString("s"));
                return 0;
            }
        }

        [HostCommand("olbu-multipc", "olbu-multipc <folder> check | update [time] | check-update [force] [time] | add | remove",
            "025 multi-PC backup: another PC's backup within the hour, this PC's entry, the account's machine list")]
        private static int MultiPC(string[] args)
        {
            using (Start(args[0]))
            {
                PrintActivation();
                DateTime time = args.Length > 2 && args[args.Length - 1] != "force" ? DateTime.Parse(args[args.Length - 1], CultureInfo.InvariantCulture) : DateTime.Now;
                switch (args[1])
                {
                    case "check":
                        Console.WriteLine("active backup elsewhere: " + QuickBaseDBPref.CheckForPossibleActiveBackup());
                        break;
                    case "update":
                        QuickBaseDBPref.UpdateActiveBackupEntry(time);
                        break;
                    case "check-update":
                        Console.WriteLine("active backup elsewhere: " + QuickBaseDBPref.CheckAndUpdateActiveBackup(args.Contains("force"), time));
                        break;
                    case "add":
                        QuickBaseDBPref.HandleMultiPCUse();
                        break;
                    case "remove":
                        QuickBaseDBPref.RemovePCFromAppList();
                        break;
                }
                Console.WriteLine("current backup computer: " + StoredValue("/(_dbid_Preferences)", "currentBackupComputer"));
                Console.WriteLine("machines: " + StoredValue("/(_dbid_Preferences)", "machines_2"));
                Console.WriteLine("tracked: " + string.Join("; ", OmnitureTracking.Events));
                return 0;
            }
        }

        [HostCommand("olbu-backup-time", "olbu-backup-time <folder> [HH:mm]",
            "025 backup date/time page: the next backup time it shows, then (with a time) the time picked and saved")]
        private static int BackupTime(string[] args)
        {
            OLBUPersistedSettings.DataFolder = args[0];
            DateTime time = LoadBackupTime();
            Console.WriteLine("shown: " + time.ToString("s"));
            if (args.Length > 1)
            {
                // The picker shows the time of day only: the user changes that, the date stays.
                time = time.Date + TimeSpan.Parse(args[1], CultureInfo.InvariantCulture);
                SaveBackupTime(time);
                Console.WriteLine("saved: " + time.ToString("s"));
            }
            return 0;
        }

        [HostCommand("olbu-purge", "olbu-purge <file set>=<file or folder>...",
            "025 purge backups page: each file set's file count and size, worked out on the thread pool")]
        private static int Purge(string[] args)
        {
            foreach (IGrouping<string, string[]> set in args.Select(a => a.Split(new[] { '=' }, 2)).GroupBy(a => a[0]))
            {
                OLBUViewModel.Instance.PurgeFileSetDefinitionCollection.Add(new FileSetDefinition { FileSetName = set.Key, Paths = set.Select(a => a[1]).ToArray() });
            }
            foreach (FileSetDefinition fileSet in PurgePageShown())
            {
                Console.WriteLine("{0}: {1}", fileSet.FileSetName, fileSet.Calculating ? "calculating" : fileSet.FileSetQtyString + " files, " + fileSet.FileSetSize + " bytes (" + fileSet.FileSetMB + " MB)");
            }
            return 0;
        }

        /// <summary>The backup date/time page shown: the time its picker gets.</summary>
        public static DateTime LoadBackupTime()
        {
            DateTime backupTime = DateTime.MinValue;
            if (!IDPSchedulerConfiguration.Instance.GetNextScheduledBackup(out backupTime))
            {
                backupTime = OLBUPersistedSettings.GetInstance().NextBackupTime;
            }
            if (backupTime == DateTime.MinValue)
            {
                backupTime = DateTime.Now + TimeSpan.FromHours(2);
            }
            return backupTime;
        }

        /// <summary>The backup date/time page hidden: the picker's time goes to the scheduler and the settings.</summary>
        public static void SaveBackupTime(DateTime time)
        {
            IDPSchedulerConfiguration.Instance.ScheduleNextBackup(time);
            OLBUPersistedSettings persistedSettings = OLBUPersistedSettings.GetInstance();
            persistedSettings.NextBackupTime = time;
            persistedSettings.WriteDataToDisk();
        }

        /// <summary>The purge page shown: every file set reset, then its stats worked out on the pool; returns once all are done.</summary>
        public static IList<FileSetDefinition> PurgePageShown()
        {
            IList<FileSetDefinition> fileSets = OLBUViewModel.Instance.PurgeFileSetDefinitionCollection;
            foreach (FileSetDefinition fileSet in fileSets)
            {
                fileSet.FileSetMB = "0";
                fileSet.Calculating = true;
            }
            using (CountdownEvent done = new CountdownEvent(fileSets.Count))
            {
                foreach (FileSetDefinition fileSet in fileSets)
                {
                    // As OlbuMainWindow.ThreadPoolHelper does (its window does not load under Mono).
                    ThreadPool.QueueUserWorkItem(state =>
                    {
                        FileSetDefinition data = (FileSetDefinition)state;
                        try
                        {
                            int count = 0;
                            ulong size = 0;
                            OnlineBackupManager.GetInstance().GetBackupFileSetStats(data.FileSetName, out count, out size, true);
                            data.Calculating = false;
                            data.FileSetQtyString = count.ToString();
                            data.FileSetQty = count;
                            data.FileSetSize = (long)size;
                        }
                        catch (Exception exc)
                        {
                            Logger.WriteToLog("Error calculating size for selection change: {0}", data.FileSetName, exc);
                        }
                        finally
                        {
                            done.Signal();
                        }
                    }, fileSet);
                }
                done.Wait();
            }
            return fileSets;
        }

        /// <summary>Points the online backup at its data folder; starts the REST stand-in where the folder's properties point it.</summary>
        public static IDisposable Start(string folder)
        {
            OLBUPersistedSettings.DataFolder = folder;
            string url = OLBUDebugProperties.GetOLBUProperty("RestAPIURL");
            return string.IsNullOrEmpty(url) ? null : new PreferenceServer(url, ServiceFolder);
        }

        /// <summary>The account's DBid as the settings file holds it: without one the code exchanges nothing with the account.</summary>
        private static void PrintActivation()
        {
            string dbid = OLBUPersistedSettings.GetInstance().DBid;
            Console.WriteLine("DBid: " + (string.IsNullOrEmpty(dbid) ? "none (not activated: nothing is exchanged with the account)" : dbid));
        }

        /// <summary>A value as the account holds it: the REST endpoint's, else the record in the table.</summary>
        private static string StoredValue(string tableAlias, string key)
        {
            string value;
            if (QuickBaseBackupPref.IsRestAPIEnabled())
            {
                CSUtils.SubmitRESTRequest("GET", key, string.Empty, out value);
                return value;
            }
            PlatformSessionContext context;
            RecordSet records = QuickBaseUtils.GetQuickBaseRecordSet(tableAlias, "6", key, "3", "7", out context, null);
            return records != null && records.Count > 0 ? records[0].GetFieldValueById("7") : null;
        }

        private static string[] List(string arg)
        {
            return arg == "-" ? null : arg.Split(',');
        }

        private static string Join(string[] list)
        {
            return list == null ? "-" : string.Join(",", list);
        }
    }
}
